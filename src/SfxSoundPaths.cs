/*
 * Maps sound names to clip locations under a Media/Sfx folder, written as relative paths with no
 * file extension, so whatever loads them has to supply or resolve the extension itself. Many
 * fields share a clip: one gunshot clip serves six entries, and several open/close pairs resolve
 * to a single file, so those events sound alike. Field names largely mirror SfxSoundConstants, but
 * the two sets differ: SOUND_WOODEN_DRAWER_CLOSED exists only here, and the two DD wooden drawer
 * entries exist only there. As consts, the values are compiled into each reader.
 */
using UnityEngine;

public class SfxSoundPaths 
{
	public const string SOUND_OBJECT_PICK = "Media/Sfx/object_pick";
	public const string SOUND_DOOR_CLOSE = "Media/Sfx/door_close";
	public const string SOUND_DOOR_OPEN= "Media/Sfx/door_open";
	public const string SOUND_FOOTSTEPS = "Media/Sfx/footsteps";
	public const string SOUND_SIREN = "Media/Sfx/Siren";
	public const string SOUND_MENUBG= "Media/Sfx/Crime Mystery and the Adventures Remix" ;
	public const string SOUND_PAPERFILES= "Media/Sfx/Paper files";
	/// <summary>
	/// SOUND_CLUE_ITEM_FOUND further down reuses this same polaroid clip path.
	/// </summary>
	public const string SOUND_CAMERA = "Media/Sfx/camera polaroid";
	public const string SOUND_LOC_UNLOCK = "Media/Sfx/Location_Unlock";
	public const string SOUND_LOC_SELECTION = "Media/Sfx/Location_selection";
	public const string SOUND_TABLET_OPEN = "Media/Sfx/Tablet_open";
	public const string SOUND_MARIA_MUSIC = "Media/Sfx/MaraisHouseBG";
	public const string SOUND_DANTE_MUSIC = "Media/Sfx/DantesShop";
	public const string SOUND_ELLISE_MUSIC = "Media/Sfx/EliseHouse";
	public const string SOUND_HOSPITAL_MUSIC = "Media/Sfx/hospitalroom";
	public const string SOUND_SCHOOL_MUSIC = "Media/Sfx/SchoolBG";
	public const string SOUND_POLICE_MUSIC = "Media/Sfx/PoliceSTNamb";
	public const string SOUND_CUPBOARD_CLOSE = "Media/Sfx/cupboard_close";
	public const string SOUND_CUPBOARD_OPEN= "Media/Sfx/cupboard_open";
	public const string SOUND_DD_FRIDGE_AMBIENT = "Media/Sfx/dantes fridge ambient sound";
	public const string SOUND_DD_FRIDGE_CLOSE = "Media/Sfx/dantes fridge close";
	/// <summary>
	/// Unlike its fridge neighbours, this entry points at a generic door_open_close clip rather
	/// than a fridge-named one.
	/// </summary>
	public const string SOUND_DD_FRIDGE_OPEN= "Media/Sfx/door_open_close";
	public const string SOUND_DRAGGING_PAINTINGS = "Media/Sfx/dragging objects paintings";
	public const string SOUND_DRAWER_CLOSE = "Media/Sfx/drawer close";
	public const string SOUND_DRAWER_OPEN= "Media/Sfx/drawer opening";
	/// <summary>
	/// This is the same path as SOUND_DRAWER_OPEN, so the kitchen drawer and the plain drawer play
	/// one clip.
	/// </summary>
	public const string SOUND_DRAWER_OPEN_KITCHEN= "Media/Sfx/drawer opening";
	public const string SOUND_MAIN_DOOR_CLOSE= "Media/Sfx/main door close";
	public const string SOUND_MAIN_DOOR_OPEN= "Media/Sfx/main door open";
	public const string SOUND_MM_FRIDGE_AMBIENT = "Media/Sfx/maria fridge ambient sound";
	public const string SOUND_MMFRIDGE_CLOSE = "Media/Sfx/maria fridge close";
	public const string SOUND_MMFRIDGE_OPEN= "Media/Sfx/maria fridge open";
	/// <summary>
	/// This field differs from SOUND_WOODEN_DRAWER_CLOSE below by its trailing D and by its
	/// lower-case path. SfxSoundConstants has no key with this exact name.
	/// </summary>
	public const string SOUND_WOODEN_DRAWER_CLOSED= "Media/Sfx/wooden drawer closed";
	public const string SOUND_HO_OBJECT_FOUND= "Media/Sfx/HO object pick up";
	public const string SOUND_WRONG_HO_OBJECT_FOUND= "Media/Sfx/" ;
	public const string SOUND_FORENSIC_ITEM_FOUND = "Media/Sfx/Forensic Object Pick Button";
	public const string SOUND_CLUE_ITEM_FOUND = "Media/Sfx/camera polaroid";
	/// <summary>
	/// This gunshot path is also the value of SOUND_CREDITS, SOUND_SETTINGS, SOUND_SHARE,
	/// SOUND_YES_NO_BUTTON and SOUND_GENERATE_WARRANT. Each const holds its own literal, so editing
	/// this line changes only SOUND_GAME_START.
	/// </summary>
	public const string SOUND_GAME_START = "Media/Sfx/Gunshot Sound Positive";
	public const string SOUND_THUMB_SCAN = "Media/Sfx/Fingerprint Scan";
	public const string SOUND_CLUE_ZOOM = "Media/Sfx/Playing Cards Swipe";
	public const string SOUND_TYPEWRITER = "Media/Sfx/Typewriter";
	public const string SOUND_ANALYZER_BUTTON = "Media/Sfx/Analyser Tap Button";
	public const string SOUND_CUBE_BUTTON = "Media/Sfx/3D world button sound";
	public const string SOUND_ANALYZE_COMPLETE = "Media/Sfx/Analyse Complete";
	public const string SOUND_CREDITS = "Media/Sfx/Gunshot Sound Positive";
	public const string SOUND_SETTINGS = "Media/Sfx/Gunshot Sound Positive";
	public const string SOUND_SHARE = "Media/Sfx/Gunshot Sound Positive";
	public const string SOUND_YES_NO_BUTTON = "Media/Sfx/Gunshot Sound Positive";
	/// <summary>
	/// The button entries above share the gunshot clip, but the close button has a clip of its own.
	/// </summary>
	public const string SOUND_CLOSE_BUTTON = "Media/Sfx/Negative Button";
	public const string SOUND_INVALID_SUSPECT_FOUND = "Media/Sfx/Invalid Suspect Sound";
	public const string SOUND_CORRECT_SUSPECT_FOUND = "Media/Sfx/Jailed Sound";
	public const string SOUND_GENERATE_WARRANT= "Media/Sfx/Gunshot Sound Positive";
	public const string SOUND_CASE_SOLVED= "Media/Sfx/Newspaper Dropped On Table";
	/// <summary>
	/// Open and close both resolve to one combined open/close clip, so the two events play the same
	/// sound.
	/// </summary>
	public const string SOUND_WOODEN_CABINET_OPEN = "Media/Sfx/Wooden Cabinet Open_Close";
	public const string SOUND_WOODEN_CABINET_CLOSE = "Media/Sfx/Wooden Cabinet Open_Close";
	public const string SOUND_SWITCH_ON_OFF = "Media/Sfx/Switch On_Off";
	public const string SOUND_DUSTBIN = "Media/Sfx/Dustbin Lid";
	public const string SOUND_WOODEN_DRAWER_OPEN = "Media/Sfx/Wooden Drawer Open";
	public const string SOUND_WOODEN_DRAWER_CLOSE = "Media/Sfx/Wooden Drawer Close";
	public const string SOUND_PP_CASEFILE_INVESTIGATE_BUTTON = "Media/Sfx/Paper Opening";
	public const string SOUND_MM_WOODEN_DOOR_OPEN = "Media/Sfx/Wooden Door Opening";
	/// <summary>
	/// Close reuses the opening clip, so opening and closing this door sound identical.
	/// </summary>
	public const string SOUND_MM_WOODEN_DOOR_CLOSE = "Media/Sfx/Wooden Door Opening";
	/// <summary>
	/// The oven pair reuses the microwave clips that SOUND_EE_MICROWAVE_OPEN and
	/// SOUND_EE_MICROWAVE_CLOSE also point to.
	/// </summary>
	public const string SOUND_MM_KITCHEN_OVEN_OPEN = "Media/Sfx/Microwave Open";
	public const string SOUND_MM_KITCHEN_OVEN_CLOSE = "Media/Sfx/Microwave Close";
	public const string SOUND_DD_ENTRANCE_PLASTIC_DOOR = "Media/Sfx/Dante Door Open";
	public const string SOUND_EE_FRIDGE_OPEN = "Media/Sfx/Fridge Open";
	public const string SOUND_EE_FRIDGE_CLOSE = "Media/Sfx/Fridge Close";
	public const string SOUND_EE_MICROWAVE_OPEN = "Media/Sfx/Microwave Open";
	public const string SOUND_EE_MICROWAVE_CLOSE = "Media/Sfx/Microwave Close";
	public const string SOUND_EE_KEYBOARD_DRAWER_SLIDE = "Media/Sfx/Keyboard Sliding Open";
	public const string SOUND_EE_LOWER_FRIDGE_OPEN = "Media/Sfx/Lower Fridge Open";
	/// <summary>
	/// Lower fridge close reuses the ordinary fridge close clip, while lower fridge open has a
	/// separate clip of its own.
	/// </summary>
	public const string SOUND_EE_LOWER_FRIDGE_CLOSE = "Media/Sfx/Fridge Close";
	public const string SOUND_HH_STEEL_DOOR_OPEN = "Media/Sfx/Hospital Steel Door Open";
	/// <summary>
	/// Close points at the same steel door opening clip as SOUND_HH_STEEL_DOOR_OPEN above.
	/// </summary>
	public const string SOUND_HH_STEEL_DOOR_CLOSE = "Media/Sfx/Hospital Steel Door Open";
	public const string SOUND_HH_FLICKERING_TUBE_LIGHT = "Media/Sfx/Flickering Tube Light";
}
