/*
 * Runs the case screens of the game's UI. Awake finds the Transitions component on "GUI Root",
 * looks up screens, inventory tabs, dialogue parts and buttons through it by name, and publishes
 * the component as the static instance that other scripts call. Screens and popups appear and
 * disappear through NGUI tweens (TweenAlpha, TweenPosition, TweenColor); finish callbacks are
 * EventDelegates built from a target MonoBehaviour, a method name and an optional AbstractCommand
 * argument. Dialogue lines are loaded by setDialogueList and stepped with nextDoilogue or
 * nextDialogueForTutorial, which share the list, id, type and index fields. Game outcomes become
 * BaseEvent objects with a Hashtable payload, sent through a private EventDispatcher to listeners
 * added with addEventListener.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

using Assets.Scripts.Cyvalio.Engine.Core.System.Command;
using Assets.Scripts.Com.Cyvalio.Engine.Gui;
using Assets.Scripts.Com.Cyvalio.Game.Core;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using ClueObject = Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject;

/*
	Class Name : CaseFilesGUI
	*/
public class CaseFilesGUI : MonoBehaviour, IEventDisptacher
{

	//screens
	public GameObject _main_menu_screen;
	public GameObject _profile_screen;
	public GameObject _settings_screen;
	public GameObject _credits_screen;
	public GameObject _map_screen;
	public GameObject _inventory_screen;
	public GameObject _doilogue_screen;
	public GameObject _notice_board;
	public GameObject _analyzer;
	public GameObject _lever;
	public GameObject _hud;
	public GameObject _black;
	public GameObject _loading_animation;
	public GameObject DialogueScreen;
	/// <summary>
	/// Awake assigns this the same "Tutorial" screen as _tutorial_screen. DialogueNormal writes
	/// text into its "Label" child.
	/// </summary>
	public GameObject TutorialObject;
	public GameObject analyzerLeftPanel;
	public GameObject _case_paper;
	public GameObject _warrant_screen;
	public GameObject _tutorial_screen;
	public GameObject exit_screen;
	public GameObject purchase_screen;
    /// <summary>
    /// Popup whose "label_text" child setAdsBuypopupText fills; activeScreen and getScreen also
    /// know it as Screens.AdsBuyScreen.
    /// </summary>
    public GameObject _ads_buy_screen;

    //menu buttons
    GameObject _menu_start_button;
	GameObject _menu_credits_button;
	GameObject _menu_moregames_button;
	GameObject _menu_profile_button;
	GameObject _menu_connect_button;
	GameObject _menu_settings_button;

	//lever
	GameObject _lever_analyzer;
	GameObject _lever_noticeboard;
	GameObject _lever_3DCube;

	//map buttons
	GameObject _marias_house_button;
	GameObject _police_station_button;
	GameObject _dantes_shop_button;
	GameObject _elises_house;
	GameObject _hospital;
	GameObject _school;
	GameObject _log_book_button;
	GameObject _clue_inventory_button;
	GameObject _forensic_items_button;
	GameObject _map_tablet_button;
	GameObject _hud_tablet_button;
	GameObject _tablet_close;
	GameObject _hud_settings;
	GameObject _hud_settings_close;

	//analyzer buttons
	GameObject _analyze_button;
	GameObject _print_button;

	//tablet
	GameObject _log_book;
	GameObject _forensic_items;
	GameObject _clue_inventory;
	GameObject _inventory_slider;

	//doilogue
	GameObject _character_doilogue;
	GameObject _detective_doilogue;
	GameObject _character_image;
	GameObject _character_image2;
	GameObject _blackstrip_top;
	GameObject _blackstrip_bottom;

	//HO to Clue animation
	GameObject _ho_to_clue_animation;

	//Hud animations
	GameObject _hud_splatter_animation;

	//Photo Click animations
	GameObject _photo_click_animation;

	//tablet item list
	List<GameObject> _screens;
	/// <summary>
	/// Label objects from Transitions.getItemList. setItemList writes one item name into each slot
	/// and blanks the rest up to slot 7.
	/// </summary>
	List<GameObject> _itemList;
	/// <summary>
	/// Lines of the dialogue now playing. _doilogueCount indexes into it, and setDialogueList
	/// replaces both together.
	/// </summary>
	List<DialogueConfig> _doilogueList;
	/// <summary>
	/// Id of the dialogue now playing. It is reported back in the DIALOGUE_COMPLETE event and
	/// passed to DialogueManager.OnDialogueEnd.
	/// </summary>
	string _doilogue_id;
	/// <summary>
	/// Zero-based index of the line on screen. It never goes past _doilogueList.Count - 1, because
	/// the step methods finish the dialogue instead of incrementing.
	/// </summary>
	int _doilogueCount;
	/// <summary>
	/// Maps an item id to its label slot in _itemList, so that updateItemList can blank that item's
	/// slot.
	/// </summary>
	Dictionary<string, int> _itemMapping;

	/// <summary>
	/// Lookup hub for the scene's UI objects. Every name-based lookup in Awake goes through it, so
	/// it must be found first.
	/// </summary>
	Transitions _transitions;
	Traverse _traverse;
	/// <summary>
	/// Component on the "Car" case object. moveToCase hands it the destination case.
	/// </summary>
	ShortestPathAlgorithm shortestPathAlg;
	public LeverButtonSwitch _leverPanel;
	/// <summary>
	/// Lock state of the map locations, read by button name. The enable/disable helpers skip locked
	/// buttons so that they keep their locked look.
	/// </summary>
	Locking _locking;

	/// <summary>
	/// These delegates stay in fields so the next call can pass the previous one to
	/// RemoveOnFinished before it attaches a fresh callback to the same tween.
	/// </summary>
	EventDelegate _fadeToBlackDelegate;
	EventDelegate _fadeScreenToBlackDelegate;
	EventDelegate _fadeOutScreenDelegate;
	EventDelegate _fadeInScreenDelegate;
	EventDelegate _fadeScreenDelegate;
	EventDelegate _setButtonDelegate;
	/// <summary>
	/// Callback that fadeoutScreen adds to a root TweenAlpha to close the faded screen.
	/// fadeinScreen removes it so that a fade-in started over a fade-out does not end by closing
	/// the screen.
	/// </summary>
	EventDelegate close_screen;

	public List<string> clue_ids_to_be_printed;

	/// <summary>
	/// Clue id mapped to elapsed-time text. It stays null until InitializeTimers runs, and
	/// GetElapsedTime checks for that.
	/// </summary>
	Dictionary<string, string> ElapsedTime;

	public GameObject intro_Screen;

    public GameObject LoadingSceneAnim;
    public GameObject EndAnimation;

    /// <summary>
    /// Awake allocates each of these four arrays with three empty slots.
    /// </summary>
    public string[] Result_100;
    public string[] Result_101;
    public string[] Result_102;
    public string[] Result_103;

    public CLUE_ANIM_STATE clueState;
    
    /// <summary>
    /// Time.time of the last PickedItems call, kept with the picked flag.
    /// </summary>
    public float itemTime = 0;
    public bool picked ;

    /// <summary>
    /// setDialogueList resets this to 0 together with the line index.
    /// </summary>
    private int doilogueState;


    /// <summary>
    /// Records when and that an item was picked. It also sets the static
    /// TabletButtons.ForensicPicked from the tab: ClueInventory clears it, ForensicItems sets it,
    /// and LogBook leaves it unchanged.
    /// </summary>
    public void PickedItems(InventoryTab tab)
    {
        itemTime = Time.time;
        picked = true;
        if (tab==InventoryTab.ClueInventory)
        {
            TabletButtons.ForensicPicked = false;
            }
        else if (tab == InventoryTab.ForensicItems)
        {
            TabletButtons.ForensicPicked = true;

        }


    }

    private static CaseFilesGUI _instance;
	/// <summary>
	/// Set in Awake, so it is null until this component has woken. A second CaseFilesGUI waking
	/// later would replace it.
	/// </summary>
	public static CaseFilesGUI instance
	{
		get { return _instance; }
	}


	/// <summary>
	/// Created in Awake with this component as the source. Dispatching or adding listeners before
	/// Awake hits a null field and throws.
	/// </summary>
	EventDispatcher _event_dispatcher;

