/*
 * Two quest event kinds; STATE_CHANGED is zero, the default.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.QuestCore
{
    public enum QUEST_EVENT
    {
        STATE_CHANGED,
        COMPLETE
    }
}
