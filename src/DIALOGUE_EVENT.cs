/*
 * Two dialogue event kinds; DIALOGUE_LOADED is zero, the default.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Core
{
    public enum DIALOGUE_EVENT
    {
        DIALOGUE_LOADED,
        DIALOGUE_COMPLETE
    }
}
