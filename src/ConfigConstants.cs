/// <summary>
/// Gathers the game's shared settings in one class: timers, counts and distances, Unity tag names,
/// resource file and folder paths, UI text keys, coupon server addresses and messages, and the
/// fields of the two full-game purchase products. Nearly all members are const, so their values are
/// fixed at compile time and copied into the code that reads them. The four static fields from
/// MAX_INVENTORY_ITEM_COUNT to CLICK_RADIUS can instead be reassigned while the game runs.
/// </summary>
public class ConfigConstants
{
    public const string EMPTY_STRING = "";
	public const int IN_APP_PURCHASE_ACTIVE = 1;

    //------------------Tutorial modes---------------
    public const int TUTORIAL_MODE = 1;     
    public const int CLUE_TUTORIAL_TIMER = 15;

    //------------------Giving Chance to find clue--------

    public const int FORENSIC_GIVABLE = 2;
    /// <summary>
    /// Testing counterpart of FORENSIC_GIVABLE, 50 against 2.
    /// </summary>
    public const int FORENSIC_GIVABLE_TESTING = 50;

    //------------------For simplicity displaying user names--------------

    public const string USER_NAME_CODE = "#UN#";

    //----------------------WARRANT TIME--------------------
    public const int WARRANT_TIMER = 15 * 60;//15min
    /// <summary>
    /// Both warrant values fold to 900 at compile time; read with their notes, that is 15 minutes
    /// counted in seconds.
    /// </summary>
    public const int WARRANT_TOTAL_TIMER = 15 * 60;//15min
    /// <summary>
    /// Unlike their neighbours these are mutable static fields, so a change made at run time is
    /// seen by every later reader.
    /// </summary>
    static public int MAX_INVENTORY_ITEM_COUNT = 99;
    static public float ITEM_CLICKABLE_DISTANCE = 2f;    //pick up distance for the clue and other items
    static public float INTERACTIVE_CLICKABLE_DISTANCE = 2.0f; //js distance
    static public float CLICK_RADIUS = 0.30f;

    public const string APPS_FLYER_DEV_ID = "com.cyvalio.casefiles";
    public const string APPS_FLYER_ID = "<APPSFLYER_DEV_KEY>";
	public const string SUPERSONIC_APP_ID = "<SUPERSONIC_APP_ID>";

    //-------------------Coupon Settings------------
    public const string SET_COUNTER_URL = "http://promo-server.example/dev/project/cma/insertuser.php?setCounter";
    /// <summary>
    /// The set and get counter addresses call the same script and differ only in the query word
    /// after the question mark.
    /// </summary>
    public const string GET_COUNTER_URL = "http://promo-server.example/dev/project/cma/insertuser.php?getCounter";
    /// <summary>
    /// Ends at the question mark, leaving the query part to be appended by whoever uses it.
    /// </summary>
    public const string VERIFY_PROMO_CODE_URL = "http://promo-server.example/dev/project/promocode/dbMethods.php?";
    public const string GET_PROMO_CODE =  "getPromocode";
    public const string PROMO_CODE_GAME_ID = "promocode1";
    public const string JSON_KEY = "couponCounter";
    public const string PROMO_CODE_JSON_KEY = "promoCode";
    public const string COUPON_CODE = "<COUPON_CODE>";
    public const int COUPON_OFFER = 2;
    /// <summary>
    /// All three coupon results begin with an asterisk, which any code comparing against them must
    /// include.
    /// </summary>
    public const string COUPON_SUCCESS_RESULT = "*Coupon applied successfully!";
    public const string COUPON_FAILURE_RESULT = "*Coupon code error";
    public const string COUPON_EXCEEDS_RESULT = "*Coupon exceeds count";
    
    public const string SFX_AUD_SRC_TAG = "SFX_AUD_SRC";


    //---------------------FilePaths/FileNames---------------
    public const string FILE_COMMAND_REQUIREMENT = "commandsRequirements";
    /// <summary>
    /// Tag values must match tags defined in the Unity project exactly, case included.
    /// SceneManager.onSceneDeleted looks up the literal "Player" rather than PLAYER_TAG, so
    /// renaming this value alone does not move that lookup.
    /// </summary>
    public const string CANVAS_TAG = "Canvas";
    public const string CANVAS_CAMERA_TAG = "Canvas_Camera";
    public const string JOYSTICK_TAG = "Joystick";
    public const string SPAWN_TAG = "Spawn_Point";
    public const string PLAYER_TAG = "Player";
    public const string HO_ITEM_TAG = "Ho_Item";
    public const string CLUE_ITEM_TAG = "Clue_Item";
    public const string FORENSIC_ITEM_TAG = "Forensic_Item";
    public const string INTERACTIVE_ITEM_TAG = "Interactive_Item";
    public const string EXIT_ITEM_TAG = "Exit_Item";
    public const string ENTRY_ITEM_TAG = "Entry_Item";
    public const string DOOR_TO_ENTER_EXIT = "Door_Item";
    public const string POLICE_INTRO_CUT_SCENE_TAG = "Police_Cut_Scene_Intro";


    /// <summary>
    /// The file names in this group carry no extension.
    /// </summary>
    public const string FILE_OBJECT_TAG = "File_object";
    public const string FILE_PLAYER_DATA = "playerDefault";
    public const string FILE_USER_INVENTORY = "user_inventory";
    public const string FILE_USER_PROFILE = "user_profile";
    public const string FILE_QUEST_DATA = "quests";
    public const string FILE_CLUE_DATA = "clues";
    public const string FILE_MAP_DATA = "map";
    public const string FILE_ITEMS_DATA = "items";
    public const string FILE_DIALOGUE_DATA = "dialogue";
    public const string FILE_CHARACTER_DATA = "characters";
    public const string FILE_LOG_BOOK_DATA = "logbook";

