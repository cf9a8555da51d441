/*
 * Six analysis states in order; NONE is zero, so an unset field reads NONE.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject
{
    public enum ANALYZE_STATE
    {
        NONE,
        WAITING_TO_BE_ANALYZED,
        ANALYZING_IN_PROCESS,
        CLUE_ANALYZED,
        PRINTING_CLUE,
        CLUE_PRINTED
    }
}
