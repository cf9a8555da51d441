/*
 * Game-level event kinds; GAME_WIN is the only member.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Core
{
    public enum GAME_EVENT
    {
        GAME_WIN
    }
}
