/*
 * Two clue categories; an unset field reads CRIME_CLUE, value zero.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject
{
    public enum CLUE_CATEGORY
    {
        CRIME_CLUE,
        SUSPECT_AND_VICTIM
    }
}
