/*
 * Five task states; INIT is zero, so unset fields read INIT.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.QuestCore
{
    public enum TASK_STATE
    {
        INIT,
        NOT_STARTED,
        STARTED,
        IN_PROGRESS,
        COMPLETED
    }
}
