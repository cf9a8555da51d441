/*
 * Names sound events with string keys whose values mostly repeat the field's own name. Being
 * const, each value is copied into every piece of code that reads it when that code is compiled,
 * so editing a value takes effect only once those readers are rebuilt. Most field names here also
 * appear in SfxSoundPaths, which holds a clip path under the same name. The two sets differ,
 * though: the two DD wooden drawer keys have no path there, and the path class has a wooden drawer
 * closed entry with no key here. Nothing in these files links the two classes, so any pairing is
 * up to the caller.
 */
using UnityEngine;

public class SfxSoundConstants 
{
    /// <summary>
    /// Callers that reference these fields instead of retyping the string get a compile error on a
    /// misspelt name, which a bare string literal would not give.
    /// </summary>
    public const string SOUND_OBJECT_PICK = "SOUND_OBJECT_PICK";
    public const string SOUND_DOOR_CLOSE = "SOUND_DOOR_CLOSE";
    public const string SOUND_DOOR_OPEN = "SOUND_DOOR_OPEN";
    public const string SOUND_FOOTSTEPS = "SOUND_FOOTSTEPS";
    public const string SOUND_SIREN = "SOUND_SIREN";
    public const string SOUND_MENUBG = "SOUND_MENUBG";
    public const string SOUND_PAPERFILES = "SOUND_PAPERFILES";
    public const string SOUND_CAMERA = "SOUND_CAMERA";
    public const string SOUND_LOC_UNLOCK = "SOUND_LOC_UNLOCK";
    public const string SOUND_LOC_SELECTION = "SOUND_LOC_SELECTION";
    public const string SOUND_TABLET_OPEN = "SOUND_TABLET_OPEN";
    public const string SOUND_CUPBOARD_CLOSE = "SOUND_CUPBOARD_CLOSE";
    public const string SOUND_CUPBOARD_OPEN = "SOUND_CUPBOARD_OPEN";
    public const string SOUND_DD_FRIDGE_AMBIENT = "SOUND_DD_FRIDGE_AMBIENT";
    public const string SOUND_DD_FRIDGE_CLOSE = "SOUND_DD_FRIDGE_CLOSE";
    public const string SOUND_DD_FRIDGE_OPEN = "SOUND_DD_FRIDGE_OPEN";
    public const string SOUND_DRAGGING_PAINTINGS = "SOUND_DRAGGING_PAINTINGS";
    public const string SOUND_DRAWER_CLOSE = "SOUND_DRAWER_CLOSE";
    public const string SOUND_DRAWER_OPEN = "SOUND_DRAWER_OPEN";
    /// <summary>
    /// This key is separate from SOUND_DRAWER_OPEN, yet SfxSoundPaths gives both fields the same
    /// clip path, so the two play one sound if they are paired by name.
    /// </summary>
    public const string SOUND_DRAWER_OPEN_KITCHEN = "SOUND_DRAWER_OPEN_KITCHEN";
    public const string SOUND_MAIN_DOOR_CLOSE = "SOUND_MAIN_DOOR_CLOSE";
    public const string SOUND_MAIN_DOOR_OPEN = "SOUND_MAIN_DOOR_OPEN";
    public const string SOUND_MM_FRIDGE_AMBIENT = "SOUND_MM_FRIDGE_AMBIENT";
    public const string SOUND_MMFRIDGE_CLOSE = "SOUND_MMFRIDGE_CLOSE";
    public const string SOUND_MMFRIDGE_OPEN = "SOUND_MMFRIDGE_OPEN";
    /// <summary>
    /// In SfxSoundPaths, each of these six music keys maps to its own clip; none of them is shared
    /// with another entry.
    /// </summary>
    public const string SOUND_MARIA_MUSIC = "SOUND_MARIA_MUSIC";
    public const string SOUND_DANTE_MUSIC = "SOUND_DANTE_MUSIC";
    public const string SOUND_ELLISE_MUSIC = "SOUND_ELLISE_MUSIC";
    public const string SOUND_HOSPITAL_MUSIC = "SOUND_HOSPITAL_MUSIC";
    public const string SOUND_SCHOOL_MUSIC = "SOUND_SCHOOL_MUSIC";
    public const string SOUND_POLICE_MUSIC = "SOUND_POLICE_MUSIC";
    public const string SOUND_HO_OBJECT_FOUND = "SOUND_HO_OBJECT_FOUND";
    public const string SOUND_WRONG_HO_OBJECT_FOUND = "SOUND_WRONG_HO_OBJECT_FOUND";
    public const string SOUND_FORENSIC_ITEM_FOUND = "SOUND_FORENSIC_ITEM_FOUND";
    public const string SOUND_CLUE_ITEM_FOUND = "SOUND_CLUE_ITEM_FOUND";
    public const string SOUND_GAME_START = "SOUND_GAME_START";
    public const string SOUND_THUMB_SCAN = "SOUND_THUMB_SCAN";
    public const string SOUND_CLUE_ZOOM = "SOUND_CLUE_ZOOM";
    public const string SOUND_TYPEWRITER = "SOUND_TYPEWRITER";
    public const string SOUND_ANALYZER_BUTTON = "SOUND_ANALYZER_BUTTON";
    public const string SOUND_CUBE_BUTTON = "SOUND_CUBE_BUTTON";
    public const string SOUND_ANALYZE_COMPLETE = "SOUND_ANALYZE_COMPLETE";
    /// <summary>
    /// SOUND_CREDITS, SOUND_SETTINGS, SOUND_SHARE, SOUND_YES_NO_BUTTON and SOUND_GENERATE_WARRANT
    /// are distinct keys, but SfxSoundPaths points each at the same clip as SOUND_GAME_START.
    /// Because the keys stay separate, any one of them can be given a different path without
    /// changing callers that use the key.
    /// </summary>
    public const string SOUND_CREDITS = "SOUND_CREDITS";
    public const string SOUND_SETTINGS = "SOUND_SETTINGS";
    public const string SOUND_SHARE = "SOUND_SHARE";
    public const string SOUND_YES_NO_BUTTON = "SOUND_YES_NO_BUTTON";
    public const string SOUND_CLOSE_BUTTON = "SOUND_CLOSE_BUTTON";
    public const string SOUND_INVALID_SUSPECT_FOUND = "SOUND_INVALID_SUSPECT_FOUND";
    public const string SOUND_CORRECT_SUSPECT_FOUND = "SOUND_CORRECT_SUSPECT_FOUND";
    public const string SOUND_GENERATE_WARRANT = "SOUND_GENERATE_WARRANT";
    public const string SOUND_CASE_SOLVED = "SOUND_CASE_SOLVED";
    public const string SOUND_DUSTBIN = "SOUND_DUSTBIN";
    public const string SOUND_WOODEN_CABINET_OPEN = "SOUND_WOODEN_CABINET_OPEN";
    public const string SOUND_WOODEN_CABINET_CLOSE = "SOUND_WOODEN_CABINET_CLOSE";
    public const string SOUND_WOODEN_DRAWER_OPEN = "SOUND_WOODEN_DRAWER_OPEN";
    public const string SOUND_WOODEN_DRAWER_CLOSE = "SOUND_WOODEN_DRAWER_CLOSE";
    public const string SOUND_SWITCH_ON_OFF = "SOUND_SWITCH_ON_OFF";
    public const string SOUND_PP_CASEFILE_INVESTIGATE_BUTTON = "SOUND_PP_CASEFILE_INVESTIGATE_BUTTON";
    public const string SOUND_MM_WOODEN_DOOR_OPEN = "SOUND_MM_WOODEN_DOOR_OPEN";
    public const string SOUND_MM_WOODEN_DOOR_CLOSE = "SOUND_MM_WOODEN_DOOT_CLOSE";
    public const string SOUND_MM_KITCHEN_OVEN_OPEN = "SOUND_MM_KITCHEN_OVEN_OPEN";
    public const string SOUND_MM_KITCHEN_OVEN_CLOSE = "SOUND_MM_KITCHEN_OVEN_CLOSE";
    public const string SOUND_DD_ENTRANCE_PLASTIC_DOOR = "SOUND_DD_ENTRANCE_PLASTIC_DOOR";
    /// <summary>
    /// Unlike most keys in this class, these two have no field of the same name in SfxSoundPaths.
    /// </summary>
    public const string SOUND_DD_WOODEN_DRAWER_OPEN = "SOUND_DD_WOODEN_DRAWER_OPEN";
    public const string SOUND_DD_WOODEN_DRAWER_CLOSE = "SOUND_DD_WOODEN_DRAWER_CLOSE";
    public const string SOUND_EE_FRIDGE_OPEN = "SOUND_EE_FRIDGE_OPEN";
    public const string SOUND_EE_FRIDGE_CLOSE = "SOUND_EE_FRIDGE_CLOSE";
    public const string SOUND_EE_MICROWAVE_OPEN = "SOUND_EE_MICROWAVE_OPEN";
    public const string SOUND_EE_MICROWAVE_CLOSE = "SOUND_EE_MICROWAVE_CLOSE";
    public const string SOUND_EE_KEYBOARD_DRAWER_SLIDE = "SOUND_EE_KEYBOARD_DRAWER_SLIDE";
    public const string SOUND_EE_LOWER_FRIDGE_OPEN = "SOUND_EE_LOWER_FRIDGE_OPEN";
    public const string SOUND_EE_LOWER_FRIDGE_CLOSE = "SOUND_EE_LOWER_FRIDGE_CLOSE";
    public const string SOUND_HH_STEEL_DOOR_OPEN = "SOUND_HH_STEEL_DOOR_OPEN";
    public const string SOUND_HH_STEEL_DOOR_CLOSE = "SOUND_HH_STEEL_DOOR_CLOSE";
    public const string SOUND_HH_FLICKERING_TUBE_LIGHT = "SOUND_FLICKERING_TUBE_LIGHT";
}
