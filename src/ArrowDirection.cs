/// <summary>
/// Four arrow directions, implicitly numbered Right 0, Left 1, Up 2, Down 3.
/// </summary>
public enum ArrowDirection
{
    Right,
    Left,
    Up,
    Down,
}
