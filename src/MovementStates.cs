/// <summary>
/// BACKWARD is -1, NO_MOVEMENT 0 and FORWARD 1, so the int value is a sign.
/// </summary>
public enum MovementStates
{
    BACKWARD = -1,
    NO_MOVEMENT,
    FORWARD
}
