/*
 * Four warrant states; NONE is zero, so unset fields read NONE.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject
{
    public enum WARRANT_STATE
    {
        NONE,
        WARRANT_IN_PROCESS,
        SUSPECT_GUILTY,
        SUSPECT_INVALID
    }
}
