/*
 * Six quest states in order; INIT is zero, so unset fields read INIT.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.QuestCore
{
    public enum QUEST_STATE
    {
        INIT,
        STARTED,
        WAITIING_FOR_GETTING_ACCEPTED,
        IN_PROGRESS,
        TASKS_COMPLETED,
        QUEST_COMPLETED
    }
}
