/// <summary>
/// LEFT is -1, NO_STRAFE 0 and RIGHT 1, so the int value is a sign.
/// </summary>
public enum StrafeStates
{
    LEFT = -1,
    NO_STRAFE,
    RIGHT
}
