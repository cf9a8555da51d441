/*
 * Single member UIto3D, value zero, so every unset field holds it.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Core
{
    public enum NoticeBoardState
    {
        UIto3D
    }
}
