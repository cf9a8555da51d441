/*
 * Quest manager event kinds; ALL_QUESTS_LOADED is the only member.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.QuestCore
{
    public enum QUESTMANAGER_EVENT
    {
        ALL_QUESTS_LOADED
    }
}
