/// <summary>
/// Collects string names for nodes, attributes and stored fields as constants, plus one mutable
/// static, USER. Some values are shared by several fields. "parent" is used by EVENT_ON_SPRITE and
/// PARENT_KEY, and "type" by EVENT_TYPE_KEY, GAME_TYPE_KEY and DIALOGUE_TYPE. These fields are
/// therefore interchangeable wherever only the string matters, and changing one value leaves the
/// others untouched. XML names are case-sensitive, so every value matches only its exact spelling
/// and capitalisation.
/// </summary>
public class XmlConstants {
	public const string EVENT_RESPONSE_LIST_KEY = "eventResponseList";
	public const string EVENT_ON_SPRITE = "parent";
	public const string EVENT_NODE_KEY = "event";
	public const string EVENT_TYPE_KEY = "type";
	public const string RESPONSE_PARAM_KEY = "param";
	public const string RESPONSE_NODE_KEY = "response";
	public const string SCENE_KEY = "scene";
	public const string CUT_SCENE_KEY = "cut_scene";
	public const string ON_CLICK_KEY = "on_click_items";
	public const string ID_KEY = "id";
	public const string INSTANCE_KEY = "instance";
	public const string LABEL_KEY = "label";
	public const string PREFAB_KEY = "prefab";
	public const string STATE_KEY = "state";
	public const string CURRENT_GAME_KEY = "current_game";
	public const string BG_MUSIC_KEY = "bg_music";
	public const string SCALE_KEY = "scale";
	public const string PLAYER_KEY = "player";
	public const string ROOT = "root";
	
	/// <summary>
	/// Unlike every other member, USER is a settable static property rather than a const. Its value
	/// is shared across the whole app domain, starts as null, and lasts until something assigns it.
	/// </summary>
	public static string USER { get; set; }
	public const string USER_NAME = "name";
	public const string DIFFICULTY_MODE = "difficulty_mode";
	public const string LOCATION_AT = "at_location";
	public const string LOG_ID = "log_id";
	public const string UNLOCKED_LOCATIONS_KEY = "unlocked_locations";
	public const string HAS_LOGGED_IN_KEY = "has_logged_in";
	public const string WARRANT_UI = "warrant_ui";
	public const string LAST_SCENE_VISITED_KEY = "last_scene_visited";
	public const string LOADING_ANIM_COMPLETE_KEY = "loading_anim_complete";
	public const string BACK_STORY_PLAYED_KEY = "back_story_played";
	public const string TIME_KEY = "time";
	public const string SUSPECT_GUILTY = "suspect_guilty";
	public const string IS_PURCHASED = "is_purchased";
	public const string PRICE_LABEL = "price_label";
	public const string WARRANT_TIMER = "warrant_timer";

	public const string SETTINGS_KEY = "settings";
	public const string SOUND_VOLUME_KEY = "sound_volume";
	public const string CATEGORY_KEY = "category";
	public const string OPEN_SOUND_KEY = "open_sound";
	public const string CLOSE_SOUND_KEY = "close_sound";
	public const string ON_OFF_SWITCH_KEY = "switch";	

	public const string SUB_CATEGORY_KEY = "sub_category";
	public const string GAME_KEY = "game";
	public const string GAME_TYPE_KEY = "type";
	public const string ITEMS_KEY = "items";

	public const string ITEMS_LIST_KEY = "item_list";
	public const string GAME_OBJECT_KEY = "game_obj";
	/// <summary>
	/// Position is stored under three separate keys, one per axis, rather than as one combined
	/// value.
	/// </summary>
	public const string POSITION_X_KEY = "x";
	public const string POSITION_Y_KEY = "y";
	public const string POSITION_Z_KEY = "z";
	public const string ROTATION_KEY = "rotation";
	public const string PARENT_KEY = "parent";
	public const string COMMAND_KEY = "command";
	public const string INVENTORY_KEY = "inventory";
	public const string COUNT_KEY = "count";
	public const string ITEM_CATEGORY_KEY = "item_category";
	public const string ITEM_KEY = "item";
	public const string FOUND_KEY = "found";
	public const string FORENSIC_ITEMS_KEY = "forensic_items"; 
	public const string ACTIONS_KEY = "actions";
	public const string ACTION_KEY = "action";
	public const string ITEM_ID_KEY = "item_id";
	public const string LOCATION_STATE_KEY = "location_state";
	public const string CAMERA_SPAWNING_POINT = "camera_spawning_point";
	public const string CHARACTER_KEY = "character";
	public const string TEXT_KEY = "text";
	/// <summary>
	/// This is the only value here with capital letters, so a case-sensitive match against an
	/// all-lower-case "play_next_dialogue" would fail.
	/// </summary>
	public const string PLAY_NEXT_DIALOGUE = "Play_Next_Dialogue";
	public const string HEIGHT = "height";
	/// <summary>
	/// This value is the same as EVENT_TYPE_KEY and GAME_TYPE_KEY, so all three read or write one
	/// attribute name.
	/// </summary>
	public const string DIALOGUE_TYPE = "type";
	public const string CLUE_TUTORIAL_KEY = "clue_tutorial";
	public const string NEXT_LOC_TUTORIAL_KEY = "next_loc_tutorial";
	public const string IS_LOCATION_TUTORIAL_ON = "location_tutorial_on";

	public const string LOCK_OBJECT_KEY = "lock";

}
