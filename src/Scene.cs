/*
 * Loads and runs one game room. setScene reads the room's per-user XML and reports loading
 * progress, and render then loads the room prefab from Resources in a coroutine and builds its
 * content from that XML. Once the prefab is placed, loadPrefab wires the event-response commands,
 * caches the scene items, and picks random hidden-object and forensic items into the XML. It saves
 * the XML back to the user profile, places the forensic objects, hooks click handlers and
 * positions the player. Scene holds the XML document, the item cache and the prefab instance as
 * shared state, and relays its events through its own dispatcher; deleteScene tears the prefab and
 * attached components down again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Assets.Scripts.Cyvalio.Engine.Core.System.Command;
using Assets.Scripts.Com.Cyvalio.Game.Core;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using UnityEngine;

public enum SOUND_TYPE {
	AMBIENCE,
	SFX,
	VO
}

/// <summary>
/// Members are dispatched by name through ToString. The type attribute of an event node in the XML
/// eventResponseList must equal one of these names for its responses to be registered against that
/// event.
/// </summary>
public enum SCENE_EVENT {
	SCENE_INIT,
	CUT_SCENE_COMPLETE,
	SCENE_ITEM_CLICKED,
	SCENE_ITEM_LOCKED,
	SCENE_ITEM_COMBO_LOCKED,
	SCENE_UNLOCK_ITEM_REQUIRED,
	SCENE_ITEM_OPEN,
	SCENE_ITEM_CLOSE,
	SCENE_ITEM_ALREADY_OPEN,
	SCENE_ITEM_FOUND,
	SCENE_END_STATE,
	SCENE_HAT_INFO,
	SCENE_ITEM_PUT_AWAY,
	SCENE_DISPLAY_TUTORIAL,
	SCENE_READY_TO_RENDER,
	SCENE_RENDERED,
	SCENE_TASK_COMPLETE,
	SCENE_CUT_SCENE,
	SCENE_ROOM_ENTERED,
	SCENE_CINEMATIC_COMPLETE,
	SCENE_CHOICE_CORRECT,
	SCENE_DELETED,
	SCENE_SWITCH_ON,
	SCENE_SWITCH_OFF,
	SCENE_DOOR_LOCKED,
	SCENE_COMPLETE,
	SCENE_CINEMATIC_PAUSED,
	ON_CLICK
}

public enum CUSTOM_EVENT {
	ANIM_COMPLETE,
	COMPLETE,
	CUT_SCENE_COMPLETE,
	TRANSITION_COMPLETE
}

public enum CHOICE_ID {
	NO,
	YES
}

/// <summary>
/// saveToSceneForensicXml compares an action's command attribute with ADD_ITEM.ToString(), so the
/// XML must spell the name exactly.
/// </summary>
public enum SCENE_ACTION_COMMAND {
	NONE,
	ADD_ITEM,
	DIALOGUE_INFO,
	SHOW_DIALOG
}

/// <summary>
/// Scene implements this contract by forwarding every call to its own EventDispatcher instance.
/// </summary>
public interface IEventDisptacher {
	void addEventListener( string type, EventListenerDelegate listener, Hashtable values );
	void dispatchEvent( BaseEvent evt );
	void clearListeners();
	void removeEventListener( string type, EventListenerDelegate listener );
}

public class Scene: MonoBehaviour, IEventDisptacher {

	#region Scene Item Limit
	/// <summary>
	/// setCurrentGameNode caps its random picks of normal items at this value. With 1 and four
	/// normal items cached, one item is written into the game's item list; with zero cached, none
	/// is.
	/// </summary>
	private const int MAX_HO_ITEMS_PER_GAME = 1;
	private const int MAX_CLUE_ITEMS_PER_GAME = 3;
	private const int MAX_FORENSIC_ITEMS_PER_GAME = 8;
	#endregion

    #region Private Variables
    SceneConfig _scene_config;
	string _instance_name;
	string _label_name;
	bool _is_complete;
	bool _is_rendered;
	bool _is_cut_scene_playing;
	EventDispatcher _event_dispatcher;
	ROOM_STATE _current_room_state;
	/// <summary>
	/// The room's per-user XML. loadCurrentGameData replaces it, and the picking methods edit it in
	/// place; saveToUserData writes the whole document back.
	/// </summary>
	public XmlDocument room_data;
	XmlNode _current_game_node_to_parse;
	/// <summary>
	/// Root of the instantiated room prefab. It is the parent for forensic items whose parent
	/// attribute is "scene", it is scaled in onSceneRendered, and clearCurrentScene destroys it.
	/// </summary>
	GameObject new_game_object;
	/// <summary>
	/// Pool of normal items still available for picking. setCurrentGameNode fills it and
	/// saveToSceneHoXml reads from it by index, so the two must run together.
	/// </summary>
	List<SceneItemsConfig> list;
	/// <summary>
	/// Item id to item config, built from the scene/items nodes. setCurrentGameNode and
	/// setForensicItemsNode read it, so it must be filled before either runs.
	/// </summary>
	Dictionary<string, SceneItemsConfig> _scene_items_cache;
	GameObject _cut_scene;
	HiddenObjectGameLogic _hidden_object_game_logic;
	/// <summary>
	/// Scene config to event type to commands. addEventTriggerTo fills it while the XML is read,
	/// and setUpEventsResponses turns the entries into listeners and then removes them.
	/// </summary>
	Dictionary<SceneConfig, Dictionary<string, List<AbstractCommand>>> _events_trigger_cache;
	string debug_text = string.Empty;
	GameObject spawn_point;
	Transform original_spawn_point;
	Light[] _lights;
	public MeshUtilities meshUtiliityInstance;
	#endregion

    #region Getter/Setter
    public string instance_name {
		get {
			return _instance_name;
		}
		set {
			_instance_name = value;
		}
	}

	public XmlNode current_game_node_to_parse {
		get {
			return _current_game_node_to_parse;
		}
		set {
			_current_game_node_to_parse = value;
		}
	}

	public bool is_cut_scene_playing {
		get{
			return _is_cut_scene_playing;
		}
	}

	public string label_name {
		get {
			return _label_name;
		}
		set {
			_label_name = value;
		}
	}

	public ROOM_STATE current_room_state {
		get {
			return _current_room_state;
		}
		set {
			_current_room_state = value;
		}
	}

	public SceneConfig scene_config {
		get {
			return _scene_config;
		}
	}

	public Dictionary<string, SceneItemsConfig> scene_items_cache {
		get {
			return _scene_items_cache;
		}
	}

	public int id {
		get {
			return _scene_config.id;
		}
	}
    #endregion

    #region System Methods
    // Use this for initialization
    void Awake () {
		_is_complete = false;
		// The caches and the dispatcher are created before onInit, which dispatches through the
		// dispatcher.
		_events_trigger_cache = new Dictionary<SceneConfig, Dictionary<string, List<AbstractCommand>>>();
		_scene_items_cache = new Dictionary<string, SceneItemsConfig>();
		_event_dispatcher = new EventDispatcher(this);
		onInit();
	}

	// Use this for initialization
	void Start () {
		_lights = this.GetComponentsInChildren<Light>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    #endregion

    #region Scene Commands
    /// <summary>
    /// Parses trigger_response as a COMMAND name, so an unknown name throws. For a scene already
    /// cached, a command with the same name and parameters under the same event is skipped. A new
    /// event gets a fresh list, stored through the indexer assignment. Commands are built against
    /// Main.scene_manager.current_scene, not against the scene passed in.
    /// </summary>
    public void addEventTriggerTo(SceneConfig scene, string on_event, string trigger_response, string response_params) {
		Dictionary<string, List<AbstractCommand>> trigger_list = new Dictionary<string, List<AbstractCommand>>();
		List<AbstractCommand> command_list = new List<AbstractCommand>();
		if(_events_trigger_cache.ContainsKey(scene)) {
			trigger_list = _events_trigger_cache[scene];
			if(trigger_list.ContainsKey(on_event)) {
				command_list = trigger_list[on_event];
			}

			COMMAND command = (COMMAND) Enum.Parse(typeof(COMMAND), trigger_response);
			foreach(AbstractCommand c in command_list) {
				// This check compares the command's name with the enum name, so duplicates are
				// only detected when the two match. Because setUpEventsResponses empties the
				// cache, the check only spans one pass over the XML.
				if(c.name == command.ToString() && c.response_params == response_params) {
					return;
				}
			}

			AbstractCommand cmd = CommandFactory.generateCommand(command, response_params, Main.scene_manager.current_scene);
			command_list.Add(cmd);
			trigger_list[on_event] = command_list;
		} else {
			COMMAND command = (COMMAND) Enum.Parse(typeof(COMMAND), trigger_response);
			AbstractCommand cmd = CommandFactory.generateCommand(command, response_params, Main.scene_manager.current_scene);
			command_list.Add(cmd);
			trigger_list.Add(on_event, command_list);
			_events_trigger_cache.Add(scene, trigger_list);
		}
	}
    #endregion

    #region Scene Functions
    void onInit() {
		Hashtable values = new Hashtable();
		BaseEvent evt = new BaseEvent(SCENE_EVENT.SCENE_INIT.ToString(), values);
		_event_dispatcher.dispatchEvent(evt);
	}

	/// <summary>
	/// A null config is ignored. Otherwise the loaded flag is cleared and progress is set to 50.
	/// loadCurrentGameData raises SCENE_READY_TO_RENDER when the user file exists; the prefab
	/// itself is only built when render is called.
	/// </summary>
	public void setScene(SceneConfig scene_config) {
		if(scene_config != null) {
			Main.game_data.is_scene_loaded = false;
			checkingSceneProgress(50f);
			_scene_config = scene_config;
			_instance_name = scene_config.instance_name;
			_label_name = scene_config.label_name;
			loadCurrentGameData();

			GameObject find_all_ho_go = GameObject.FindGameObjectWithTag("FIND_ALL_HO");
			if(find_all_ho_go != null) {
				// Clicking the object tagged FIND_ALL_HO calls onFindAllHoHandler, which asks the
				// hidden-object logic to remove all hidden objects.
				MouseClickManager mouse_click_mgr = find_all_ho_go.gameObject.AddComponent<MouseClickManager>();
				mouse_click_mgr.addEventListener(INTERFACE_EVENT.CLICK.ToString(), new EventListenerDelegate(onFindAllHoHandler), null);
			}
		}
	}

	void onFindAllHoHandler(BaseEvent evt, Hashtable values) {
		_hidden_object_game_logic = this.gameObject.GetComponent<HiddenObjectGameLogic>();
		if(_hidden_object_game_logic != null) {
			_hidden_object_game_logic.removeAllHO();
		}
	}

	public void setSceneStatusInXml(SceneConfig config) {
	
	}

	void addMouseClickEvents() {
		if(room_data != null) {
			// Each scene/on_click_items/game_obj must name an object findable with GameObject.Find
			// when this runs. That is why it runs after the prefab is instantiated and active.
			XmlNode onClickNode = room_data.SelectSingleNode("scene"+"/"+"on_click_items");
			if(onClickNode != null && onClickNode.HasChildNodes) {
				XmlNodeList game_nodes = onClickNode.SelectNodes("game_obj");
				foreach(XmlNode node in game_nodes) {
					string id = node.Attributes["id"].Value;
					string game_instance = node.Attributes["instance"].Value;
					GameObject item_go = GameObject.Find(game_instance);
					// A MeshCollider is added only when the object has none, so an existing
					// collider is kept.
					if(item_go.GetComponent<MeshCollider>() == null) {
						MeshCollider meshCollider = item_go.gameObject.AddComponent<MeshCollider>();
					}
					MouseClickManager mouse_click_mgr = item_go.gameObject.AddComponent<MouseClickManager>();
					mouse_click_mgr.addEventListener(INTERFACE_EVENT.CLICK.ToString(), new EventListenerDelegate(onItemClicked), null);
				}
			}
		}
	}

	/// <summary>
	/// Shows a right-pointing arrow on the named object. The horizontal offset is -400 for
	/// PL_CasePaper, -200 for PL_EntranceDoor, and zero for any other object.
	/// </summary>
	public void getGameObjectPosition(string item_instance) {
		GameObject item_go =  GameObject.Find(item_instance);
		Vector3 offset = new Vector3();
		if(item_go.name == "PL_CasePaper") {
			offset = new Vector3(-400f, 0, 0);
		} else if (item_go.name == "PL_EntranceDoor") {
			offset = new Vector3(-200f, 0, 0);
		}
		Main.instance.createSprite.ShowArrow(item_go, ArrowDirection.Right, 11, offset);
	}

	#endregion


	#region Game Loading
	//------------------------------------------------------------------------------------
	//
	// Load Prefab
	//
	//------------------------------------------------------------------------------------
	public void render() {
		_is_rendered = false;

		try {
			// Only the coroutine start is inside the try; loadPrefab's work runs in later frames.
			this.StartCoroutine( loadPrefab() );
		} catch( Exception e ) {
		}
	}

	IEnumerator loadPrefab() {

		ResourceRequest request = Resources.LoadAsync("PrefabData/ScenePrefab/"+_scene_config.prefab_name, typeof(GameObject));
		// The first loop yields 0 each frame until progress reaches 0.9; the second yields the
		// progress value until the request finishes.
		while (request.progress < 0.9f) {
			// Wait until scene it's fully loaded
			yield return 0;
		}
		while (!request.isDone) {
			// Wait until scene it's fully loaded
			yield return request.progress;
		}

		if(request.isDone) {
			GameObject go = request.asset as GameObject;
			new_game_object = (GameObject)Instantiate(go);
			new_game_object.SetActive(true);
			// The prefab is activated before the cut scene lookup below, because GameObject.Find
			// only returns active objects.
			new_game_object.transform.parent =  MainCanvas.game_content.gameObject.transform;

			if(room_data != null) {
				XmlNode cut_scene_node = room_data.SelectSingleNode("scene"+"/"+"cut_scene");
				if(cut_scene_node != null && cut_scene_node.Attributes["instance"] != null) {
					string instance_name = cut_scene_node.Attributes["instance"].Value;
					_cut_scene = GameObject.Find(instance_name);
					if(_cut_scene != null) {
						// The cut scene is always hidden first. It is given the police intro
						// component and started only when the scene state is POLICE_INTRO.
						_cut_scene.SetActive(false);
						if(scene_config.state == ROOM_STATE.POLICE_INTRO.ToString()) {
							_cut_scene.AddComponent<IntroCutScenePolice>();
							playCutScene(instance_name);
						}
                    }
				}
			}

			// The order below matters. The item cache must exist before the current-game and
			// forensic picks read it. setForensicItemsNode also saves and parses the room data.
			// Click handlers and the rendered event come last.
			processEventResponsesXml();
			Main.gui_manager.onInvokeFadeToClear(CommandFactory.generateCommand(COMMAND.EMPTY, null, null));
			
			generateSceneItemCache();

			setCurrentGameNode();

			setForensicItemsNode();

			addMouseClickEvents();

			onSceneRendered();
		}
		yield return null;
	}

	/// <summary>
	/// Handles the first click on an on_click_items object. The event's arguments must carry
	/// instance_name. For PL_CasePaper the clicked manager is also deactivated and a sound plays.
	/// The listener is then removed and SCENE_ITEM_CLICKED is re-dispatched with the instance name.
	/// </summary>
	void onItemClicked(BaseEvent evt, Hashtable values) {
		MouseClickManager obj = (MouseClickManager) evt.currentTarget;
		string game_instance = (string) evt.arguments ["instance_name"];

		if(game_instance == "PL_CasePaper") {
			obj.setActive(false);
			Main.gui_manager.playSFX("SOUND_PP_CASEFILE_INVESTIGATE_BUTTON", false);
		}

		obj.removeEventListener(INTERFACE_EVENT.CLICK.ToString(), new EventListenerDelegate(onItemClicked));
		
		Hashtable msg = new Hashtable();
        msg ["instance_name"] = game_instance;
		
		BaseEvent new_evt = new BaseEvent(SCENE_EVENT.SCENE_ITEM_CLICKED.ToString(), msg);
		_event_dispatcher.dispatchEvent(new_evt);
	}

	void processEventResponsesXml(){

		//----------- GENERATE SCENE EVENT RESPONSE --------------
		if(room_data != null) {
			// Each parent node names a scene by its instance attribute, and its event/response
			// nodes become triggers for that scene. Parents whose scene config is not found are
			// skipped.
			XmlNodeList node_list = room_data.SelectNodes("scene"+"/"+"eventResponseList"+"/"+"parent");
			if(node_list != null) {
				foreach(XmlNode node in node_list) {
					string instance = node.Attributes["instance"].Value;
					SceneConfig scene = Main.scene_manager.getSceneConfig(instance);

					if(scene != null) {

						XmlNodeList event_list = node.SelectNodes("event");
						foreach(XmlNode event_node in event_list) {
							string type = event_node.Attributes ["type"].Value;
							XmlNodeList response_list = event_node.SelectNodes ("response");
							foreach (XmlNode response_node in response_list) {
								string res_type = response_node.Attributes ["type"].Value;
								string param = response_node.Attributes ["param"].Value;
								this.addEventTriggerTo(scene, type, res_type, param);
							}
						}
					}
				}
				// This runs once after every parent is read, so the triggers for all scenes are in
				// the cache when listeners are set up.
				setUpEventsResponses();
			}
		}
	}

	void setUpEventsResponses(){

		// Works on a copy so entries can be removed from _events_trigger_cache while looping;
		// removing from a dictionary during its own enumeration throws.
		Dictionary<SceneConfig, Dictionary<string, List<AbstractCommand>>> copy_events_trigger_cache = new Dictionary<SceneConfig, Dictionary<string, List<AbstractCommand>>>();
		foreach (KeyValuePair<SceneConfig, Dictionary<string, List<AbstractCommand>>> scene_entry in _events_trigger_cache)
		{
			Dictionary<string, List<AbstractCommand>> orig_dictionary = scene_entry.Value;
			Dictionary<string, List<AbstractCommand>> copy_dictionary = new Dictionary<string, List<AbstractCommand>>();
			foreach (KeyValuePair<string, List<AbstractCommand>> entry in orig_dictionary) 
			{
				List<AbstractCommand> commands = new List<AbstractCommand>(entry.Value);
				copy_dictionary[entry.Key] = commands;
			}
			copy_events_trigger_cache[scene_entry.Key] = copy_dictionary;
		}

		foreach (KeyValuePair<SceneConfig, Dictionary<string, List<AbstractCommand>>> scene_entry in copy_events_trigger_cache) 
		{
			SceneConfig scene = scene_entry.Key;
			Dictionary<string, List<AbstractCommand>> trigger_list = scene_entry.Value;
			foreach (KeyValuePair<string, List<AbstractCommand>> entry in trigger_list) 
			{
				string on_event = entry.Key;
				List<AbstractCommand> command_list = entry.Value;
				// Each command gets its own listener and message, so one event with three commands
				// registers three listeners, each enqueuing its own command.
				for(int index=0; index<command_list.Count; index++) {					
					AbstractCommand command = command_list[index];
					string command_key = command.name;
					Hashtable msg = new Hashtable();
					msg ["command_key"] = command_key;
					msg ["command"] = command;
					// Only triggers for the current scene become listeners. Triggers for other
					// scenes are still removed from the cache below, without being registered.
					if(Main.scene_manager.current_scene.scene_config.instance_name == scene.instance_name) {
						Main.scene_manager.current_scene.addEventListener(on_event, new EventListenerDelegate(onEventTriggered), msg);
					}
				}
			}
			if(_events_trigger_cache.Remove(scene)) {
			}
		}
	}

	/// <summary>
	/// Enqueues the command stored in the listener's message; the command manager runs it, not this
	/// handler.
	/// </summary>
	void onEventTriggered(BaseEvent evt, Hashtable values) {
		if(values != null) {
			AbstractCommand cmd = (AbstractCommand) values ["command"];
			Main.command_manager.Enqueue(cmd);
		}
	}

	void onReadyToRender() {
		checkingSceneProgress(55f);
		Hashtable values = new Hashtable();
		BaseEvent evt = new BaseEvent(SCENE_EVENT.SCENE_READY_TO_RENDER.ToString(), values);
		_event_dispatcher.dispatchEvent(evt);

	}

	public void parseCurrentRoomData() {
		// The state string must be a ROOM_STATE name, otherwise Enum.Parse throws. The room data
		// is saved before the current game node is parsed.
		ROOM_STATE state = (ROOM_STATE) Enum.Parse(typeof(ROOM_STATE), _scene_config.state);
		XmlNode itemListNode = room_data.SelectSingleNode("scene");

		saveToUserData();

		parseGameData();
		switch(state) {
		case ROOM_STATE.FIND_HO_ITEMS:
		break;
			
		case ROOM_STATE.FIND_CLUE_ITEMS:
		break;

		case ROOM_STATE.SHOW_TRANSITION:
		break;

		case ROOM_STATE.IDLE:
		break;
		}

	}


	void parseGameData() {
		// Selects the game node whose instance attribute equals scene_config.current_game. If none
		// matches, _current_game_node_to_parse keeps its previous value.
		string s = "scene"+"/game [@instance='"+scene_config.current_game+"']";
		// set the current game
		XmlNode current_game_node = room_data.SelectSingleNode (s);
		if (current_game_node != null) {
			parseGameNode (current_game_node);
		} else {
			return;
		}
	}

	void parseForensicNode() {
		if(room_data != null) {
			XmlNode forensicNode = room_data.SelectSingleNode("scene"+"/"+"forensic_items");
			if(forensicNode != null) {
				parseGameNode(forensicNode);
			} else {
				return;
			}
		}
	}

	void parseGameNode(XmlNode node) {
		_current_game_node_to_parse = node;
		Attachable[] attachables = this.gameObject.GetComponents<Attachable>();
	}

	/// <summary>
	/// Re-parses the current game node and hands it to the hidden-object logic as the clue items.
	/// This only happens when the room state is FIND_CLUE_ITEMS and the component is present.
	/// </summary>
	public void setCurrentHiddenObjectActive() {
		_hidden_object_game_logic = this.gameObject.GetComponent<HiddenObjectGameLogic>();
		if(_hidden_object_game_logic != null) {
			if(_current_room_state == ROOM_STATE.FIND_CLUE_ITEMS) {
				parseGameData();
				_hidden_object_game_logic.setClueitems(_current_game_node_to_parse);
			}
		}
		
	}

	/// <summary>
	/// Each of these wrappers refreshes _hidden_object_game_logic from this object first, so
	/// enableExitDoor later sees the last component found.
	/// </summary>
	public void closeEntrySetExit() {
		_hidden_object_game_logic = this.gameObject.GetComponent<HiddenObjectGameLogic>();
		if(_hidden_object_game_logic != null) {
			_hidden_object_game_logic.closeEntrySetExit();
		}
	}

	public void clearTaskEvents() {
		_hidden_object_game_logic = this.gameObject.GetComponent<HiddenObjectGameLogic>();
		if(_hidden_object_game_logic != null) {
			_hidden_object_game_logic.clearTaskEvents();
		}
	}

	public void onGameWinState(Hashtable values) {
		BaseEvent evt = new BaseEvent(GAME_EVENT.GAME_WIN.ToString(), values);
		_event_dispatcher.dispatchEvent(evt);
	}

	public void onAnalyzerAnimState(Hashtable values) {
		BaseEvent evt = new BaseEvent(CUSTOM_EVENT.ANIM_COMPLETE.ToString(), values);
		_event_dispatcher.dispatchEvent(evt);
	}

	public void onCinematicComplete() {
		Hashtable values = new Hashtable();
		BaseEvent evt = new BaseEvent(SCENE_EVENT.SCENE_CINEMATIC_COMPLETE.ToString(), values);
		_event_dispatcher.dispatchEvent(evt);
		debug_text += "SCENE_CINEMATIC_COMPLETE broadcasted";
	}

	/// <summary>
	/// Reads x, y, z, rotation and scale from scene/camera_spawning_point. Scale is applied
	/// uniformly to the prefab root, and rotation is used as a Y-axis angle for the player spawn.
	/// SCENE_RENDERED is only dispatched when room data exists, but progress is set to 65 either
	/// way.
	/// </summary>
	void onSceneRendered() {
		_is_rendered = true;
		if (room_data != null) {
			Main.game_data.is_cut_scene_on = false;
			Main.gui_manager.onInvokeLoadingBar(false);
			string xpath = "scene/camera_spawning_point";
			XmlNode node = room_data.SelectSingleNode (xpath);
			float x = float.Parse (node.Attributes ["x"].Value);
			float y = float.Parse (node.Attributes ["y"].Value);
			float z = float.Parse (node.Attributes ["z"].Value);
			float rotation = float.Parse (node.Attributes ["rotation"].Value);
			float scale = float.Parse (node.Attributes ["scale"].Value);
			new_game_object.transform.localScale = new Vector3(scale, scale, scale);
			Vector3 cam_pos = new Vector3 (x, y, z);
			Main.main_canvas.setPlayerSpawnRotation(new Vector3(0,rotation,0));
			Main.main_canvas.setPlayerSpawnPosition (cam_pos);
			
			locationVisitied();

			Hashtable values = new Hashtable();
			BaseEvent evt = new BaseEvent(SCENE_EVENT.SCENE_RENDERED.ToString(), values);
			_event_dispatcher.dispatchEvent(evt);
		}
		checkingSceneProgress(65f);
	}

	void locationVisitied(){
		Dictionary<string, MapConfig> mapCache = GameMain.game_resource_cache.map_cache;
		// The map cache must hold an entry keyed by the scene id as a string, otherwise the
		// indexer throws.
		string loc_name = mapCache[_scene_config.id.ToString()].instance_name;

		GameMain.player_data.saveLastVisitedLocation(scene_config.instance_name);
	}

	/// <summary>
	/// The loaded flag is cleared and the scene is torn down before SCENE_DELETED goes out, so
	/// listeners see an empty scene.
	/// </summary>
	public void deleteScene() {
		Main.game_data.is_scene_loaded = false;

		clearCurrentScene();
		// broadcast that the scene has been deleted
		Hashtable values = new Hashtable();
		BaseEvent evt = new BaseEvent(SCENE_EVENT.SCENE_DELETED.ToString(), values);
		_event_dispatcher.dispatchEvent(evt);
	}

	public void startGame() {
		// broadcast SCENE_ROOM_ENTERED event
		Hashtable values = new Hashtable();
		BaseEvent evt = new BaseEvent(SCENE_EVENT.SCENE_ROOM_ENTERED.ToString(), values);
		_event_dispatcher.dispatchEvent(evt);
	}

	void loadCurrentGameData() {
		// The room data is only replaced when the user file exists. Otherwise room_data keeps its
		// earlier value and SCENE_READY_TO_RENDER is not dispatched.
		if(FileIO.fileExistsInUserStreamingAssets(scene_config.instance_name, "Users", ".xml")) {
			if(room_data != null) {
				// The old document is emptied before the reference is replaced with a fresh one.
				room_data.RemoveAll();
			}
			room_data = new XmlDocument();
			string text = FileIO.loadXmlDataFromUserProfile(scene_config.instance_name, string.Empty, ".xml");
			room_data.LoadXml(text);
			if(scene_config.current_game != null && scene_config.current_game != string.Empty) {
			}
			onReadyToRender();
		}else {
		}
	}

	/// <summary>
	/// Each scene/items/game_obj needs id, instance, label and category. lock defaults to "false",
	/// and open_sound, close_sound and switch default to empty. A duplicate id makes Dictionary.Add
	/// throw.
	/// </summary>
	void generateSceneItemCache() {
		XmlNode node = room_data.SelectSingleNode("scene"+"/"+"items");
		if(node != null && node.HasChildNodes) {
			XmlNodeList list = node.SelectNodes("game_obj");
			foreach(XmlNode n in list) {
				string id = n.Attributes["id"].Value;
				string instance = n.Attributes["instance"].Value;
				string label = n.Attributes["label"].Value;
				string category = n.Attributes["category"].Value;
				string open_sound = string.Empty;
				string close_sound = string.Empty;
				string switch_id = string.Empty;
				string item_lock = "false";
				
				if(n.Attributes["lock"] != null) {
					item_lock = n.Attributes["lock"].Value;
				}

				if(n.Attributes["open_sound"] != null) {
					open_sound = n.Attributes["open_sound"].Value;
				}
				if(n.Attributes["close_sound"] != null) {
					close_sound = n.Attributes["close_sound"].Value;
				}
				if(n.Attributes["switch"] != null) {
					switch_id = n.Attributes["switch"].Value;
				}

				SceneItemsConfig c = new SceneItemsConfig(id, instance, label, category, open_sound, close_sound, switch_id ,item_lock);
				_scene_items_cache.Add(id, c);
			}
		} else {
		}
	}

	private void setForensicItemsNode() {

		List<SceneItemsConfig> forensic_items_cache = new List<SceneItemsConfig>();
		foreach (KeyValuePair<string, SceneItemsConfig> s in _scene_items_cache){
			// Categories must be ItemsCategory names, otherwise Enum.Parse throws.
			ItemsCategory category =  (ItemsCategory) Enum.Parse(typeof(ItemsCategory), s.Value.category);
			if(category == ItemsCategory.FORENSIC_ITEM) {
				forensic_items_cache.Add(s.Value);
			}
		}

		//----------- GENERATE FORENSIC ITEMS --------------
		XmlNode node = room_data.SelectSingleNode("scene"+"/"+"forensic_items");
		if(node != null && node.HasChildNodes) {
			XmlNodeList list = node.SelectNodes("game_obj");
			// Up to five forensic items are picked, capped by the pool size: with 8 cached, 5 are
			// picked; with 3 cached, 3 are. Removing each pick from the pool keeps an item from
			// being chosen twice.
			int max_items = 5;
			if(max_items > forensic_items_cache.Count) {
				max_items = forensic_items_cache.Count;
			}
			for (int i = 0; i < max_items; i++) {
				int random_index = RandomNumber(0, forensic_items_cache.Count);
				// list[i] is null when there are fewer game_obj nodes than picks.
				// saveToSceneForensicXml then does nothing, but the chosen item is still removed
				// from the pool.
				this.saveToSceneForensicXml(forensic_items_cache, random_index, list[i]);
				forensic_items_cache.RemoveAt(random_index);
			}
		}

		parseCurrentRoomData();

		checkingSceneProgress(60f);
	}

	/// <summary>
	/// Turns a template game_obj node into the chosen forensic item. It sets id, instance and
	/// label, resets found to 0, and points the item_id of every ADD_ITEM action at the item. It
	/// then saves the file and places the object.
	/// </summary>
	void saveToSceneForensicXml(List<SceneItemsConfig> list, int index, XmlNode game_node) {
		if(game_node != null) {
			game_node.Attributes["id"].Value = list[index].id;
			game_node.Attributes["instance"].Value = list[index].instance_name;
            game_node.Attributes["label"].Value = list[index].label;
			game_node.Attributes["found"].Value = "0";

			XmlNode action_node = game_node.SelectSingleNode("actions");
			XmlNodeList action_list = action_node.SelectNodes("action");
			foreach (XmlNode node in action_list) {
				// "command".ToLower() is just "command", so the attribute read is "command".
				string cmd = node.Attributes["command".ToLower()].Value;
				if(cmd == SCENE_ACTION_COMMAND.ADD_ITEM.ToString()) {
					node.Attributes["item_id"].Value = list[index].id;
				}
			}
			saveToUserData();
			this.generateForensicOnScene(game_node, list [index].instance_name);
		}
	}

	/// <summary>
	/// Takes the pooled object for this instance and parents it to the named object, or to the
	/// prefab root when parent is "scene". If the named parent is not found, the object's parent is
	/// left unchanged.
	/// </summary>
	void generateForensicOnScene(XmlNode game_node, string instance_name){
		float height = float.Parse(game_node.Attributes["height"].Value);
		float x = float.Parse(game_node.Attributes["x"].Value);
		float y = float.Parse(game_node.Attributes["y"].Value);
		float z = float.Parse(game_node.Attributes["z"].Value);
		string parent = game_node.Attributes["parent"].Value;

		ForensicPoolConfig forensic_config = Main.main_canvas.forensic_list_pool[instance_name];
		GameObject go = forensic_config.forensic_go;
		Main.main_canvas.resetForensicPoolValues(go, true);
		if (parent != "scene") {
			GameObject parentGo = GameObject.Find(parent);
			if(parentGo != null){
				go.transform.parent = parentGo.gameObject.transform;
			} else {
			}
		} else {
			go.transform.parent = new_game_object.gameObject.transform;
		}
		// The vertical position is lowered by half the node's height and raised by the renderer's
		// bounds height. With y=2, height=1 and a bounds height of 0.3, it lands at 1.8.
		go.transform.position = new Vector3(x, y-height/2+go.GetComponent<Renderer>().bounds.size.y, z);
	}

	void setCurrentGameNode() {
		// set the current game
		string s = "scene"+"/game [@instance='"+"game_1_0"+"']";
		XmlNode current_game_node = room_data.SelectSingleNode (s);
		if (current_game_node != null) {
			XmlNode node = current_game_node.SelectSingleNode("item_list");
			XmlNode itemsNode = node.SelectSingleNode("items");
			if(itemsNode.HasChildNodes) {
				// Existing picks are removed first, so each load writes a fresh random selection
				// instead of appending to the old one.
				itemsNode.RemoveAll();
			}

			list = new List<SceneItemsConfig>();
			foreach (KeyValuePair<string, SceneItemsConfig> entry in _scene_items_cache){
				ItemsCategory category =  (ItemsCategory) Enum.Parse(typeof(ItemsCategory), entry.Value.category);
				if(category == ItemsCategory.NORMAL_ITEM) {
					list.Add(entry.Value);
				}
			}

			int max_items = 0;
			if(MAX_HO_ITEMS_PER_GAME > list.Count) {
				max_items = list.Count;
			} else {
				max_items = MAX_HO_ITEMS_PER_GAME;
			}


			for(int i=0; i<max_items; i++) {
				// The range is 0 to list.Count exclusive, so the index is always valid for the
				// current pool; removing the pick afterwards prevents repeats.
				int random_index = RandomNumber(0, list.Count);
				this.saveToSceneHoXml(random_index, itemsNode);
				list.RemoveAt(random_index);
			}
		}
	}

	/// <summary>
	/// Appends a new game_obj for list[index] to the items node, with found set to 0, and saves the
	/// whole document. The caller removes that entry from the list afterwards.
	/// </summary>
	void saveToSceneHoXml(int index, XmlNode item_node) {
		SceneItemsConfig config = list [index];
		var game_element = room_data.CreateElement ("game_obj");
		game_element.SetAttribute("id", config.id);
		game_element.SetAttribute("instance", config.instance_name);
		game_element.SetAttribute("label", config.label);
		game_element.SetAttribute("found", "0");
		item_node.AppendChild (game_element);
		saveToUserData ();
	}

	#endregion
	
	/// <summary>
	/// Uses the engine's one shared generator, so picks made within one tick do not all start
	/// from the same seed; `max` is exclusive, and `min` must not exceed `max`.
	/// </summary>
	int RandomNumber(int min, int max) {
		return UnityEngine.Random.Range(min, max);
	}
	
	/// <summary>
	/// Components are destroyed and the prefab is removed before unused assets are unloaded, so the
	/// prefab's assets are no longer referenced when the unload runs.
	/// </summary>
	void clearCurrentScene() {
		Attachable[] attachables = this.gameObject.GetComponents<Attachable>();
		
		foreach (Attachable attachable in attachables) {
			Debug.Log ("Removing Scene object");
			Destroy (attachable);
		}
		clearTaskEvents();
		Main.main_canvas.deSpawnForensicPool();
		DestroyImmediate(new_game_object);
		new_game_object = null;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	/// <summary>
	/// Disables the player and its controller, sets both cut-scene flags, and activates the object
	/// in _cut_scene. loadPrefab must have set that field; the argument does not choose the object.
	/// </summary>
	public void playCutScene(string instance_name) {
		CustomDebug.Log("Play_CUT_SCENE", true);
		Main.main_canvas.enablePlayer(false);
		Main.main_canvas.enablePlayerController(false,false,false,false);
		Main.game_data.is_cut_scene_on = true;
		_is_cut_scene_playing = true;
		_cut_scene.SetActive(true);
	}

	/// <summary>
	/// Copies the config's state and current_game onto the root scene element, which must already
	/// carry both attributes, then writes the whole document to the user profile under the scene's
	/// instance name.
	/// </summary>
	public void saveToUserData() {
		XmlNode node = room_data.SelectSingleNode ( "scene" );
		node.Attributes ["state"].Value = _scene_config.state;
		node.Attributes ["current_game"].Value = _scene_config.current_game;
		FileIO.saveFileToUserProfile(room_data.OuterXml, scene_config.instance_name, string.Empty, ".xml");
	}

	public void enableExitDoor() {
		// Nothing happens when no hidden-object logic has been looked up yet, or when the last
		// lookup found none.
		if(_hidden_object_game_logic != null) {
			Dictionary<string, ExitItem> exit_items = _hidden_object_game_logic.exit_item_list;
			foreach (KeyValuePair<string, ExitItem> entry in exit_items){
				ExitItem item = entry.Value;
				item.setActiveState(true);
			}
		}
	}

	public GameObject getItemGameObject(string instance_name) {
		GameObject go = GameObject.Find(instance_name);
		return go;
	}

	#region events
	public void addEventListener(string type, EventListenerDelegate listener, Hashtable values = null) {
		_event_dispatcher.addEventListener(type, listener, values);
	}
	
	public void dispatchEvent(BaseEvent evt) {
		_event_dispatcher.dispatchEvent(evt);
	}
	
	public void clearListeners() {
		_event_dispatcher.clearListeners();
	}
	
	public void removeEventListener(string type, EventListenerDelegate listener) {
		_event_dispatcher.removeEventListener(type, listener);
	}
	#endregion
	/// <summary>
	/// Forwarded to the GUI manager. This file reports 50 when setScene starts, 55 when the data is
	/// ready, 60 after the forensic picks, and 65 once the scene is rendered.
	/// </summary>
	public void checkingSceneProgress(float percentage){
		Main.gui_manager.onInvokeSetPercentageMoved(percentage);
	}
}

/// <summary>
/// Pairs a scene action command with its named attributes. The constructor keeps the dictionary
/// reference it is given, so later changes to that dictionary are visible through attributes.
/// </summary>
public class SceneActionCommandData {
	SCENE_ACTION_COMMAND _command;
	Dictionary<string, SceneCommandAttributes> _attributes;

	public SceneActionCommandData (SCENE_ACTION_COMMAND command, Dictionary<string, SceneCommandAttributes> attributes){
		_command = command;
		_attributes = attributes;
	}

	public SCENE_ACTION_COMMAND command {
		get {
			return _command;
		}
	}

	public Dictionary<string, SceneCommandAttributes> attributes {
		get {
			return _attributes;
		}
	}
}
