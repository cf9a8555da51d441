/*
 * Quest trigger kinds; NONE is zero; names shared with TASK_EVENT have different values there.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.QuestCore
{
    public enum TRIGGER_EVENTS
    {
        NONE,
        ON_DIALOG_COMPLETE,
        ON_ENTER_ROOM,
        ON_ENTERED_ROOM,
        ON_QUEST_COMPLETE,
        ON_LOCATION_UNLOCKED,
        ON_EVENT_COMPLETE
    }
}
