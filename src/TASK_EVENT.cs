/*
 * Twenty-one task event kinds with NONE first as zero, the default. Values follow declared order,
 * so inserting a member shifts every later value wherever these are stored as numbers.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.QuestCore
{
    public enum TASK_EVENT
    {
        NONE,
        ANALYZE_COMPLETE,
        CLUES_MATCHED,
        ENTER_ROOM,
        ON_LOCATION_UNLOCKED,
        GAME_COMPLETE,
        ON_ANALYZE_STATE,
        ON_ROOM_STATE,
        ON_DIALOG_COMPLETE,
        ON_CUTSCENE_ANIM_PAUSE,
        TRANSITION_COMPLETE,
        ON_ANALYZER_ANIM_STATE,
        ENTERED_ROOM,
        ENTER_GAME,
        TUTORIAL_MODE,
        ON_CLICK,
        ON_EVENT_COMPLETE,
        LOCK_ANIM_COMPLETE,
        ON_INTERACTIVE_CLICK,
        ON_EXIT_CLICKED,
        PLAY_CUT_SCENE
    }
}
