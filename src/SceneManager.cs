/*
 * Caches SceneConfig objects by id, builds the live Scene component for a chosen config, and
 * relays that scene's events through its own EventDispatcher. Awake creates both the cache and the
 * dispatcher, so it must run before any other member is used. renderScene deletes the current
 * scene and calls generateScene, which attaches a fresh Scene, subscribes handlers and calls
 * setScene. _current_scene is assigned only when the scene reports it is ready to render, so
 * current_scene is null until then. Most handlers unsubscribe themselves on first use; the
 * game-win and animation-complete ones stay subscribed.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

using System.Collections;

using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.Core;

using Assets.Scripts.Cyvalio.Engine.Core.System.Command;

public class SceneManager : MonoBehaviour, IEventDisptacher
{
    #region CONSTANTS
    public const string ANALYZER_ANIM_STATE = "anim_state";
    public const string SCENE_ACTION_CONTAINER_TAG = "actions";
    public const string SCENE_ACTION_TAG = "action";
    public const string SCENE_ACTION_COMMAND_ATTR_TAG = "command";
    public const string ITEM_KEY = "item_id";
    public const string DIALOG_KEY = "dialog_id";    
    #endregion

    #region PROPERY_MEMBERS
    /// <summary>
    /// Next automatic scene id; see createScene.
    /// </summary>
    private uint _count;

    private EventDispatcher _event_dispatcher;

    private Dictionary<int, SceneConfig> _scene_config_cache;
    private Scene _current_scene;

    #endregion

    #region CONSTRUCTOR    
    public SceneManager()
    {
    }
    #endregion

    #region UNITY_FUNCTIONS
    private void Awake()
    {
        _event_dispatcher = new EventDispatcher(this);
        _scene_config_cache = new Dictionary<int, SceneConfig>();
    }
    #endregion    

    #region PROPERTIES    
    public Scene current_scene
    {
        get
        {
            return _current_scene;
        }
    }

    /// <summary>
    /// Hands out what FileIO.CloneDictionary returns for the cache, not the field itself.
    /// </summary>
    public Dictionary<int, SceneConfig> scene_cache
    {
        get
        {
            return FileIO.CloneDictionary<int, SceneConfig>(_scene_config_cache);
        }
    }
    #endregion

    #region PUBLIC_FUNCTIONS
    //---------------------------------GETTERS SETTERS--------------------------------
    public SceneConfig getSceneConfig(int id)
    {
        // Returns null for an unknown id, where the dictionary indexer would throw.
        SceneConfig configData = null;
        if (_scene_config_cache.ContainsKey(id))
        {
            configData = _scene_config_cache[id];
            return configData;
        }
        return configData;
    }

    public SceneConfig getSceneConfig(string scene_name)
    {
        SceneConfig configData = null;
        // Returns the first config whose instance_name matches, or null; with duplicate names the
        // winner depends on Dictionary enumeration order, which is unspecified.
        foreach (KeyValuePair<int, SceneConfig> kvp in _scene_config_cache)
        {
            SceneConfig config = kvp.Value;
            if (config.instance_name == scene_name)
            {
                configData = config;
                return configData;
            }
        }
        return configData;
    }

    //--------------------------CREATE/REMOVE/RENDER SCENES-------------------------
    /// <summary>
    /// Create scene from given configuration data
    /// </summary>
    /// <param name="dialogs_on_exit">Element whose dialog child nodes give the dialogs shown on exit</param>
    public SceneConfig createScene(string instance_name, string label, string prefab_name, string room_state, string current_game, string bg_music, int id = -1, XmlElement dialogs_on_exit = null)
    {
        // Id rules: -1 takes _count, a larger explicit id raises _count to it, and _count is
        // bumped after each add, keeping it above every cached id so automatic ids never collide.
        // Example from 0: ids -1, 5, 3 are stored as 0, 5, 3 and leave _count at 7.
        if (id == -1)
        {
            id = (int)_count;
        }
        if (id > _count)
        {
            _count = (uint)id;
        }

        SceneConfig configData = new SceneConfig((uint)id, label, instance_name, prefab_name, room_state, current_game, bg_music);
        if (dialogs_on_exit != null)
        {
            int count = 0;
            // Only direct dialog children are read. Each needs state and dialog_id attributes,
            // since a missing one yields null and .Value throws, and dialog_id must parse as a
            // uint. Such a throw leaves nothing cached.
            XmlNodeList dialogsEntries = dialogs_on_exit.SelectNodes("dialog");
            for (; count < dialogsEntries.Count; count++)
            {
                XmlNode dialogEntry = dialogsEntries.Item(count);
                string state = dialogEntry.Attributes["state"].Value;
                string dialogId = dialogEntry.Attributes[DIALOG_KEY].Value;                
                configData.addDialogsOnExit(state, uint.Parse(dialogId));
            }
        }

        // Add throws ArgumentException for an id already cached, before _count is bumped.
        _scene_config_cache.Add(id, configData);
        _count++;

        return configData;
    }

    public bool deleteScene(string scene_instance_name)
    {        
        // Once deleteScene runs, the SCENE_DELETED handler chooses the next screen if the scene
        // dispatches that event.
        if (_current_scene != null)
        {
            _current_scene.deleteScene();
            _current_scene = null;
            return true;
        }
        return false;
    }

    public bool renderScene(string scene_instance_name)
    {        
        // Returns false, leaving the current scene untouched, when no cached config has this
        // instance_name.
        foreach (KeyValuePair<int, SceneConfig> kvp in _scene_config_cache)
        {
            SceneConfig config = kvp.Value;
            if (config.instance_name == scene_instance_name)
            {
                renderScene(config);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Deletes the current scene and renders the given one.
    /// </summary>
    public bool renderScene(SceneConfig scene)
    {
        // Because the current scene is cleared first, the check below always passes: every call
        // rebuilds the scene, even the one shown, and returns true.
        if (_current_scene != null)
        {
            _current_scene.deleteScene();
            _current_scene = null;
        }
        if (_current_scene == null || _current_scene.instance_name != scene.instance_name)
        {
            generateScene(scene);
            return true;
        }
        return false;
    }

    public void setSceneStatusInXml(SceneConfig config)
    {
        // The profile file named by instance_name plus ".xml" gets its root scene element's state
        // and current_game attributes overwritten and is saved back. Both attributes must exist,
        // or the null indexer result throws and nothing is saved.
        string xml_data = FileIO.loadXmlDataFromUserProfile(config.instance_name, string.Empty, ".xml");
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.LoadXml(xml_data);

        XmlNode nd = xmldoc.SelectSingleNode("scene");
        nd.Attributes["state"].Value = config.state;
        nd.Attributes["current_game"].Value = config.current_game;

        FileIO.saveFileToUserProfile(xmldoc.OuterXml, config.instance_name, string.Empty, ".xml");
    }

    //--------------------------------------------------------------------------------
    public void setItemLockState(SceneConfig config, string instance_name, bool enable)
    {
        // Every game_obj under scene/items whose instance equals instance_name has its existing
        // lock attribute set to "true" or "false", the lowercased bool text. Items without lock
        // are skipped, and the file is saved even when nothing matched.
        string xml_data = FileIO.loadXmlDataFromUserProfile(config.instance_name, string.Empty, ".xml");
        XmlDocument xmldoc = new XmlDocument();
        xmldoc.LoadXml(xml_data);
        XmlNode items = xmldoc.SelectSingleNode("scene/items");
        if (items != null && items.HasChildNodes)
        {
            XmlNodeList itemList = items.SelectNodes("game_obj");
            foreach (XmlNode item in itemList)
            {
                if (item.Attributes["instance"] != null)
                {
                    string iName = item.Attributes["instance"].Value;
                    if(iName == instance_name)
                    {
                        if (item.Attributes["lock"] != null)
                        {
                            item.Attributes["lock"].Value = enable.ToString().ToLower();
                        }
                    }
                }
            }
        }
        FileIO.saveFileToUserProfile(xmldoc.OuterXml, config.instance_name, string.Empty, ".xml");
    }
    #endregion

    #region PRIVATE_FUNCTIONS
    private Scene generateScene(SceneConfig config)
    {        
        Main.gui_manager.onInvokeSetPercentageMoved(50);
        // The game content object is created on demand because the Scene is attached to it.
        if (MainCanvas.game_content == null)
        {
            MainCanvas.canvas.createSceneObject();
        }

        Scene scene;
        // The old Scene is destroyed before the new one is added; Unity defers Destroy to the end
        // of the frame, so both components exist on the object until then.
        if (MainCanvas.game_content.gameObject.GetComponent<Scene>() != null)
        {
            scene = MainCanvas.game_content.gameObject.GetComponent<Scene>();
            Destroy(MainCanvas.game_content.gameObject.GetComponent<Scene>());
        }
        scene = MainCanvas.game_content.gameObject.AddComponent<Scene>();

        // Handlers are subscribed before setScene so events the scene dispatches from inside
        // setScene are already heard.
        scene.addEventListener(SCENE_EVENT.SCENE_COMPLETE.ToString(), onSceneComplete);
        scene.addEventListener(SCENE_EVENT.SCENE_READY_TO_RENDER.ToString(), onSceneReady);
        scene.addEventListener(SCENE_EVENT.SCENE_RENDERED.ToString(), onSceneRendered);
        scene.addEventListener(SCENE_EVENT.SCENE_DELETED.ToString(), onSceneDeleted);
        scene.addEventListener(GAME_EVENT.GAME_WIN.ToString(), onGameWinState);
        scene.addEventListener(SCENE_EVENT.SCENE_ITEM_CLICKED.ToString(), onSceneItemClicked);
        scene.addEventListener(CUSTOM_EVENT.ANIM_COMPLETE.ToString(), onAnalyzerAnimComplete);

        scene.setScene(config);

        return scene;
    }    
    #endregion

    #region EVENTS
    private void onAnalyzerAnimComplete(BaseEvent evt, Hashtable values)
    {
        Hashtable ht = new Hashtable();
        // The anim_state value is unboxed to int, so a missing one throws NullReferenceException.
        // It is then cast back to the enum and re-sent under the same ANIM_COMPLETE name from this
        // manager.
        ANALYZER_ANIM_STATE anim_state = (ANALYZER_ANIM_STATE)(int)evt.arguments[ANALYZER_ANIM_STATE];
        ht[ANALYZER_ANIM_STATE] = anim_state;

        BaseEvent customEvt = new BaseEvent(CUSTOM_EVENT.ANIM_COMPLETE.ToString(), ht);
        _event_dispatcher.dispatchEvent(customEvt);
    }

    /// <summary>
    /// Public entry points for other code: each packs its argument, if any, into a table and
    /// dispatches a scene event to this manager's listeners.
    /// </summary>
    public void onCinematicComplete()
    {
        Hashtable ht = new Hashtable();
        BaseEvent customEvt = new BaseEvent(SCENE_EVENT.SCENE_CINEMATIC_COMPLETE.ToString(), ht);
        _event_dispatcher.dispatchEvent(customEvt);
    }

    public void onCinematicPaused(string scene_name)
    {
        Hashtable ht = new Hashtable();
        ht["scene"] = scene_name;
        BaseEvent customEvt = new BaseEvent(SCENE_EVENT.SCENE_CINEMATIC_PAUSED.ToString(), ht);
        _event_dispatcher.dispatchEvent(customEvt);
    }

    public void onInteractiveObjectClicked(string instance_name)
    {
        Hashtable ht = new Hashtable();
        ht["instance"] = instance_name;
        BaseEvent customEvt = new BaseEvent(SCENE_EVENT.ON_CLICK.ToString(), ht);
        _event_dispatcher.dispatchEvent(customEvt);
    }

    private void onSceneItemClicked(BaseEvent evt, Hashtable values)
    {
        Scene scene = (Scene)evt.currentTarget;
        // Unsubscribing here means only the first item click from each generated scene is
        // forwarded.
        scene.removeEventListener(SCENE_EVENT.SCENE_ITEM_CLICKED.ToString(), onSceneItemClicked);

        Hashtable ht = new Hashtable();
        ht["instance_name"] = evt.arguments["instance_name"];
        BaseEvent customEvt = new BaseEvent(SCENE_EVENT.SCENE_ITEM_CLICKED.ToString(), ht);
        _event_dispatcher.dispatchEvent(customEvt);
    }

    private void onGameWinState(BaseEvent evt, Hashtable values)
    {
        Hashtable ht = new Hashtable();
        // A non-string game_id throws InvalidCastException; the win is re-sent under the
        // GAME_COMPLETE room-state name.
        ht["game_id"] = (string)evt.arguments["game_id"];
        BaseEvent customEvt = new BaseEvent(ROOM_STATE.GAME_COMPLETE.ToString(), ht);
        _event_dispatcher.dispatchEvent(customEvt);
    }

    public void onExitDoorState()
    {
        Hashtable ht = new Hashtable();
        // Reads the state through the global Main.scene_manager, not this instance, and throws
        // when it has no current scene.
        ht["room_state"] = Main.scene_manager.current_scene.scene_config.state;
        BaseEvent customEvt = new BaseEvent(ROOM_STATE.EXIT_DOOR_CLICKED.ToString(), ht);
        _event_dispatcher.dispatchEvent(customEvt);
    }
    #endregion

    #region LISTENERS
    private void onSceneDeleted(BaseEvent evt, Hashtable values)
    {
        Scene scene = (Scene)evt.currentTarget;
        scene.removeEventListener(SCENE_EVENT.SCENE_DELETED.ToString(), onSceneDeleted);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // Any suspect_guilty_id other than "NONE" fades to the main menu; "NONE" fades to the map.
        if(GameMain.player_data.suspect_guilty_id != "NONE")
        {
            Main.gui_manager.onInvokeFadeToClear(CommandFactory.generateCommand(COMMAND.LOAD_MAIN_MENU,null,null));
        }
        else
        {
            Main.gui_manager.onInvokeFadeToClear(CommandFactory.generateCommand(COMMAND.LOAD_MAP, null, null));
        }
    }

    private void onSceneComplete(BaseEvent evt, Hashtable values)
    {
        Scene scene = (Scene)evt.currentTarget;
        scene.removeEventListener(SCENE_EVENT.SCENE_COMPLETE.ToString(), onSceneComplete);      
        // The scene's completion is re-sent as this manager's own SCENE_COMPLETE with an empty
        // table.
        onSceneCompletelyInitialised(); 
    }

    private void onSceneReady(BaseEvent evt, Hashtable values)
    {
        Scene scene = (Scene)evt.currentTarget;
        scene.removeEventListener(SCENE_EVENT.SCENE_READY_TO_RENDER.ToString(), onSceneReady);        
        // The scene becomes current only here, just before it is asked to render.
        _current_scene = scene;        
        _current_scene.render();        
    }

    private void onSceneCompletelyInitialised()
    {
        Hashtable ht = new Hashtable();        
        BaseEvent customEvt = new BaseEvent(SCENE_EVENT.SCENE_COMPLETE.ToString(), ht);
        _event_dispatcher.dispatchEvent(customEvt);
    }

    private void onSceneRendered(BaseEvent evt, Hashtable values)
    {
        Scene scene = (Scene)evt.currentTarget;
        scene.removeEventListener(SCENE_EVENT.SCENE_RENDERED.ToString(), onSceneRendered);        
        // The state is set first because the saved LocationConfig takes its state text from
        // current_room_state. The location is stored by instance name and its id is appended to
        // the visit order.
        scene.current_room_state = ROOM_STATE.ENTERED_ROOM;

        LocationConfig location_config = new LocationConfig(scene.scene_config.id.ToString(), scene.current_room_state.ToString(),scene.scene_config.instance_name);
        
        GameMain.player_data.saveLocationState(scene.scene_config.instance_name, location_config);
        GameMain.player_data.addLocationInorder(scene.scene_config.id);

        // A Scene whose id is 1 leaves the player and its controller as they were.
        if (scene.id != 1)
        {
            Main.main_canvas.enablePlayer(true);
            Main.main_canvas.enablePlayerController(true, false, false, true);
        }
        
        // ENTERED_ROOM is dispatched before startGame is called.
        Hashtable ht = new Hashtable();
        BaseEvent customEvt = new BaseEvent(ROOM_STATE.ENTERED_ROOM.ToString(), ht);
        _event_dispatcher.dispatchEvent(customEvt);

        scene.startGame();  
    }
    #endregion

    #region INTERFACE_FUNCTION_IMPLEMENTATIONS

    /// <summary>
    /// These forward to the dispatcher created in Awake, so calling them earlier throws
    /// NullReferenceException.
    /// </summary>
    public void addEventListener(string type, EventListenerDelegate listener, Hashtable values = null)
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
    #endregion

}
