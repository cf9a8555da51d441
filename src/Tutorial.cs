/// <summary>
/// Three tutorial kinds; PIN_CLUE_TO_THE_BOARD is zero, the default.
/// </summary>
public enum Tutorial
{
    PIN_CLUE_TO_THE_BOARD,
    SELECT_3D_CUBE,
    CLICK_ON_THE_EXIT_DOOR
}
