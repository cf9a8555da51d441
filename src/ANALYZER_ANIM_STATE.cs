/// <summary>
/// Values run 0 to 6 in declaration order; reordering members renumbers them.
/// </summary>
public enum ANALYZER_ANIM_STATE
{
    ZOOM_OUT = 0,
    ZOOM_IN_TO_NOTICE_BOARD,
    NOTICE_BOARD_TO_ANALYZER,
    ANALYZER_TO_NOTICE_BOARD,
    NOTICE_BOARD_TO_ZOOM_OUT,
    ZOOM_OUT_TO_DOOR,
    NONE
}