    //Animation clip names

    public const string HO_FOUND_ANIMATION = "AnimHoFound";
    /// <summary>
    /// Clip names must match the animation clips by exact name.
    /// </summary>
    public const string FORENSIC_FOUND_ANIMATION = "AnimForensicFound";
    public const string INTERACTIVE_ANIMATION = "AnimHintCircle";

    //NGUI/Resources.Load


    public const string NOTICEBOARD_COORDINATES = "notice_board_cordinates_updated";

    //Analuzer
    public const string ANALYZER_COORDINATES = "NGUI/Analyzer2D/analyser_cordinates";

    //Warrant
    public const string WARRANT_COORDINATES = "NGUI/Warrant/warrant_cordinates";

    //Purchase coordinates
    public const string PURCHASE_COORDINATES = "cordinates_upsell";

    public const string UI_TEXT = "UItext";

    public const string SOCIAL_TEXT = "Text_SocialSites";

    public const string CUT_SCENE = "CutScene";

    public const string PROFILE_DATA = "persons";

    public const string CREDITS_DATA = "credits";


    public const string PLAIN_DILOG_PATH = "small_container";

    /// <summary>
    /// Background and icon sprite paths for the walk-strafe and look-around controls, all under a
    /// Joystick folder.
    /// </summary>
    public const string WALK_STRAFE_BG = "Joystick/rig_lef_arrow_bg";

    public const string WALK_STRAFE_ICON = "Joystick/rig_lef_arrow_icon";

    public const string LOOK_AROUND_BG = "Joystick/up_dow_arrow_bg";

    public const string LOOK_AROUND_ICON = "Joystick/up_dow_arrow_icon";




    /// <summary>
    /// The room and forensic prefab folders end with a slash, so a prefab name can be appended
    /// directly; the other folder values end in a single asset name, and the UI root sits under
    /// Prefab/ rather than PrefabData/.
    /// </summary>
    public const string FOLDER_ROOM_DATA = "RoomData";

    public const string FOLDER_ROOM_PREFAB = "PrefabData/ScenePrefab/";

    public const string FOLDER_FORENSIC_PREFAB = "PrefabData/ForensicItemPrefab/";

    public const string FOLDER_EMPTY_PREFAB = "PrefabData/EmptyPrefab/GameContent";

    public const string FOLDER_JOYSTICK_PREFAB = "PrefabData/FirstPersonController";

    public const string FOLDER_PLAYER_PREFAB = "PrefabData/Player";

    public const string FOLDER_UI_ROOT_PREFAB = "Prefab/UI Root (3D)";

    public const string FOLDER_HO_ANIM_PREFAB = "PrefabData/ho_anim";

    //collider area should slightly more than sprites with extra margin
    public const float COLLIDER_X = 2;

    public const float COLLIDER_Y = 2;

    public const float COLLIDER_Z = 2;

    //For showing promo code / Convict status         
    public const string CONVICT = "pol_elise";

    //USER_PROFILE
    public const string LOGIN_TITLE = "LOGIN_TITLE";
    /// <summary>
    /// In each text-key group the value equals the constant's own name.
    /// </summary>
    public const string NAMEPLATE_TEXT = "NAMEPLATE_TEXT";
    public const string ABOVE_NAMEPLATE_TEXT = "ABOVE_NAMEPLATE_TEXT";
    public const string BELOW_NAMEPLATE_TEXT = "BELOW_NAMEPLATE_TEXT";
    public const string BELOW_CENTERLINE_TEXT = "BELOW_CENTERLINE_TEXT";
    public const string ABOVE_FACEBOOKBUTTON_TEXT = "ABOVE_FACEBOOKBUTTON_TEXT";
    public const string WARNING_TEXT = "WARNING_TEXT";
    public const string FACEBOOKBUTTON_TEXT = "FACEBOOKBUTTON_TEXT";
    public const string STARTBUTTON_TEXT = "STARTBUTTON_TEXT";

    //SocialSites
    public const string CREDITS_TEXT = "CREDITS_TEXT";
    //UiText
    public const string ANALYSE_TEXT = "ANALYSE_TEXT";
    public const string PRINT_TEXT = "PRINT_TEXT";
    public const string RESULT_TEXT = "RESULT_TEXT";
    public const string ANALYSER_TEXT = "ANALYSER_TEXT";
    public const string WNC_TEXT = "WNC_TEXT";
    public const string LOGBOOK = "LOGBOOK";
    public const string BROKEN = "BROKEN";
    public const string DNA = "DNA";

    //purchase
    public const string COMPLETE_TEXT = "COMPLETE_TEXT";

    //full version of the game purchase
    public const string PURCHASE_GAME_PRODUCT_ID = "full_version_product_id";
    public const string ITEM_ID = "fullgame";
    public const string PRODUCT_DESCRIPTION = "Buy Full version of the game";
    public const string PRODUCT_TITLE = "Full Game";
    /// <summary>
    /// Prices are doubles, so sums and differences of them are subject to binary rounding.
    /// </summary>
    public const double PRICE = 1.99;

    //full version of the game purchase with coupon
    public const string COUPON_GAME_PRODUCT_ID = "full_version_50_product_id";
    /// <summary>
    /// Mirrors the full-game product fields one for one, at a price 1.00 lower.
    /// </summary>
    public const string COUPON_ITEM_ID = "coupongame";
    public const string COUPON_DESCRIPTION = "Get Full version of the game with the coupon";
    public const string COUPON_TITLE = "Full Game with Coupon";
    public const double COUPON_PRICE = 0.99;

    public const int COUPON_LIMIT = 700;
}