    /// <summary>
    /// Written by fadeoutScreen just before it builds the closeScreen callback argument from it.
    /// </summary>
    private Screens currentActiveScreen;
    /// <summary>
    /// Order matters: _transitions must be found before everything else, because the lock, car and
    /// lever components and every screen, tab and button are looked up through it by exact scene
    /// names. Renaming an object in the scene leaves the matching field null.
    /// </summary>
    void Awake()
	{
        Result_100 = new string[3];
        Result_101 = new string[3];
        Result_102 = new string[3];
        Result_103 = new string[3];
       
        // GameObject.Find only returns active objects, so these two must be active when Awake
        // runs. Start hides them afterwards.
        LoadingSceneAnim = GameObject.Find("LoadingScene");
        EndAnimation = GameObject.Find("End Animation");
		clue_ids_to_be_printed = new List<string> ();

        clueState=CLUE_ANIM_STATE.None;

		// Published before the lookups below, so a lookup that throws still leaves the instance
		// set.
		_instance = this;
		_transitions = GameObject.Find("GUI Root").GetComponent<Transitions>();
		_locking = _transitions.getScreen("Map Screen").GetComponent<Locking>();
		_traverse = _transitions.getCase("Car").GetComponent<Traverse>();
		shortestPathAlg = _transitions.getCase("Car").GetComponent<ShortestPathAlgorithm>();
		_leverPanel = _transitions.getScreen ("Lever").GetComponent<LeverButtonSwitch>();

		//screen names
		_main_menu_screen = _transitions.getScreen("Main Menu Screen");
		_profile_screen = _transitions.getScreen("Profile Screen");
		_settings_screen = _transitions.getScreen("Settings Screen");
		_credits_screen = _transitions.getScreen("Credits Screen");
		_map_screen = _transitions.getScreen("Map Screen");
		_inventory_screen = _transitions.getScreen("Inventory Screen");
		_doilogue_screen = _transitions.getScreen("Doilogue Screen");
		_warrant_screen = _transitions.getScreen("Warrant");
		_notice_board = _transitions.getScreen("Notice Board");
		_analyzer = _transitions.getScreen("Analyzer");
		_lever = _transitions.getScreen("Lever");
		_hud = _transitions.getScreen("Hud");
		_black = _transitions.getScreen("Black");
		_loading_animation = _transitions.getScreen("Loading Animation");
		_case_paper = _transitions.getScreen("Case Paper");
		_tutorial_screen = _transitions.getScreen("Tutorial");

		//inventory tab names
		_log_book = _transitions.getTab("Log Book");
		_forensic_items = _transitions.getTab("Forensic Items");
		_clue_inventory = _transitions.getTab("Clue Inventory");
		_inventory_slider = _transitions.getTab("Scroll Bar");

		//doilogue names
		_character_doilogue = _transitions.getDoilogue("Character Doilogue");
		_detective_doilogue = _transitions.getDoilogue("Detective Doilogue");
		_character_image = _transitions.getDoilogue("Character");
		_character_image2 = _transitions.getDoilogue("Character 2");
		_blackstrip_bottom = _transitions.getDoilogue("Black Strip Bottom");
		_blackstrip_top = _transitions.getDoilogue("Black Strip Top");
		
		//item list
		_itemList = _transitions.getItemList();
	
		//array of screens
		_screens = new List<GameObject>();
		// _screens holds only the profile, settings and credits popups. closeScreens and
		// retractScreen walk this list.
		_screens.Add(_profile_screen);
		_screens.Add(_settings_screen);
		_screens.Add(_credits_screen);

		_event_dispatcher = new EventDispatcher(this);

		//menu buttons
		_menu_start_button = _transitions.getButton(_main_menu_screen, "Start Button");

		//map buttons
		_log_book_button = _transitions.getButton(_inventory_screen, "Log Button");
		_clue_inventory_button = _transitions.getButton(_inventory_screen, "Clue Button");
		_forensic_items_button = _transitions.getButton(_inventory_screen, "Forensic Button");
		_marias_house_button = _transitions.getButton(_map_screen, "Maria's House Button");
		_police_station_button = _transitions.getButton(_map_screen, "Police Station Button");
		_dantes_shop_button = _transitions.getButton(_map_screen, "Dante's Shop Button");
		_elises_house = _transitions.getButton(_map_screen, "Elise's House Button");
		_hospital = _transitions.getButton(_map_screen, "Hospital Button");
		_school = _transitions.getButton(_map_screen, "School Button");
		_lever_analyzer = _transitions.getButton (_lever, "Analyzer Button");
		_lever_noticeboard = _transitions.getButton (_lever, "Notice Board Button");
		_lever_3DCube = _transitions.getButton (_lever, "3D Cube Button");
		_map_tablet_button = _transitions.getButton(_map_screen, "Tablet Button");
		_hud_tablet_button = _transitions.getButton(_hud, "Tablet Button");
		_hud_settings = _transitions.getButton(_hud, "SettingsButton");
		// The settings close button sits under the settings screen, not under the HUD, even though
		// it pairs with _hud_settings.
		_hud_settings_close = _transitions.getButton(_settings_screen, "Close Button");

		//analyzer buttons
		_analyze_button = _transitions.getButton(_analyzer, "Analyze Button");
		_print_button = _transitions.getButton(_analyzer, "Print Button");
		_tablet_close = _transitions.getButton(_inventory_screen, "Close Button");

		//HO to Clue animation
		_ho_to_clue_animation = _transitions.getScreen("HO to Clue");

		_hud_splatter_animation = _transitions.getButton (_hud, "Splatter Animation");

		//Photo Click animations
		_photo_click_animation = _transitions.getScreen("Photo Click");
		TutorialObject = _transitions.getScreen("Tutorial");

		exit_screen = _transitions.getScreen("ExitScreen");

		// A global Find rather than a Transitions lookup, so any active object named "Left Panel"
		// anywhere in the scene can match.
		analyzerLeftPanel = GameObject.Find ("Left Panel");

		purchase_screen = _transitions.getScreen("Purchase_Screen");

        _ads_buy_screen = _transitions.getScreen("AdsBuyScreen");

        intro_Screen = _transitions.getScreen("IntroScreen");
	}
    /// <summary>
    /// Hides the loading and end animations only after Awake has found them, since Find would miss
    /// them once they are inactive.
    /// </summary>
    void Start()
    {

        
        LoadingSceneAnim.SetActive(false);
        EndAnimation.SetActive(false);
    }
    void Update()
	{
	}

    /// <summary>
    /// Changes the text only while the popup is active. It checks direct children named
    /// "label_text"; when none matches, the text is dropped without error.
    /// </summary>
    public void setAdsBuypopupText(string text)
    {
        if(_ads_buy_screen.activeSelf)
        {
            foreach(Transform child in _ads_buy_screen.transform)
            {
                if(child.name == "label_text")
                {
                    child.GetComponent<UILabel>().text = text;
                }
            }
        }
    }

    public void LoadingSceneAnimation(bool enable)
    {
		LoadingSceneAnim.SetActive (enable);
    }

	public void ExitScreen(bool enable)
	{
		exit_screen.SetActive (enable);
	}
	public void addToPrinting()
	{
		_notice_board.GetComponent<NoticeBoard>().addtoPrinting();
	}
	/// <summary>
	/// Forwards to the notice board and always passes true as the fifth argument.
	/// </summary>
	public void ClueMatch(string clue1_id, string state1, string clue2_id, string state2)
	{
		_notice_board.GetComponent<NoticeBoard>().ClueMatch(clue1_id,state1,clue2_id,state2,true);
	}

	public void FadeOutClues()
	{
		_notice_board.GetComponent<NoticeBoard>().FadeOutClues();
	}

	
	/// <summary>
	/// Looks up "NoticeBoard_Police" on every call. If that object is inactive or missing, Find
	/// returns null and the call throws.
	/// </summary>
	public void ShowClues()
	{
		GameObject.Find("NoticeBoard_Police").GetComponent<NoticeBoardScaling>().GenerateNoticeBoard();
	}
	
	public void HideClues()
	{
		GameObject.Find("NoticeBoard_Police").GetComponent<NoticeBoardScaling>().DestroyNoticeBoard();
	}
	
	/// <summary>
	/// _leverPanel is already a LeverButtonSwitch, so GetComponent returns the switch on the same
	/// object.
	/// </summary>
	public void DisableLeverButtons()
	{
		_leverPanel.GetComponent<LeverButtonSwitch> ().DisableButtons ();
	}

	public void EnableLeverButtons()
	{
		_leverPanel.GetComponent<LeverButtonSwitch> ().EnableButtons ();
	}

