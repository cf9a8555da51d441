/*
 * Three transition kinds; HO_FOUND_TRANSITION is zero, the default.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Core
{
    public enum TRANSITION_TYPE
    {
        HO_FOUND_TRANSITION,
        CLUE_FOUND_TRANSITION,
        HO_TO_CLUE_TRANSITION
    }
}
