/*
 * Three match states; NONE is zero, so unset fields read NONE.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject
{
    public enum MATCH_STATE
    {
        NONE,
        MATCHING_IN_PROCESS,
        COMPLETE
    }
}