	/// <summary>
	/// Shows the photo overlay for one clue. The "White" child starts its alpha flash and stores
	/// the clue name. The "Sprite" child gets the clue's sprite but is reset to the origin and unit
	/// scale, with both tweens stopped and the sprite hidden, so each click starts from the same
	/// pose.
	/// </summary>
	public void PhotoClick(string clueInstancename)
	{
		_photo_click_animation.SetActive(true);
		foreach (Transform child in _photo_click_animation.transform)
		{
			if(child.gameObject.name == "White")
			{
				child.gameObject.GetComponent<TweenAlpha>().enabled = true;
				child.gameObject.GetComponent<PhotoClick>().setClueInstanceName(clueInstancename);
			}

			if(child.gameObject.name == "Sprite")
			{
				child.gameObject.GetComponent<UISprite>().spriteName = clueInstancename;
				child.position = Vector3.zero;
				child.localScale = Vector3.one;
				child.gameObject.GetComponent<TweenPosition>().enabled = false;
				child.gameObject.GetComponent<TweenScale>().enabled = false;
				child.gameObject.GetComponent<UISprite>().enabled = false;

			}
		}
	}

	/// <summary>
	/// Shows the splatter sprite, rewinds its frame animation and plays it from the first frame, so
	/// a repeated hit restarts it.
	/// </summary>
	public void HudSplatter()
	{
		_hud_splatter_animation.GetComponent<UISprite> ().enabled = true;
		_hud_splatter_animation.GetComponent<UISpriteAnimation> ().ResetToBeginning ();
		_hud_splatter_animation.GetComponent<UISpriteAnimation> ().Play ();

	}
	
	/// <summary>
	/// Rebuilds the timer table from the clue manager's list. Dictionary.Add throws
	/// ArgumentException if two clues share an id.
	/// </summary>
	public void InitializeTimers()
	{
		ElapsedTime = new Dictionary<string, string> ();

		for(int i = 0; i < GameMain.clue_manager.clue_list.Count ; i++){
			ElapsedTime.Add (GameMain.clue_manager.clue_list[i].config.id,GameMain.clue_manager.clue_list[i].config.time_elapsed );
		}
	}
	/// <summary>
	/// The indexer adds a new id or overwrites an existing one. It throws while ElapsedTime is
	/// still null, that is, before InitializeTimers.
	/// </summary>
	public void SetElapsedTime(string clueID, string elapsedTime)
	{
		ElapsedTime [clueID] = elapsedTime;
	}

	/// <summary>
	/// Returns "0" before InitializeTimers has run. After that, an id missing from the table throws
	/// KeyNotFoundException instead of falling back.
	/// </summary>
	public string GetElapsedTime(string clueID)
	{
		if(ElapsedTime != null){
			return ElapsedTime [clueID];
		}
		else{
		return "0"; 
		}
	}
	
	/// <summary>
	/// With show true, it fades the Tutorial screen in without a callback, then sets the arrows for
	/// the step. Other Tutorial values just fade the screen in. With show false, fadeoutScreen also
	/// deactivates the screen when its fade ends.
	/// </summary>
	public void ShowTutorial(Tutorial tut, bool show)
	{
		if(show == true)
		{
			fadeinScreen(Screens.Tutorial, this,string.Empty,null);

			switch(tut)
			{
			// Turns on the button and the first arrow and leaves the other arrows as they were.
			case Tutorial.PIN_CLUE_TO_THE_BOARD:
				foreach(Transform child in _tutorial_screen.transform)
				{
					if(child.gameObject.name == "Button")
					{
						child.gameObject.SetActive (true);
					}
					if(child.gameObject.name == "First Arrow")
					{
						child.gameObject.SetActive (true);
					}
				}
				break;
			// Hides the button and the first arrow and shows the second arrow.
			case Tutorial.SELECT_3D_CUBE:
				foreach(Transform child in _tutorial_screen.transform)
				{
					if(child.gameObject.name == "Button")
					{
						child.gameObject.SetActive (false);
					}
					if(child.gameObject.name == "First Arrow")
					{
						child.gameObject.SetActive (false);
					}
					if(child.gameObject.name == "Second Arrow")
					{
						child.gameObject.SetActive (true);
					}
				}
				break;
			// Hides the button and all three arrows.
			case Tutorial.CLICK_ON_THE_EXIT_DOOR:
				foreach(Transform child in _tutorial_screen.transform)
				{
					if(child.gameObject.name == "Button")
					{
						child.gameObject.SetActive (false);
					}
					if(child.gameObject.name == "First Arrow")
					{
						child.gameObject.SetActive (false);
					}
					if(child.gameObject.name == "Second Arrow")
					{
						child.gameObject.SetActive (false);
					}
					if(child.gameObject.name == "Third Arrow")
					{
						child.gameObject.SetActive (false);
					}
				}
				break;
			}
			
		}
		else
		{
			fadeoutScreen(Screens.Tutorial, this,string.Empty,null);
		}
	}

