/// <summary>
/// Three interactive states; IDLE is zero, so unset fields read IDLE.
/// </summary>
public enum INTERACTIVE_STATES
{
    IDLE,
    OPEN,
    CLOSE
}
