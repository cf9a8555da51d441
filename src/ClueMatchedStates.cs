/*
 * Three states; an unset field reads Started, the zero value.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Core
{
    public enum ClueMatchedStates
    {
        Started,
        Zoomed,
        Finished
    }
}