	/// <summary>
	/// Deactivates each active popup in _screens that has a direct child whose TweenAlpha ends at
	/// 0, which is the state fadeoutPopup leaves behind. A popup that was faded in (to = 1) stays
	/// active.
	/// </summary>
	public void closeScreens()
	{
		for(int i = 0; i < _screens.Count; i++)
		{
			if(_screens[i].activeSelf)
			{
				foreach(Transform child in _screens[i].transform)
				{
					if(child.gameObject.GetComponent<TweenAlpha>() != null)
					{
						if(child.gameObject.GetComponent<TweenAlpha>().to == 0)
						{
							_screens[i].SetActive(false); 
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Activates the tutorial popup and puts the line into its "Label" child. PositionOfPopUp runs
	/// only when that child exists, and only after the text is set, so the popup is placed for the
	/// new text.
	/// </summary>
	public void DialogueNormal(string dialogue)
	{
		TutorialObject.SetActive(true);

		foreach(Transform child in TutorialObject.transform)
		{
			if(child.name == "Label")
			{
				child.GetComponent<UILabel>().text = dialogue;
				TutorialObject.GetComponent<TutorialScript>().PositionOfPopUp();
			}
		}
	}

	/// <summary>
	/// Shows the line at _doilogueCount. It throws KeyNotFoundException if the line's character key
	/// is missing from character_cache.
	/// </summary>
	void displayDoilogue()
	{

		Dictionary<string ,CharacterConfig> _character_config_dict = GameMain.game_resource_cache.character_cache;
		string _character_name = _character_config_dict[_doilogueList[_doilogueCount].character].label; 
		string _character_instance_name = _character_config_dict[_doilogueList[_doilogueCount].character].instance_name; 
		
		// Tells DialogueManager which index is on screen before it receives the text.
		_doilogue_screen.GetComponent<DialogueManager>().dialogCount = _doilogueCount;

		// A character whose instance name is "Phone" gets false as the third SetDialogue argument;
		// every other character gets true.
		if(_character_instance_name == "Phone")
		{
			_doilogue_screen.GetComponent<DialogueManager>().SetDialogue(_character_name, _doilogueList[_doilogueCount].text, false);
		}
		else
		{
			_doilogue_screen.GetComponent<DialogueManager>().SetDialogue(_character_name, _doilogueList[_doilogueCount].text, true);
		}
		
		// Only cinematic lines are saved to the player's log list. setLogBookDictionary later
		// skips these ids because they are not in log_cache.
		if(_doilogueList[_doilogueCount].type == "CINEMATIC_DIALOG"){
            GameMain.player_data.saveLogId(_doilogueList[_doilogueCount].id);
		}

		
		_doilogue_screen.GetComponent<DialogueManager>().ShowImage(_character_instance_name);

	}

	public void EnableNextDoilogueButton()
	{
	

	}

	/// <summary>
	/// Steps a tutorial-style dialogue. Example with three lines: index 1 moves to 2 and shows it;
	/// at index 2, 2 &lt; 2 fails, so the popup hides and DIALOGUE_COMPLETE is sent with the stored
	/// id and type. An empty list compares 0 &lt; -1 and completes at once.
	/// </summary>
	public void nextDialogueForTutorial()
	{
		if(_doilogueCount < _doilogueList.Count-1)
		{
			_doilogueCount++;
		}
		else
		{
			TutorialObject.SetActive(false);
			dialogueComplete(_doilogue_id,_doilogue_type);

			return;
		}
		DisplayNormalDialogue();
	}
	
	/// <summary>
	/// Ignores clicks until the dialogue screen's sprite alpha is exactly 1, that is, until the
	/// fade-in has finished. After the last line it hands over to DialogueManager.OnDialogueEnd
	/// rather than sending the completion event itself.
	/// </summary>
	public void nextDoilogue()
	{
		if(_doilogue_screen.GetComponent<UISprite>().alpha == 1)
		{
			if(_doilogueCount < _doilogueList.Count-1)
			{
				_doilogueCount++;
			}
			else
			{
				DialogueManager.instance.OnDialogueEnd(_doilogue_id);
				return;
			}
			
			displayDoilogue();
			
			
		}
	}

	/// <summary>
	/// Sends DIALOGUE_COMPLETE for the stored id, always with type CINEMATIC_DIALOG whatever type
	/// setDialogueList received.
	/// </summary>
	public void DialogCompleted()
	{
		dialogueComplete(_doilogue_id,DIALOGUE_TYPE.CINEMATIC_DIALOG);
	}
    
	/// <summary>
	/// Plays the case-solved sound, then starts the end animation on the first PhotoClick that
	/// GetComponentInChildren finds on an active object under the overlay.
	/// </summary>
	public void clueEndAnimation()
	{
        Main.gui_manager.playSFX("SOUND_CASE_SOLVED", false);
        Debug.Log("clueEndAnimation");
		_photo_click_animation.GetComponentInChildren<PhotoClick> ().ClueEndAnim ();
	}

	
	/// <summary>
	/// Dialogue type stored by setDialogueList and reported by nextDialogueForTutorial.
	/// </summary>
	private DIALOGUE_TYPE _doilogue_type;

	public void setDialogueList(List<DialogueConfig> doilogueList, string dialogueID,DIALOGUE_TYPE dialog_type)
	{
		_doilogueList = doilogueList;
		_doilogue_id = dialogueID;
		_doilogue_type = dialog_type;
		_doilogueCount = 0;
		doilogueState = 0;
		if(dialog_type == DIALOGUE_TYPE.CINEMATIC_DIALOG)
		{
			CustomDebug.Log ("DialogueManager" + _doilogue_screen.activeSelf, true);

			if(_doilogue_screen.activeSelf == false)
				_doilogue_screen.SetActive(true);

			DialogueManager.instance.EnableNextButton(false);
			DialogueManager.instance.OnDialogueStart();
		}
		else
		{
			fadeinScreen(Screens.Tutorial, this,string.Empty,null);
			DisplayNormalDialogue();
		}
	}
	
	public void DisplayNormalDialogue()
	{
		DialogueNormal(_doilogueList[_doilogueCount].text);
	}

	/// <summary>
	/// Switches the UIButton component's enabled flag on each object in the list. Null entries and
	/// objects without a UIButton are skipped.
	/// </summary>
	public void InteractGameObjects(List<GameObject> objs,  bool enable)
	{

		for(int i=0;i< objs.Count;i++)
		{
			if(objs[i] != null && objs[i].GetComponent<UIButton>() != null)
			{
				objs[i].GetComponent<UIButton>().enabled = enable;
			}
		}
	}

	/// <summary>
	/// Adds one line to the Log Book tab's label.
	/// </summary>
	public void setLogBookList(string dialogue)
	{
		// Find("Label") searches direct children of the Log Book tab only.
		UILabel label = _log_book.transform.Find("Label").GetComponent<UILabel>();
		// The first entry goes in without a separator. Example: "" then "A" gives "A", and adding
		// "B" gives "A\nB".
		label.text = label.text == string.Empty ? dialogue : label.text + "\n" + dialogue;
	}


	/// <summary>
	/// Refills the Log Book tab from the player's saved log list, in the order it was saved. The list
	/// also holds the ids of cinematic dialogue lines (displayDoilogue), which are not log entries.
	/// </summary>
	public void setLogBookDictionary()
	{
		Dictionary<string, LogConfig> log_cache = GameMain.game_resource_cache.log_cache;
		// The label is cleared first, so calling this again rebuilds the list instead of
		// duplicating it.
		_log_book.transform.Find("Label").GetComponent<UILabel>().text = string.Empty;
		foreach(string id in GameMain.player_data.log_list)
		{
			if(log_cache.ContainsKey(id))
			{
				setLogBookList(log_cache[id].text);
			}
		}
	}

	/// <summary>
	/// GameObject.Find only sees active objects, so an inactive forensic tab makes this return
	/// without error.
	/// </summary>
	public void GlowTabletForensicAnimation(bool show)
	{
		if(GameObject.Find("Forensic Items") == null)
		{
			return;
		}
		else
		{
			GameObject.Find("Forensic Items").GetComponent<ForensicInventory>().GlowAnimation(show);
		}
	}
	/// <summary>
	/// Same pattern as above: no glow change while the analyzer is inactive or absent.
	/// </summary>
	public void GlowAnalyzerForensicAnimation(bool show)
	{
		if(GameObject.Find("Analyzer") == null)
		{
			return;
		}
		else
		{
			GameObject.Find("Analyzer").GetComponent<Analyzer>().GlowAnimation(show);
		}
	}
	/// <summary>
	/// Fills the label slots in the dictionary's enumeration order and records each id's slot.
	/// Example: five entries fill slots 0 to 4 and the loop blanks 5 to 7. More entries than slots
	/// throws ArgumentOutOfRangeException, and the blanking assumes at least eight slots.
	/// </summary>
	public void setItemList(Dictionary<string, string> itemNames)
	{
		int index = 0;
		
		_itemMapping = new Dictionary<string, int>();
		
		foreach(KeyValuePair<string, string> entry in itemNames)
		{
			_itemList[index].GetComponent<UILabel>().text = entry.Value;
			_itemMapping.Add(entry.Key, index);
			index++;
		}
		
		for(;index<8;index++)
		{
			_itemList[index].GetComponent<UILabel>().text = string.Empty;	
		}
	}
	
	/// <summary>
	/// Blanks the slot of a found item without shifting the others, so the mapping stays valid. An
	/// id missing from _itemMapping throws KeyNotFoundException.
	/// </summary>
	public void updateItemList(string id)
	{
			_itemList[_itemMapping[id]].GetComponent<UILabel>().text = string.Empty;
	} 


	/// <summary>
	/// Activates the hidden-object-to-clue animation and starts HoToClue on each direct child. A
	/// child without HOtoClueBounce makes the call throw.
	/// </summary>
	public void HOtoClue()
	{
		_ho_to_clue_animation.SetActive(true);
		foreach (Transform child in _ho_to_clue_animation.transform)
		{
			child.gameObject.GetComponent<HOtoClueBounce> ().HoToClue ();
		}
		
	}
	/// <summary>
	/// Forwards to Locking with the two arguments in the opposite order.
	/// </summary>
	public void unlockCase(bool lock_state, CaseName case_name)
	{

		_locking.unlockCase(case_name, lock_state);
	}
	public void setAnalyzerButton()
	{
		_leverPanel.setAnalyzerButton();
	}
	public void setNoticeBoardButton()
	{
		_leverPanel.setNoticeBoardButton();
	}
	public void SetMovedPercentage(float percentage)
	{
		
	}


	
	public void moveToCase(CaseName caseName, MonoBehaviour targetMonobehaviour, string methodName, AbstractCommand param)
	{
		EventDelegate fadein_detective_on_complete = new EventDelegate();
		
		if(methodName != string.Empty)
		{
			fadein_detective_on_complete.target = targetMonobehaviour;
			fadein_detective_on_complete.methodName = methodName;
			if(param != null)
				fadein_detective_on_complete.parameters[0] = new EventDelegate.Parameter(param);
		}
		// Map buttons are disabled before the car route starts. fadeinScreen(Screens.Map) turns
		// the unlocked ones on again.
		disableScreenButtons(Screens.Map);
		shortestPathAlg.StartAndEnd(caseName);
	}

	
	/// <summary>
	/// Only direct children with a UIButton whose name Locking does not report as locked are
	/// changed. This sets the component's enabled flag, while enableButtons and disableButtons go
	/// through lockButton and UIButton.isEnabled instead.
	/// </summary>
	public void enableScreenButtons(Screens screenName)
	{
		GameObject screen = null;
		screen = getScreen(screenName);
		foreach (Transform child in screen.transform) 
		{
			if (child.gameObject.GetComponent<UIButton>() != null && !_locking.isLocked(child.gameObject.name)) 
			{
				child.gameObject.GetComponent<UIButton>().enabled = true;

			}
		}
	}

	public void disableScreenButtons(Screens screenName)
	{
		GameObject screen = null;
		screen = getScreen(screenName);
		foreach (Transform child in screen.transform)
		{
			if (child.gameObject.GetComponent<UIButton>() != null && !_locking.isLocked(child.gameObject.name)) 
			{
				child.gameObject.GetComponent<UIButton>().enabled = false;
			}
		}
	}

	
	/// <summary>
	/// On the map, locked locations are skipped so that their lock state stays. On every other
	/// screen, each direct child goes through lockButton with false.
	/// </summary>
	public void disableButtons(Screens screenName)
	{
		GameObject screen = null;
		screen = getScreen(screenName);
		
		foreach(Transform child in screen.transform)
		{
			if(screenName == Screens.Map)
			{
				if(!_locking.isLocked(child.name))
				{
					lockButton(child, false);
				}
			}
			else
			{
				lockButton(child, false);
			}
		}
	}
	
	/// <summary>
	/// The last assignment decides the result: true leaves each UIButton enabled and false leaves
	/// it disabled. A child with no UIButton of its own has its direct children's buttons set
	/// instead, so the search goes two levels deep.
	/// </summary>
	void lockButton(Transform buttonToLock, bool lockState)
	{
		if(buttonToLock.GetComponent<UIButton>() != null)
		{
			foreach(UIButton btn in buttonToLock.GetComponents<UIButton>())
			{
				btn.isEnabled = !lockState;
				btn.isEnabled = lockState;
			}
		}
		else
		{
			foreach(Transform child in buttonToLock)
			{
				if(child.GetComponent<UIButton>()!= null)
				{
					foreach(UIButton btn in child.GetComponents<UIButton>())
					{
						btn.isEnabled = !lockState;
						btn.isEnabled = lockState;
					}
				}
			}
		}
		
	}

	public void PlayRippleAnimations()
	{
		_locking.PlayRippleAnimations ();
	}



	/// <summary>
	/// Mirror of disableButtons, passing true to lockButton. Map buttons that Locking reports as
	/// locked are left alone.
	/// </summary>
	public void enableButtons(Screens screenName)
	{
		GameObject screen = null;
		screen = getScreen(screenName);
		foreach(Transform child in screen.transform)
		{ 
			if(screenName == Screens.Map)
			{
				if(!_locking.isLocked(child.name))
				{
					lockButton(child , true);
				}
			}
			else
			{
				lockButton(child , true);
			}
		}
		
		
	}
	
	/// <summary>
	/// Replaces the button's whole onClick list with one delegate, so any earlier click handlers on
	/// that button are dropped. Setting parameters[0] expects the named method to take one
	/// argument. A Buttons value missing from getButton returns null, and this throws.
	/// </summary>
	public void setButtonDelegate(Buttons button_name, MonoBehaviour targetMonobehaviour, string methodName, AbstractCommand param = null)
	{
		UIButton button = getButton(button_name).GetComponent<UIButton>();

		List<EventDelegate> clickDelegates = new List<EventDelegate> ();
		
		_setButtonDelegate = new EventDelegate();
		
		_setButtonDelegate.target = targetMonobehaviour;
		_setButtonDelegate.methodName = methodName;
		
		if(param != null)
			_setButtonDelegate.parameters[0] = new EventDelegate.Parameter(param);

		clickDelegates.Add(_setButtonDelegate);

		button.onClick = clickDelegates;


	}
	
	/// <summary>
	/// Slides each child that has a TweenPosition from y = 900 down to 0 over 0.5 s.
	/// ResetToBeginning restarts a slide that was still running.
	/// </summary>
	public void moveinPopup(Popup popup)
	{
		GameObject screen = getPopup(popup);
		foreach(Transform child in screen.transform)
		{
			if (child.gameObject.GetComponent<TweenPosition>() != null)
			{
				TweenPosition tween_position = child.gameObject.GetComponent<TweenPosition>();
				
				tween_position.from = new Vector3(0, 900, 0);
				tween_position.to = new Vector3(0, 0, 0);
				
				tween_position.duration = 0.5f;
				tween_position.ResetToBeginning();
				tween_position.PlayForward();
			}
		}
	}
	
	/// <summary>
	/// Reverse of moveinPopup: from 0 up to y = 900 in 0.5 s. The popup stays active off-screen.
	/// </summary>
	public void moveoutPopup(Popup popup)
	{
		GameObject screen = getPopup(popup);
		
		foreach(Transform child in screen.transform)
		{
			if (child.gameObject.GetComponent<TweenPosition>() != null)
			{
				TweenPosition tween_position = child.gameObject.GetComponent<TweenPosition>();
				
				tween_position.from = new Vector3(0, 0, 0);
				tween_position.to = new Vector3(0, 900, 0);
				
				tween_position.duration = 0.5f;
				tween_position.ResetToBeginning();
				tween_position.PlayForward();
			}
		}
	}
	/// <summary>
	/// Same slide-out for a popup given as a GameObject, used by retractScreen on the entries of
	/// _screens.
	/// </summary>
	public void moveoutPopup(GameObject screen)
	{
		foreach(Transform child in screen.transform)
		{
			if (child.gameObject.GetComponent<TweenPosition>() != null)
			{
				TweenPosition tween_position = child.gameObject.GetComponent<TweenPosition>();
				
				tween_position.from = new Vector3(0, 0, 0);
				tween_position.to = new Vector3(0, 900, 0);
				
				tween_position.duration = 0.5f;
				tween_position.ResetToBeginning();
				tween_position.PlayForward();
			}
		}
	}
	
	
	/// <summary>
	/// Deactivates the screen at once, with no tween.
	/// </summary>
	public void closeScreen(Screens screen)
	{
		getScreen(screen).SetActive(false);
	}
	
	public bool isScreenActive(Screens screen)
	{
		return getScreen(screen).activeSelf;
	}
	/// <summary>
	/// Activates the screen; for the map it also re-enables the unlocked buttons. With a TweenAlpha
	/// on the root, pending close and caller callbacks are removed, then onFinished is replaced by
	/// the caller's callback or by an empty list. Without a root tween, each child fades on its own
	/// and no callback is attached.
	/// </summary>
	public void fadeinScreen(Screens screenName, MonoBehaviour targetMonobehaviour, string methodName, AbstractCommand param = null)
	{
		GameObject screen = getScreen(screenName);
		getScreen(screenName).SetActive(true);
		if(screen.activeSelf && screenName == Screens.Map)
		{
			enableScreenButtons(Screens.Map);
		}
		
		
		if(screen.GetComponent<TweenAlpha>() != null)
		{
			TweenAlpha tween_alpha = screen.GetComponent<TweenAlpha>();
			tween_alpha.RemoveOnFinished(close_screen);
			tween_alpha.RemoveOnFinished(_fadeScreenDelegate);
			
			if(methodName != string.Empty)
			{
				List<EventDelegate> finishDelegates = new List<EventDelegate>();
				

				
				_fadeScreenDelegate = new EventDelegate();
				
				_fadeScreenDelegate.target = targetMonobehaviour;
				_fadeScreenDelegate.methodName = methodName;
				
				finishDelegates.Add(_fadeScreenDelegate);
				if(param != null)
					_fadeScreenDelegate.parameters[0] = new EventDelegate.Parameter(param);
				
				tween_alpha.onFinished = finishDelegates;
			}
			
			else
			{
				tween_alpha.onFinished = new List<EventDelegate>();
			}
			
			
			// A full fade from transparent to opaque in 0.5 s.
			tween_alpha.from = 0;
			tween_alpha.to = 1;
			tween_alpha.duration = 0.5f;
			tween_alpha.ResetToBeginning();
			tween_alpha.PlayForward();
			
		}
		else
		{
			foreach(Transform child in screen.transform)
			{    
				if(child.gameObject.GetComponent<TweenAlpha>() != null)
				{
					TweenAlpha tween_alpha = child.gameObject.GetComponent<TweenAlpha>();
					
					tween_alpha.from = 0;
					tween_alpha.to = 1;
					tween_alpha.duration = 0.5f;
					tween_alpha.ResetToBeginning();
					tween_alpha.PlayForward();
				}
			}
		}
	}
	
	/// <summary>
	/// Fades a screen out, then deactivates it through the closeScreen callback. The root tween
	/// takes 0.25 s and child tweens take 0.5 s. The screen is activated first so the tween can
	/// run. The callback list runs the close before the caller's method.
	/// </summary>
	public void fadeoutScreen(Screens screenName, MonoBehaviour targetMonobehaviour, string methodName, AbstractCommand param = null)
	{
		GameObject screen = getScreen(screenName);
		currentActiveScreen = screenName;
		screen.SetActive(true);
		float delay = 0f;
		
		if(screen.GetComponent<TweenAlpha>() != null)
		{
			TweenAlpha tween_alpha = screen.GetComponent<TweenAlpha>();
			
			tween_alpha.from = 1;
			tween_alpha.to = 0;
			tween_alpha.duration = 0.25f;
			tween_alpha.delay = delay;
			
			tween_alpha.ResetToBeginning();
			tween_alpha.PlayForward();
			tween_alpha.RemoveOnFinished(_fadeScreenDelegate);
			List<EventDelegate> finishDelegates = new List<EventDelegate>();
			
			close_screen = new EventDelegate();
			
			close_screen.target = GameObject.Find("GUIMethods").GetComponent<GUIMethods>();
			close_screen.methodName = "closeScreen";
			// The Parameter holds the Screens value from this moment, so a later fadeoutScreen of
			// another screen does not change which screen this callback closes.
			close_screen.parameters[0] = new EventDelegate.Parameter(instance.currentActiveScreen);
			
			finishDelegates.Add(close_screen);
			
			if(methodName != string.Empty)
			{
				_fadeScreenDelegate = new EventDelegate();
				
				_fadeScreenDelegate.target = targetMonobehaviour;
				_fadeScreenDelegate.methodName = methodName;
				finishDelegates.Add(_fadeScreenDelegate);
				if(param != null)
					_fadeScreenDelegate.parameters[0] = new EventDelegate.Parameter(param);
			}
			tween_alpha.onFinished = finishDelegates;
		}
		else
		{
			// Only the first child with a TweenAlpha carries the callbacks, so the close and the
			// caller's method run once rather than once per child.
			bool isFirstChild = true;
			foreach(Transform child in screen.transform)
			{    
				if(child.gameObject.GetComponent<TweenAlpha>() != null)
				{
					TweenAlpha tween_alpha = child.gameObject.GetComponent<TweenAlpha>();
					
					tween_alpha.from = 1;
					tween_alpha.to = 0;
					tween_alpha.duration = 0.5f;
					tween_alpha.delay = delay;
					
					tween_alpha.ResetToBeginning();
					tween_alpha.PlayForward();
					
					
					if(isFirstChild)
					{
						isFirstChild = false;
						tween_alpha.RemoveOnFinished(_fadeScreenDelegate);
						List<EventDelegate> finishDelegates = new List<EventDelegate>();
						
						EventDelegate close_screen = new EventDelegate();
						
						close_screen.target = GameObject.Find("GUIMethods").GetComponent<GUIMethods>();
						close_screen.methodName = "closeScreen";
						close_screen.parameters[0] = new EventDelegate.Parameter(instance.currentActiveScreen);
						
						finishDelegates.Add(close_screen);
						if(methodName != string.Empty)
						{
							_fadeScreenDelegate = new EventDelegate();
							
							_fadeScreenDelegate.target = targetMonobehaviour;
							_fadeScreenDelegate.methodName = methodName;
							finishDelegates.Add(_fadeScreenDelegate);
							if(param != null)
								_fadeScreenDelegate.parameters[0] = new EventDelegate.Parameter(param);
						}
						tween_alpha.onFinished = finishDelegates;
					}
				}
			}
		}
	}

	
	/// <summary>
	/// Activates a popup and fades it in over 0.5 s, with no callback. An unknown Popup value gives
	/// null and throws.
	/// </summary>
	public void fadeinPopup(Popup popup)
	{
		GameObject screen = getPopup(popup);
		
		screen.SetActive(true);
		
		if(screen.GetComponent<TweenAlpha>() != null)
		{
			TweenAlpha tween_alpha = screen.GetComponent<TweenAlpha>();
			
			tween_alpha.from = 0;
			tween_alpha.to = 1;
			tween_alpha.duration = 0.5f;
			tween_alpha.ResetToBeginning();
			tween_alpha.PlayForward();
			
		}
		else
		{
			foreach(Transform child in screen.transform)
			{    
				if(child.gameObject.GetComponent<TweenAlpha>() != null)
				{
					TweenAlpha tween_alpha = child.gameObject.GetComponent<TweenAlpha>();
					
					tween_alpha.from = 0;
					tween_alpha.to = 1;
					tween_alpha.duration = 0.5f;
					tween_alpha.ResetToBeginning();
					tween_alpha.PlayForward();
				}
			}
		}
	}
	
	/// <summary>
	/// Fades to alpha 0 but leaves the popup active. closeScreens deactivates it later by checking
	/// for child tweens that end at 0.
	/// </summary>
	public void fadeoutPopup(Popup popup)
	{
		GameObject screen = getPopup(popup);
		
		screen.SetActive(true);
		
		if(screen.GetComponent<TweenAlpha>() != null)
		{
			TweenAlpha tween_alpha = screen.GetComponent<TweenAlpha>();

			tween_alpha.from = 1;
			tween_alpha.to = 0;
			tween_alpha.duration = 0.5f;
			tween_alpha.ResetToBeginning();
			tween_alpha.PlayForward();
			
		}
		else
		{

			foreach(Transform child in screen.transform)
			{    
				if(child.gameObject.GetComponent<TweenAlpha>() != null)
				{
					TweenAlpha tween_alpha = child.gameObject.GetComponent<TweenAlpha>();
					
					tween_alpha.from = 1;
					tween_alpha.to = 0;
					tween_alpha.duration = 0.5f;
					tween_alpha.ResetToBeginning();
					tween_alpha.PlayForward();
				}
			}
		}
	}
	
	/// <summary>
	/// The same fade-out for a popup given as a GameObject, without activating it first.
	/// </summary>
	public void fadeoutPopup(GameObject screen)
	{
		if(screen.GetComponent<TweenAlpha>() != null)
		{
			TweenAlpha tween_alpha = screen.GetComponent<TweenAlpha>();
			
			tween_alpha.from = 1;
			tween_alpha.to = 0;
			tween_alpha.duration = 0.5f;
			tween_alpha.ResetToBeginning();
			tween_alpha.PlayForward();

		}
		else
		{
			foreach(Transform child in screen.transform)
			{    
				if(child.gameObject.GetComponent<TweenAlpha>() != null)
				{
					TweenAlpha tween_alpha = child.gameObject.GetComponent<TweenAlpha>();
					
					tween_alpha.from = 1;
					tween_alpha.to = 0;
					tween_alpha.duration = 0.5f;
					tween_alpha.ResetToBeginning();
					tween_alpha.PlayForward();
				}
			}
		}
	}

	/// <summary>
	/// Activates the black overlay and disables its UIButton component. black true fades it 0 to 1,
	/// false fades it 1 to 0, over 0.5 s. The overlay stays active after a fade out. With an empty
	/// methodName, the previous callback is removed and no new one is attached.
	/// </summary>
	public void fadetoBlack(bool black, MonoBehaviour targetMonobehaviour, string methodName, AbstractCommand param)
	{
		
		_black.SetActive(true);

		if(_black.GetComponent<UIButton>() != null)
		{
			_black.GetComponent<UIButton>().enabled = false;
		}

		if(_black.GetComponent<TweenAlpha>() != null)
		{
			TweenAlpha tween_alpha = _black.GetComponent<TweenAlpha>();
			tween_alpha.RemoveOnFinished(_fadeToBlackDelegate);
			if(methodName != string.Empty)
			{
				List<EventDelegate> finishDelegates = new List<EventDelegate>();
				_fadeToBlackDelegate = new EventDelegate();
				_fadeToBlackDelegate.target = targetMonobehaviour;
				_fadeToBlackDelegate.methodName = methodName;
				finishDelegates.Add(_fadeToBlackDelegate);
				if(param != null)
					_fadeToBlackDelegate.parameters[0] = new EventDelegate.Parameter(param);
				tween_alpha.onFinished = finishDelegates;
			}
			
			tween_alpha.ResetToBeginning();
			
			if(black)
			{
				tween_alpha.from = 0;
				tween_alpha.to = 1;
			}
			else
			{
				tween_alpha.from = 1;
				tween_alpha.to = 0;
			}
			
			tween_alpha.duration = 0.5f;
			tween_alpha.enabled = true;
			tween_alpha.PlayForward();
		}
	}

    /// <summary>
    /// Activates the end animation object and starts its board slide.
    /// </summary>
    public void ShowEndAnimation()
    {
        EndAnimation.SetActive(true);
        EndAnimation.GetComponent<EndAnimation>().SlideBoard();
    }


	
	/// <summary>
	/// Tints the screen from white to black over 0.5 s. Only the root-tween path attaches the
	/// caller's callback; child tweens run without one.
	/// </summary>
	public void fadeScreenToBlack(Screens screenName, MonoBehaviour targetMonobehaviour, string methodName, AbstractCommand param)
	{
		GameObject screen = getScreen(screenName);
		
		if(screen.GetComponent<TweenColor>() != null)
		{
			TweenColor tween_color = screen.GetComponent<TweenColor>();
			
			tween_color.from = Color.white;
			tween_color.to = Color.black;
			tween_color.duration = 0.5f;
			tween_color.ResetToBeginning();
			tween_color.PlayForward();
			tween_color.RemoveOnFinished(_fadeScreenToBlackDelegate);
			if(methodName != string.Empty)
			{
				List<EventDelegate> finishDelegates = new List<EventDelegate>();
				_fadeScreenToBlackDelegate = new EventDelegate();
				_fadeScreenToBlackDelegate.target = targetMonobehaviour;
				_fadeScreenToBlackDelegate.methodName = methodName;
				finishDelegates.Add(_fadeScreenToBlackDelegate);
				if(param != null)
					_fadeScreenToBlackDelegate.parameters[0] = new EventDelegate.Parameter(param);
				tween_color.onFinished = finishDelegates;
			}
		}
		else
		{
			foreach(Transform child in screen.transform)
			{    
				if(child.gameObject.GetComponent<TweenColor>() != null)
				{
					TweenColor tween_color = child.gameObject.GetComponent<TweenColor>();
					
					tween_color.from = Color.white;
					tween_color.to = Color.black;
					tween_color.duration = 0.5f;
					tween_color.ResetToBeginning();
					tween_color.PlayForward();
				}
			}
		}
	}

    

    /// <summary>
    /// Plays the close sound, fades and slides out each active popup in _screens, then re-enables
    /// the buttons of whichever screen activeScreen reports. The popups stay active until something
    /// deactivates them.
    /// </summary>
    public void retractScreen()
	{
      Main.gui_manager.playSFX("SOUND_CLOSE_BUTTON",false);
		for(int i = 0; i < _screens.Count; i++)
		{
			if(_screens[i].activeSelf)
			{
				fadeoutPopup(_screens[i]);
				moveoutPopup(_screens[i]);
			}
		}
		
		enableButtons(activeScreen());
	}
	/// <summary>
	/// Leaves exactly one tab active. The scroll bar is shown only with the forensic items tab.
	/// </summary>
	public void openInventoryTab(InventoryTab tab)
	{
		switch(tab)
		{
		case InventoryTab.ClueInventory:
			_clue_inventory.SetActive(true);
			_forensic_items.SetActive(false);
			_inventory_slider.SetActive(false);
			_log_book.SetActive(false);
			break;
		case InventoryTab.ForensicItems :
			_clue_inventory.SetActive(false);
			_forensic_items.SetActive(true);
			_inventory_slider.SetActive(true);
			_log_book.SetActive(false);
			break;
		case InventoryTab.LogBook :
			_clue_inventory.SetActive(false);
			_forensic_items.SetActive(false);
			_inventory_slider.SetActive(false);
			_log_book.SetActive(true);
			break;
		}
	}
	
	public void openProfileScreen()
	{
		openPopup(Popup.Settings);
	}
	public void openSettingsScreen()
	{
		openPopup(Popup.Settings);
	}
	public void openCreditsScreen()
	{
		openPopup(Popup.Credits);
	}
	
	/// <summary>
	/// Disables the buttons of the current screen first, so the screen behind does not take clicks,
	/// then fades and slides the popup in. retractScreen undoes both steps.
	/// </summary>
	public void openPopup(Popup popup_name)
	{
		
		
		disableButtons(activeScreen());
		fadeinPopup(popup_name);
		moveinPopup(popup_name);
		
	}
	/// <summary>
	/// Returns the first active screen in a fixed priority order. For example, with the map and the
	/// HUD both active the result is Map, since Map is checked before HUD. With nothing active it
	/// returns MainMenu.
	/// </summary>
	public Screens activeScreen()
	{
		if(_main_menu_screen.activeSelf)
		{
			return Screens.MainMenu;
		}
		if(_map_screen.activeSelf)
		{
			return Screens.Map;
		}		
		if(_notice_board.activeSelf)
		{
			return Screens.NoticeBoard;
		}
		if(_analyzer.activeSelf)
		{
			return Screens.Analyzer;
		}
		if(_inventory_screen.activeSelf)
		{
			return Screens.Tablet;
		}
		if(_lever.activeSelf)
		{
			return Screens.Lever;
		}
		if(_doilogue_screen.activeSelf)
		{
			return Screens.Dialogue;
		}
		if(_warrant_screen.activeSelf)
		{
			return Screens.Warrant;
		}
		if(_loading_animation.activeSelf)
		{
			return Screens.LoadingAnimation;
		}
		if(_case_paper.activeSelf)
		{
			return Screens.CasePaper;
		}
		if(_tutorial_screen.activeSelf)
		{
			return Screens.Tutorial;
		}
		if(_profile_screen.activeSelf)
		{
			return Screens.Profile;
		}
		if(_hud.activeSelf)
		{
			return Screens.HUD;
		}
		if(purchase_screen.activeSelf)
		{
			return Screens.PurchaseScreen;
		}
        if(_ads_buy_screen.activeSelf)
        {
            return Screens.AdsBuyScreen;
        }
		return Screens.MainMenu;
	}
	
	/// <summary>
	/// Returns null for a value without a case below. Callers that dereference the result then
	/// throw.
	/// </summary>
	GameObject getScreen(Screens screen)
	{
		switch(screen)
		{
		case Screens.MainMenu: 
			return _main_menu_screen;
		case Screens.Map:
			return _map_screen;
		case Screens.HUD:
			return _hud;
		case Screens.NoticeBoard:
			return _notice_board;
		case Screens.Analyzer:
			return _analyzer;
		case Screens.LoadingAnimation:
			return _loading_animation;
		case Screens.CasePaper:
			return _case_paper;
		case Screens.Tutorial:
			return _tutorial_screen;
		case Screens.Profile:
			return _profile_screen;
		case Screens.Lever:
			return _lever;
		case Screens.Black:
			return _black;
		case Screens.Tablet:
			return _inventory_screen;
		case Screens.Dialogue:
			return _doilogue_screen;	
		case Screens.Warrant:
			return _warrant_screen;
		case Screens.EndAnimation:
			return EndAnimation;
		case Screens.Settings :
			return _settings_screen;
		case Screens.Credits :
			return _credits_screen;
			case Screens.BackStory_CutScene :
			return intro_Screen;

		case Screens.PurchaseScreen :
			return purchase_screen;
            case Screens.AdsBuyScreen :
                return _ads_buy_screen;
			default:
			return null;
		}
	}
	
	/// <summary>
	/// Only Credits and Settings map to objects; any other Popup value gives null.
	/// </summary>
	GameObject getPopup(Popup popup)
	{
		switch(popup)
		{
		case Popup.Credits :
			return _credits_screen; 
		case Popup.Settings :
			return _settings_screen;
		default :
			return null;
		}
	}
	
	/// <summary>
	/// Returns null for any Buttons value without a case here.
	/// </summary>
	GameObject getButton(Buttons button)
	{
		switch(button)
		{
		case Buttons.Menu_Start :
			return _menu_start_button;
		case Buttons.Inventory_Clue :
			return _clue_inventory_button;
		case Buttons.Inventory_LogBook : 
			return _log_book_button;
		case Buttons.Inventory_Forensic :
			return _forensic_items_button;
		case Buttons.marias_house :
			return _marias_house_button;
		case Buttons.police_station :
			return _police_station_button;
		case Buttons.dantes_shop :
			return _dantes_shop_button;
		case Buttons.elises_house :
			return _elises_house;
		case Buttons.hospital :
			return _hospital;
		case Buttons.school :
			return _school;
		case Buttons.Lever_Analyzer :
			return _lever_analyzer;
		case Buttons.Lever_NoticeBoard :
			return _lever_noticeboard;
		case Buttons.Level_3DCube :
			return _lever_3DCube;
		case Buttons.Map_Tablet :
			return _map_tablet_button;
		case Buttons.Hud_Tablet :
			return _hud_tablet_button;
		case Buttons.Tablet_close :
			return _tablet_close;
		case Buttons.Analyze :
			return _analyze_button;
		case Buttons.Print :
			return _print_button;
		case Buttons.Hud_Settings :
			return _hud_settings;
		case Buttons.Hud_Settings_close :
			return _hud_settings_close;
		default:
			return null;
		}
	}
	
	/// <summary>
	/// Event helpers below share one pattern: the payload is a Hashtable with string keys, and the
	/// event type is the GUI_EVENT member's name. Listeners have to read the same keys.
	/// </summary>
	public void IntroSceneState(IntroSceneState state)
	{
		Hashtable values = new Hashtable();
		values["state"] = state;
		BaseEvent evt= new BaseEvent(GUI_EVENT.INTRO_SCENE_STATE.ToString(), values);
		dispatchEvent(evt);
	}
	
	public void EndClueMatchAnimation()
	{
		_notice_board.GetComponent<NoticeBoard> ().OnClueMatchAnimationStops ();

	}
	
	public void ShareButtonPressed(bool pressed)
	{
		Hashtable values = new Hashtable();
		values["pressed"] = pressed;
		BaseEvent evt= new BaseEvent(GUI_EVENT.FACEBOOK_BUTTON.ToString(), values);
		dispatchEvent(evt);
	}
	
	/// <summary>
	/// Changes nothing itself; it only sends SWITCH_SCREENS with the from and to screens to
	/// listeners.
	/// </summary>
	public void ChangeScreen(Screens from,Screens to)
	{
		Hashtable values = new Hashtable();
		values["from"] = from;
		values["to"] = to;
		BaseEvent evt= new BaseEvent(GUI_EVENT.SWITCH_SCREENS.ToString(), values);
		dispatchEvent(evt);
	}
	
	public void VolumeChange(float volume)
	{
		Hashtable values = new Hashtable();
		values["volume"] = volume;
		BaseEvent evt= new BaseEvent(GUI_EVENT.VOLUME_CHANGE.ToString(), values);
		dispatchEvent(evt);
	}
	
	public void ExitButtonClicked(string status)
	{
		Hashtable values = new Hashtable();
		values["quit_game_status"] = status;
		
		BaseEvent evt = new BaseEvent (GUI_EVENT.QUIT_GAME_STATUS.ToString (), values);
		dispatchEvent (evt);
	}
	public void InvestigateComplete()
	{
		Hashtable values = new Hashtable();
		
		BaseEvent evt= new BaseEvent(GUI_EVENT.INVESTIGATE_COMPLETE.ToString(), values);
		dispatchEvent(evt);
	}
	
	public void LoginComplete(string LoginName)
	{
		Hashtable values = new Hashtable();
		
		values["login_name"] = LoginName;
		
		BaseEvent evt= new BaseEvent(GUI_EVENT.LOGIN_COMPLETE.ToString(), values);
		dispatchEvent(evt);
	}
	
	public void LoadingAnimationComplete()
	{
		Hashtable values = new Hashtable();
		
		BaseEvent evt= new BaseEvent(GUI_EVENT.LOADING_ANIMATION_COMPLETE.ToString(), values);
		dispatchEvent(evt);
	}
	public void PhotoClickComplete(string clueInstanceName)
	{
		Hashtable values = new Hashtable();
		
		values["clue_instance_name"] = clueInstanceName;
		
		BaseEvent evt= new BaseEvent(GUI_EVENT.PHOTOCLICK_COMPLETE.ToString(), values);
		dispatchEvent(evt);
	}
	
	
	public void HOtoClueTransitionComplete()
	{
		Hashtable values = new Hashtable();
		
		BaseEvent evt= new BaseEvent(GUI_EVENT.HOTOCLUE_COMPLETE.ToString(), values);
		dispatchEvent(evt);
		
	}
	
	/// <summary>
	/// Called by nextDialogueForTutorial and DialogCompleted, with the id and type that listeners
	/// match against.
	/// </summary>
	public void dialogueComplete(string dialogueID,DIALOGUE_TYPE dialogueType)
	{
		Hashtable values = new Hashtable();
		
		values["dialogue_id"] = dialogueID;
		values["dialogue_type"] = dialogueType;

		BaseEvent evt= new BaseEvent(GUI_EVENT.DIALOGUE_COMPLETE.ToString(), values);
		dispatchEvent(evt);
	}
	
	/// <summary>
	/// Listeners receive the change first. Only for CLUE_PRINTED is the lever's analyzer
	/// notification count then updated.
	/// </summary>
	public void changeClueState(string clue_id, string requirement_id , ClueObject.ANALYZE_STATE clue_state , ClueObject.WARRANT_STATE warrant_state = ClueObject.WARRANT_STATE.NONE)
	{
		Hashtable values = new Hashtable();
		
		values["clue_id"] = clue_id;
		values["requirement_id"] = requirement_id;
		values["clue_state"] = clue_state;
		values["warrant_state"] = warrant_state;
		
		BaseEvent evt= new BaseEvent(GUI_EVENT.CHANGE_CLUE_STATE.ToString(), values);
		dispatchEvent(evt);

		if(clue_state == ClueObject.ANALYZE_STATE.CLUE_PRINTED)
			_leverPanel.AnalyzerNotificationCount();
    }
	
	/// <summary>
	/// Started shows the notice board's animation background and Finished hides it; any other state
	/// leaves it as it is. The event is sent in every case.
	/// </summary>
	public void ClueMatchedState(string clueID_1, string clueID_2, string state1, string state2, ClueMatchedStates state )
	{

		switch(state)
		{
		case ClueMatchedStates.Started:
			_notice_board.GetComponent<NoticeBoard>().animation_BG.SetActive(true);
			break;
		case ClueMatchedStates.Finished:
			_notice_board.GetComponent<NoticeBoard>().animation_BG.SetActive(false);
			break;
		}

		Hashtable values = new Hashtable ();
		values ["clueID_1"] = clueID_1;
		values ["clueID_2"] = clueID_2;
		values ["clue1"] = state1;
		values ["clue2"] = state2;
		values ["state"] = state; 

		BaseEvent evt= new BaseEvent(GUI_EVENT.CLUE_MATCHED_STATE.ToString(), values);
		dispatchEvent(evt);
	}
	public void UITo3DClicked(NoticeBoardState state)
	{
		Hashtable values = new Hashtable ();
		values ["UI_to_3D"] = state; 
		BaseEvent evt = new BaseEvent (GUI_EVENT.NOTICE_BOARD_STATE.ToString (), values);
		dispatchEvent (evt);
	}
	
	/// <summary>
	/// Sends the clue animation state, then writes it to CustomDebug with false as the second
	/// argument.
	/// </summary>
	public void ClueState(CLUE_ANIM_STATE state)
	{
		Hashtable values = new Hashtable();
		
		values["clue_anim_state"] = state;
		
		BaseEvent evt= new BaseEvent(GUI_EVENT.CHANGE_CLUE_ANIM_STATE.ToString(), values);
		dispatchEvent(evt);

		CustomDebug.Log ("PhotoClick State ------ > " + state.ToString (), false);
	}
	
	public void ForensicEndAnim(FORENSIC_FOUND_ANIMATION_STATE state)
	{
		Hashtable values = new Hashtable();
		
		values["forensic_found_animation_state"] = state;
		
		BaseEvent evt= new BaseEvent(GUI_EVENT.FORENSIC_FOUND_ANIMATION_COMPLETE.ToString(), values);
		dispatchEvent(evt);
		Debug.Log ("EndAnim");
	}
	
	/// <summary>
	/// Sends the lock animation state together with the location name and the case it belongs to.
	/// </summary>
	public void MapLockAnim(LockAnimation state, string LocationName, CaseName casename)
	{
		Hashtable values = new Hashtable();
		
		values["lock_anim_state"] = state;
		values["location_name"] = LocationName;
		values["case_name"] = casename;
		
		BaseEvent evt= new BaseEvent(GUI_EVENT.LOCK_ANIMATION_COMPLETE.ToString(), values);
		dispatchEvent(evt);
	}
	
	public void NoticeBoardClue(NoticeBoardClueState state)
	{
		Hashtable values = new Hashtable();
		values["notice_board_clue_state"] = state;
		BaseEvent evt= new BaseEvent(GUI_EVENT.NOTICE_BOARD_CLUE_STATE.ToString(), values);
		dispatchEvent(evt);
	}
	
	public void NoticeBoardToAnalyzer(ANALYZER_ANIM_STATE state)
	{
		Hashtable values = new Hashtable();
		values["notice_board_to_analyzer"] = state;
		
		BaseEvent evt= new BaseEvent(GUI_EVENT.NOTICE_BOARD_TO_ANALYZER.ToString(), values);
		dispatchEvent(evt);
	}
	
	
	
	/// <summary>
	/// These four methods forward to the EventDispatcher that Awake creates, so they need Awake to
	/// have run first.
	/// </summary>
	public void addEventListener(string type, EventListenerDelegate listener,Hashtable values = null)
	{
		_event_dispatcher.addEventListener(type, listener, values);
	}
	
	public void dispatchEvent(BaseEvent evt)
	{
		_event_dispatcher.dispatchEvent(evt);   
	}
	
	public void clearListeners()
	{
		_event_dispatcher.clearListeners();
	}
	
	public void removeEventListener(string type, EventListenerDelegate listener)
	{
		_event_dispatcher.removeEventListener(type, listener);
	}

	/// <summary>
	/// Marks each clue in the gui manager's print list as PRINTING_CLUE, with requirement id "1"
	/// and warrant state NONE. Each clue is sent as its own CHANGE_CLUE_STATE event.
	/// </summary>
	public void CheckForCluesToBePrinted()
	{
		foreach(string id in Main.gui_manager.clues_to_print_list)
		{
			instance.changeClueState(id , "1", ClueObject.ANALYZE_STATE.PRINTING_CLUE, ClueObject.WARRANT_STATE.NONE);
		}
	}


}
