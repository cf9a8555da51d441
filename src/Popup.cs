/*
 * Two popups; Credits is zero, so unset fields read Credits.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Data
{
    public enum Popup
    {
        Credits,
        Settings
    }
}
