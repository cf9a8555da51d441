/*
 * Holds the XML attribute names that the clue loader and saver read and write on clue,
 * requirement, item, result and action nodes, so both sides use the same spelling.
 */
using System;

public class CLUE_ATTRIBUTES
{
    public const String ANALYZED_STATE = "analyzed_state";
    public const String ANALYZED_CHAR_STATE = "analyzed_char_state";
    public const String ITEM = "item";
    public const String ID = "id";
    public const String LABEL = "label";
    public const String INSTANCE_NAME = "instance_name";
    public const String FORENSIC_ID = "forensic_id";
    public const String MATCH_ID = "match_id";
    public const String STATE = "state";
    public const String MATCH_STATE = "match_state";
    public const String CATEGORY = "category";
    public const String ANALYZED_COUNT = "analyzed_count";
    public const String WARRANT_STATE = "warrant_state";
    public const String CLUE_STATE = "clue_state";
    public const String TIME_REQUIRED = "time_required";
    public const String TIME_ELAPSED = "time_elapsed";
    public const String COUNT = "count";
    public const String DESCRIPTION = "description";
    public const String COMMAND = "command";
    /// <summary>
    /// Unlike the other constants, this one's value is not its own name in lower case.
    /// </summary>
    public const String USER_ITEM_COUNT = "usr_count";
    
}
