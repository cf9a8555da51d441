/*
 * Eight dialogue kinds in declared order; FIRST is zero, so unset fields read FIRST.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Core
{
    public enum DIALOGUE_TYPE
    {
        FIRST,
        NARRATION,
        ENTRY_DIALOGUE,
        EXIT_DIALOGUE,
        CUT_SCENE_DIALOGUE,
        DIALOG_BOX,
        CINEMATIC_DIALOG,
        AUTO_HIDE
    }
}
