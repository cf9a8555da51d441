/*
 * Two lock animation states; Locked is zero, the default.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Core
{
    public enum LockAnimation
    {
        Locked,
        Unlocked
    }
}
