/*
 * Four notice board clue states; Clicked is zero, the default.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Core
{
    public enum NoticeBoardClueState
    {
        Clicked,
        Closed,
        OnBoard,
        Zoomed
    }
}
