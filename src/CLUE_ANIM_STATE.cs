/// <summary>
/// Clue animation phases: None is 0, then CLUE_START, CLUE_STAY and CLUE_END take 1 to 3.
/// </summary>
public enum CLUE_ANIM_STATE
{
    None = 0,
    CLUE_START,
    CLUE_STAY,
    CLUE_END
}
