/// <summary>
/// Items that toggle an active state, animate and play a sound; playAnim defaults to true.
/// </summary>
public interface IClickableItem
{
    void setActiveState(bool state);
    void playAnim(bool state = true);
    void playSound();
}
