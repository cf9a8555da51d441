/*
 * Runs one room's item-finding game: Start adds click components to scene objects by category,
 * links light switches, then loadGameNode reads the room state from the scene config and fills
 * caches with every XML item whose found flag is "0". Clicks and clue animation events take items
 * out of those caches, write found="1" back into the room XML and save it, and lower a shared
 * counter. checkGameStatus calls gameWin once when that counter reaches zero in a find state. Exit
 * and entry clicks swap dialogue-complete listeners, so that an exit dialogue ends in a fade and
 * scene deletion. Listeners added to items are recorded so clearTaskEvents can detach them before
 * leaving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Assets.Scripts.Cyvalio.Engine.Core.System.Command;
using Assets.Scripts.Com.Cyvalio.Engine.Gui;
using Assets.Scripts.Com.Cyvalio.Game.Core;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.QuestCore;
using UnityEngine;
using GameMain = Assets.Scripts.Com.Cyvalio.Game.Data.GameMain;
using InventoryObject = Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject;

/// <summary>
/// Serves as the room's game mode and as an event dispatcher; the dispatcher part passes each call
/// to its own EventDispatcher.
/// </summary>
public class HiddenObjectGameLogic : Attachable, IEventDisptacher, IGameMode
{
    /// <summary>
    /// Values of the "found" attribute in the room XML. Only items with "0" enter the caches, and
    /// saveItemStateinXml turns "0" into "1" when an item is found.
    /// </summary>
    private const string FOUND_STATE = "1";
    private const string NOT_FOUND_STATE = "0";
    /// <summary>
    /// Normal hidden objects still to find, keyed by instance name without "(Clone)". loadGameNode
    /// replaces this cache, and an entry is removed when its item is found.
    /// </summary>
    private Dictionary<string, HiddenObjectItemsConfig> _hidden_object_cache;
    /// <summary>
    /// Clue items still to collect. It is filled only when the room state is FIND_CLUE_ITEMS, and
    /// an entry is removed when its clue animation reaches CLUE_END.
    /// </summary>
    private Dictionary<string, HiddenObjectItemsConfig> _clue_inventory_object_cache;
    /// <summary>
    /// Forensic items still to find, parsed from scene/forensic_items in every room state.
    /// </summary>
    private Dictionary<string, HiddenObjectItemsConfig> _forensic_object_cache;
    private EventDispatcher _event_dispatcher;
    private ROOM_STATE _current_room_state;
    private SceneConfig _scene_config;
    /// <summary>
    /// The game node passed to loadGameNode; clue finds are written into it.
    /// </summary>
    private XmlNode _current_game_node;
    /// <summary>
    /// The scene/forensic_items node; forensic finds are written into it.
    /// </summary>
    private XmlNode _forensic_game_node;
    /// <summary>
    /// The node of game "game_1_0"; normal finds are written into it.
    /// </summary>
    private XmlNode _ho_game_node;
    /// <summary>
    /// Items left before a win. It starts at the size of the listed cache and drops by one per
    /// counted find. For example, three unfound normal items in FIND_HO_ITEMS set it to 3, and the
    /// third find brings it to 0 and wins.
    /// </summary>
    private int _total_items_to_find;
    private Boolean _game_complete;
    /// <summary>
    /// Components added by addComponentItem, keyed by scene instance name. These lists are built
    /// once in Start and are not rebuilt by loadGameNode.
    /// </summary>
    private Dictionary<string, HiddenObjectItem> _ho_items_list;
    private Dictionary<string, ClueItem> _clue_items_list;
    private Dictionary<string, ForensicItem> _forensic_items_list;
    private Dictionary<string, ExitItem> _exit_item_list;
    private Dictionary<string, EntryItem> _entry_item_list;
    private Dictionary<string, InteractiveTwoStateItem> _interactive_items_list;
    /// <summary>
    /// For each scene command, the attribute names copied from an action node. Commands missing
    /// from this table get an empty attribute list.
    /// </summary>
    public Dictionary<SCENE_ACTION_COMMAND, string[]> _scene_action_command_param_table;
    /// <summary>
    /// Instance name to label pairs last sent to the GUI item list.
    /// </summary>
    private Dictionary<string, string> ho_list;
    /// <summary>
    /// Recorded item listeners, so that clearTaskEvents can remove them.
    /// </summary>
    private List<EventListenerData> _task_event_hooks;
    /// <summary>
    /// Set on the first exit click, so the exit dialogues and the switch of listeners happen only
    /// once.
    /// </summary>
    private Boolean playOnceExit;

    public Dictionary<string, ExitItem> exit_item_list
    {
        get { return this._exit_item_list; }
    }

    public Dictionary<string, EntryItem> entry_item_list
    {
        get { return this._entry_item_list; }
    }

    /// <summary>
    /// Creates the empty containers that Start and loadGameNode fill. It also clears the police
    /// scene flag, sets the mouse-look minimumY to -70 and builds the command parameter table.
    /// </summary>
    private void Awake()
    {
        this._total_items_to_find = 0;
        this._hidden_object_cache = new Dictionary<string, HiddenObjectItemsConfig>();
        this._clue_inventory_object_cache = new Dictionary<string, HiddenObjectItemsConfig>();
        this._forensic_object_cache = new Dictionary<string, HiddenObjectItemsConfig>();
        this._task_event_hooks = new List<EventListenerData>();
        Main.game_data.is_police_scene_on = false;
        this._event_dispatcher = new EventDispatcher(this);
        this._scene_action_command_param_table = new Dictionary<SCENE_ACTION_COMMAND, string[]>();
        // ADD_ITEM reads the item_id attribute and SHOW_DIALOG reads dialog_id; workItemActions
        // looks these keys up later.
        this._scene_action_command_param_table[SCENE_ACTION_COMMAND.ADD_ITEM] = new string[] {"item_id"};
        this._scene_action_command_param_table[SCENE_ACTION_COMMAND.SHOW_DIALOG] = new string[] {"dialog_id"};
        this._ho_items_list = new Dictionary<string, HiddenObjectItem>();
        this._clue_items_list = new Dictionary<string, ClueItem>();
        this._forensic_items_list = new Dictionary<string, ForensicItem>();
        this._exit_item_list = new Dictionary<string, ExitItem>();
        this._entry_item_list = new Dictionary<string, EntryItem>();
        this._interactive_items_list = new Dictionary<string, InteractiveTwoStateItem>();
        Main.main_canvas.camera_mouse_look.minimumY = -70f;
    }

    /// <summary>
    /// For each LIGHT_ITEM scene entry, finds its switch object by the on_off_sitch name and
    /// subscribes to its clicks. The light's instance name goes in the values table, so one handler
    /// serves every switch. The switch must already carry InteractiveTwoStateItem, which
    /// addComponentItem adds to INTERACTIVE_ITEM objects; Start therefore calls addComponentItem
    /// first.
    /// </summary>
    private void setLightObjects()
    {
        Dictionary<string, SceneItemsConfig> scene_items = Main.scene_manager.current_scene.scene_items_cache;
        foreach (KeyValuePair<string, SceneItemsConfig> pair in scene_items)
        {
            SceneItemsConfig scene_obj = pair.Value;
            // The category string must name an ItemsCategory, or Enum.Parse throws.
            ItemsCategory obj_category = (ItemsCategory)(Enum.Parse(typeof(ItemsCategory), scene_obj.category));
            if (obj_category == ItemsCategory.LIGHT_ITEM)
            {
                string scene_item_name = scene_obj.instance_name;
                string switch_name = scene_obj.on_off_sitch;
                GameObject item_switch = GameObject.Find(switch_name);
                InteractiveTwoStateItem item_switch_clip = item_switch.GetComponent<InteractiveTwoStateItem>();
                Hashtable values = new Hashtable();
                values["light_item"] = scene_item_name;
                item_switch_clip.addEventListener(INTERFACE_EVENT.CLICK.ToString(), this.onSwitchClickHandler, values);
            }
        }
    }

    /// <summary>
    /// Sets the enabled flag of the named object's Light, SpriteRenderer and MeshRenderer,
    /// whichever of them exist, to the switch's new state. If the object is not found, nothing
    /// happens, not even the sound.
    /// </summary>
    private void onSwitchClickHandler(BaseEvent evt, Hashtable values)
    {
        // The switch's event must carry a boolean "state" argument, or this cast fails.
        Boolean light_state = (Boolean) evt.arguments["state"];
        string item_name = (string) values["light_item"];
        GameObject item_go = GameObject.Find(item_name);
        if (item_go != null)
        {
            Light item_light = item_go.GetComponent<Light>();
            SpriteRenderer item_sprite = item_go.GetComponent<SpriteRenderer>();
            MeshRenderer item_mesh_renderer = item_go.GetComponent<MeshRenderer>();
            Main.gui_manager.playSFX("SOUND_SWITCH_ON_OFF", false);
            if (item_light != null)
            {
                if (light_state)
                {
                    item_light.enabled = true;
                }
                else
                {
                    item_light.enabled = false;
                }
            }

            if (item_sprite != null)
            {
                if (light_state)
                {
                    item_sprite.enabled = true;
                }
                else
                {
                    item_sprite.enabled = false;
                }
            }

            if (item_mesh_renderer != null)
            {
                if (light_state)
                {
                    item_mesh_renderer.enabled = true;
                }
                else
                {
                    item_mesh_renderer.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// The order matters. Components must exist before loadGameNode, because parseItemNode looks up
    /// clue components and setHOItemsCurrentState activates them, and switches need their
    /// components before setLightObjects. The scene counts as loaded only after the first game is
    /// parsed.
    /// </summary>
    private void Start()
    {
        this.addComponentItem();
        this.setLightObjects();
        this.loadGameNode(Main.scene_manager.current_scene.current_game_node_to_parse,
            Main.scene_manager.current_scene.scene_config);
        Main.game_data.is_scene_loaded = true;
    }

    private void Update()
    {
    }

    /// <summary>
    /// Only records a listener for clearTaskEvents; the caller still has to subscribe it.
    /// </summary>
    private void storeEvent(string event_type, EventListenerDelegate listener, IEventDisptacher parent)
    {
        EventListenerData task_event = new EventListenerData();
        task_event._callback = listener;
        task_event._parent = parent;
        task_event._event_type = event_type;
        this._task_event_hooks.Add(task_event);
    }

    /// <summary>
    /// Removes each recorded listener from the item it was added to. The record list itself is not
    /// emptied.
    /// </summary>
    public void clearTaskEvents()
    {
        foreach (EventListenerData task_event in this._task_event_hooks)
        {
            IEventDisptacher parent = task_event._parent;
            parent.removeEventListener(task_event._event_type, task_event._callback);
        }
    }

    /// <summary>
    /// Loads another game node while keeping the current scene config.
    /// </summary>
    public void setClueitems(XmlNode game_node)
    {
        this.loadGameNode(game_node, this._scene_config);
    }

    /// <summary>
    /// Rebuilds all item caches for one game. It resets the completion flag, parses clues only in
    /// FIND_CLUE_ITEMS, always parses the normal and forensic lists, and then sets which components
    /// are active. Because the caches are replaced, finds from a previous game no longer count.
    /// </summary>
    public void loadGameNode(XmlNode game_node, SceneConfig config)
    {
        this._hidden_object_cache = new Dictionary<string, HiddenObjectItemsConfig>();
        this._clue_inventory_object_cache = new Dictionary<string, HiddenObjectItemsConfig>();
        this._forensic_object_cache = new Dictionary<string, HiddenObjectItemsConfig>();
        this._scene_config = config;
        // The config's state string must name a ROOM_STATE, or Enum.Parse throws.
        this._current_room_state = (ROOM_STATE) (Enum.Parse(typeof(ROOM_STATE), this._scene_config.state));
        this._game_complete = false;
        this.ho_list = new Dictionary<string, string>();
        // Sends an empty list first, so that a state without a listed game shows no items on the
        // HUD.
        Main.gui_manager.onInvokeSetHoItemList(this.ho_list);
        this._current_game_node = game_node;
        XmlNodeList items;
        int items_count = 0;
        // Clue items are parsed only in FIND_CLUE_ITEMS; in any other state the clue cache stays
        // empty. FIND_HO_ITEMS counts and lists the normal items instead.
        if (this._current_room_state == ROOM_STATE.FIND_CLUE_ITEMS)
        {
            string instance_name = game_node.Attributes["instance"].Value;
            string label = game_node.Attributes["label"].Value;
            string type = game_node.Attributes["type"].Value;
            string state = game_node.Attributes["state"].Value;
            // This path is relative to the given game node, so the node must contain
            // item_list/items/game_obj entries.
            items = game_node.SelectNodes("item_list/items/game_obj");
            items_count = items.Count;
            this.saveItemList(items, items_count);
        }

        // Normal items are cached in every state, so clicks on them are handled in any room. They
        // are counted and shown on the HUD only in FIND_HO_ITEMS, and this call leaves the clue
        // count set by saveItemList unchanged.
        this.setNormalHoList();
        if (this._current_room_state == ROOM_STATE.FIND_HO_ITEMS)
        {
            this._total_items_to_find = this._hidden_object_cache.Count;
            this.showHoItemsListOnGUI(this._hidden_object_cache);
        }

        // Forensic items are parsed in every state and never change the counter.
        this.setForensicList();
        if (this._current_room_state == ROOM_STATE.IDLE)
        { }

        // Runs last, after every cache is filled, so components match the state that was just
        // loaded.
        this.setHOItemsCurrentState();
    }

    /// <summary>
    /// Always reads the game whose instance is "game_1_0" from the room XML, whatever node was
    /// passed to loadGameNode. If that node is missing, the attribute reads throw.
    /// </summary>
    private void setNormalHoList()
    {
        XmlDocument room_data = Main.scene_manager.current_scene.room_data;
        string ho_xpath = "scene/game [@instance='game_1_0']";
        XmlNode ho_node = room_data.SelectSingleNode(ho_xpath);
        this._ho_game_node = ho_node;
        XmlNodeList items;
        int items_count = 0;
        string instance_name = ho_node.Attributes["instance"].Value;
        string label = ho_node.Attributes["label"].Value;
        string type = ho_node.Attributes["type"].Value;
        string state = ho_node.Attributes["state"].Value;
        // Selects the item nodes relative to the game_1_0 node.
        items = ho_node.SelectNodes("item_list/items/game_obj");
        items_count = items.Count;
        this.saveNormalList(items, items_count);
    }

    /// <summary>
    /// Parses each node as a normal item, so the items go into _hidden_object_cache.
    /// </summary>
    private void saveNormalList(XmlNodeList items, int count)
    {
        for (int i = 0; i < count; i++)
        {
            XmlNode item_node = items.Item(i);
            this.parseItemNode(item_node, ROOM_STATE.FIND_HO_ITEMS);
        }
    }

    /// <summary>
    /// Reads the game_obj children of scene/forensic_items. The forensic_items node must exist, or
    /// SelectNodes throws on null.
    /// </summary>
    public void setForensicList()
    {
        XmlDocument room_data = Main.scene_manager.current_scene.room_data;
        string ho_xpath = "scene/forensic_items";
        XmlNode forensic_node = room_data.SelectSingleNode(ho_xpath);
        this._forensic_game_node = forensic_node;
        XmlNodeList items;
        int items_count = 0;
        items = forensic_node.SelectNodes("game_obj");
        items_count = items.Count;
        this.saveForensicList(items, items_count);
    }

    private void saveForensicList(XmlNodeList items, int count)
    {
        // A count that is larger than the list hands null nodes to parseForensicItemNode.
        for (int i = 0; i < count; i++)
        {
            XmlNode item_node = items.Item(i);
            this.parseForensicItemNode(item_node);
        }
    }

    /// <summary>
    /// Caches one forensic item if its found flag is "0". Unlike parseItemNode, it requires the x,
    /// y, z and command attributes; a missing one throws NullReferenceException. It gives each
    /// action its own attribute dictionary.
    /// </summary>
    private void parseForensicItemNode(XmlNode item_node)
    {
        string name = item_node.Attributes["instance"].Value;
        string label = item_node.Attributes["label"].Value;
        string id = item_node.Attributes["id"].Value;
        string found = item_node.Attributes["found"].Value;
        if (found == NOT_FOUND_STATE)
        {
            string offset_x_value = item_node.Attributes["x"].Value;
            string offset_y_value = item_node.Attributes["y"].Value;
            string offset_z_value = item_node.Attributes["z"].Value;
            string init_command = String.Empty;
            Dictionary<string, SceneCommandAttributes> command_attribute_list =
                new Dictionary<string, SceneCommandAttributes>();
            SCENE_ACTION_COMMAND scene_command_attr = SCENE_ACTION_COMMAND.NONE;
            // "command".ToLower() is just "command"; this attribute is required here.
            init_command = item_node.Attributes["command".ToLower()].Value;
            HiddenObjectItemsConfig ho_config = new HiddenObjectItemsConfig(id, name, label, offset_x_value,
                offset_y_value, offset_z_value, init_command, found);
            XmlNode actions_node = item_node.SelectSingleNode("actions");
            if (actions_node != null && actions_node.HasChildNodes)
            {
                XmlNodeList action_node_list = actions_node.SelectNodes("action");
                foreach (XmlNode action_node in action_node_list)
                {
                    // Upper-cases the command and writes it back into the XML node, so a later
                    // save stores the upper-case form.
                    string scene_command = action_node.Attributes["command"].Value.ToUpper();
                    action_node.Attributes["command"].Value = scene_command;
                    // A new dictionary for each action keeps the actions from sharing attributes.
                    command_attribute_list = new Dictionary<string, SceneCommandAttributes>();
                    try
                    {
                        scene_command_attr = (SCENE_ACTION_COMMAND) (Enum.Parse(typeof(SCENE_ACTION_COMMAND),
                            scene_command));
                    }
                    catch (Exception e)
                    {
                        // Rethrows with the enum type name in front, so an unknown command in the
                        // XML can be traced.
                        throw new Exception(typeof(SCENE_ACTION_COMMAND) + "::::" + e.Message);
                    }

                    if (this._scene_action_command_param_table.ContainsKey(scene_command_attr))
                    {
                        string[] param_list = this._scene_action_command_param_table[scene_command_attr];
                        foreach (string attr_command in param_list)
                        {
                            // Attributes named in the table but missing on the node are skipped.
                            // workItemActions then fails with KeyNotFoundException if that command
                            // needs the attribute.
                            XmlAttribute sub_atteribute_xml_node = action_node.Attributes[attr_command];
                            if (sub_atteribute_xml_node != null)
                            {
                                string scene_attr_value = sub_atteribute_xml_node.Value;
                                SceneCommandAttributes scene_command_attribute =
                                    new SceneCommandAttributes(attr_command, scene_attr_value);
                                command_attribute_list.Add(attr_command, scene_command_attribute);
                            }
                        }
                    }

                    ho_config.addAction(scene_command_attr, command_attribute_list);
                }
            }

            // Keyed by instance name; a repeated name makes Add throw ArgumentException.
            this._forensic_object_cache.Add(name, ho_config);
        }
    }

    /// <summary>
    /// Reports 70 progress, caches every unfound clue, then sets the counter to the number of clues
    /// and lists them on the HUD.
    /// </summary>
    private void saveItemList(XmlNodeList items, int count)
    {
        Main.scene_manager.current_scene.checkingSceneProgress(70);
        for (int i = 0; i < count; i++)
        {
            XmlNode item_node = items.Item(i);
            this.parseItemNode(item_node, ROOM_STATE.FIND_CLUE_ITEMS);
        }

        // The count is taken after parsing, so clues already found do not count. For example, four
        // clue nodes with one found give 3.
        this._total_items_to_find = this._clue_inventory_object_cache.Count;
        this.showHoItemsListOnGUI(this._clue_inventory_object_cache);
    }

    /// <summary>
    /// Replaces the HUD list with instance name to label pairs and reports 90 progress. Two configs
    /// with the same instance name make Add throw.
    /// </summary>
    private void showHoItemsListOnGUI(Dictionary<string, HiddenObjectItemsConfig> item_cache)
    {
        this.ho_list = new Dictionary<string, string>();
        foreach (KeyValuePair<string, HiddenObjectItemsConfig> pair in item_cache)
        {
            this.ho_list.Add(pair.Value.instance_name, pair.Value.label);
        }

        Main.gui_manager.onInvokeSetHoItemList(this.ho_list);
        Main.scene_manager.current_scene.checkingSceneProgress(90);
    }

    /// <summary>
    /// Caches an item if its found flag is "0", in the clue cache or the normal cache depending on
    /// the room_state argument rather than the current state. A clue already found has its
    /// component deactivated and cannot be picked.
    /// </summary>
    public void parseItemNode(XmlNode item_node, ROOM_STATE room_state)
    {
        string name = item_node.Attributes["instance"].Value;
        string label = item_node.Attributes["label"].Value;
        string id = item_node.Attributes["id"].Value;
        string found = item_node.Attributes["found"].Value;
        // While the player data flag is_tutorial_clue_collected is "true", every clue is reset to
        // found="0" and saved. For example, a clue stored as "1" is parsed as unfound and is
        // cached again.
        if (room_state == ROOM_STATE.FIND_CLUE_ITEMS &&
            GameMain.player_data.is_tutorial_clue_collected == "true")
        {
            item_node
                .Attributes["found"]
                .Value = NOT_FOUND_STATE;
            Main.scene_manager.current_scene.saveToUserData();
            found = NOT_FOUND_STATE;
        }

        if (found == NOT_FOUND_STATE)
        {
            // Offsets stay empty strings for these items, unlike forensic items, which read x, y
            // and z.
            string offset_x_value = String.Empty;
            string offset_y_value = String.Empty;
            string offset_z_value = String.Empty;
            string init_command = String.Empty;
            Dictionary<string, SceneCommandAttributes> command_attribute_list =
                new Dictionary<string, SceneCommandAttributes>();
            SCENE_ACTION_COMMAND scene_command_attr = SCENE_ACTION_COMMAND.NONE;
            if (this._current_room_state == ROOM_STATE.IDLE)
            { }

            // The command attribute is optional here; without it the config gets an empty
            // init_command.
            if (item_node.Attributes["command".ToLower()] != null)
            {
                init_command = item_node.Attributes["command".ToLower()].Value;
            }

            HiddenObjectItemsConfig ho_config = new HiddenObjectItemsConfig(id, name, label, offset_x_value,
                offset_y_value, offset_z_value, init_command, found);
            XmlNode actions_node = item_node.SelectSingleNode("actions");
            if (actions_node != null && actions_node.HasChildNodes)
            {
                XmlNodeList action_node_list = actions_node.SelectNodes("action");
                foreach (XmlNode action_node in action_node_list)
                {
                    // Writes the upper-cased command back into the XML node, as
                    // parseForensicItemNode does.
                    string scene_command = action_node.Attributes["command"].Value.ToUpper();
                    action_node.Attributes["command"].Value = scene_command;
                    command_attribute_list = new Dictionary<string, SceneCommandAttributes>();
                    try
                    {
                        scene_command_attr = (SCENE_ACTION_COMMAND) (Enum.Parse(typeof(SCENE_ACTION_COMMAND),
                            scene_command));
                    }
                    catch (Exception e)
                    {
                        throw new Exception(typeof(SCENE_ACTION_COMMAND) + "::::" + e.Message);
                    }

                    if (this._scene_action_command_param_table.ContainsKey(scene_command_attr))
                    {
                        string[] param_list = this._scene_action_command_param_table[scene_command_attr];
                        foreach (string attr_command in param_list)
                        {
                            XmlAttribute sub_atteribute_xml_node = action_node.Attributes[attr_command];
                            if (sub_atteribute_xml_node != null)
                            {
                                string scene_attr_value = sub_atteribute_xml_node.Value;
                                SceneCommandAttributes scene_command_attribute =
                                    new SceneCommandAttributes(attr_command, scene_attr_value);
                                command_attribute_list.Add(attr_command, scene_command_attribute);
                            }
                        }
                    }

                    ho_config.addAction(scene_command_attr, command_attribute_list);
                }
            }
            else
            {
                // With no action nodes, the config gets no actions, so a find only counts and
                // saves.
                command_attribute_list = new Dictionary<string, SceneCommandAttributes>();
                scene_command_attr = SCENE_ACTION_COMMAND.NONE;
            }

            if (room_state == ROOM_STATE.FIND_CLUE_ITEMS)
            {
                this._clue_inventory_object_cache.Add(name, ho_config);
            }
            else
            {
                this._hidden_object_cache.Add(name, ho_config);
            }
        }
        else
        {
            // Hides a clue already found only when its component was added in Start; names without
            // a component are skipped.
            if (room_state == ROOM_STATE.FIND_CLUE_ITEMS && this._clue_items_list.ContainsKey(name))
            {
                ClueItem clip = this._clue_items_list[name];
                clip.setActiveState(false);
                clip.enableItemPicked(false);
            }
        }

        // Reported after every node, so progress returns to 80 once per parsed item.
        Main.scene_manager.current_scene.checkingSceneProgress(80);
    }

    /// <summary>
    /// Adds the matching behaviour component to each scene item by its category, subscribes this
    /// object's handlers, records each listener for clearTaskEvents and keeps the component in a
    /// list keyed by scene instance name. NORMAL_ITEM objects are searched for under their name
    /// plus "(Clone)"; the other categories use the bare name. A NORMAL_ITEM that cannot be found
    /// is skipped. INTERACTIVE, CLUE, EXIT and ENTRY objects must exist, because AddComponent is
    /// called on them directly.
    /// </summary>
    public void addComponentItem()
    {
        Dictionary<string, SceneItemsConfig> scene_items = Main.scene_manager.current_scene.scene_items_cache;
        string instance_name;
        const string CLONE_NAME = "(Clone)";
        foreach (KeyValuePair<string, SceneItemsConfig> pair in scene_items)
        {
            instance_name = String.Empty;
            SceneItemsConfig scene_obj = pair.Value;
            ItemsCategory obj_category = (ItemsCategory) (Enum.Parse(typeof(ItemsCategory), scene_obj.category));
            instance_name = scene_obj.instance_name;
            if (obj_category == ItemsCategory.NORMAL_ITEM)
            {
                // For example, a normal item named "cup" is searched for as "cup(Clone)", but it
                // is stored under "cup".
                instance_name += CLONE_NAME;
            }

            GameObject scene_obj_go = GameObject.Find(instance_name);
            if (obj_category == ItemsCategory.NORMAL_ITEM)
            {
                if (scene_obj_go != null)
                {
                    HiddenObjectItem component = scene_obj_go.AddComponent<HiddenObjectItem>();
                    // Each listener is recorded next to its subscription, so that clearTaskEvents
                    // can remove exactly the pairs added here.
                    this.storeEvent(INTERFACE_EVENT.CLICK.ToString(), this.onHoItemClickedHandler, component);
                    component.addEventListener(INTERFACE_EVENT.CLICK.ToString(), this.onHoItemClickedHandler);
                    this.storeEvent(CUSTOM_EVENT.TRANSITION_COMPLETE.ToString(), this.onAnimationComplete, component);
                    component.addEventListener(CUSTOM_EVENT.TRANSITION_COMPLETE.ToString(), this.onAnimationComplete);
                    if (!this._ho_items_list.ContainsKey(scene_obj.instance_name))
                    {
                        this._ho_items_list.Add(scene_obj.instance_name, component);
                    }
                }
                else
                {
                    /* unable to find  */
                }
            }
            else if (obj_category == ItemsCategory.INTERACTIVE_ITEM)
            {
                InteractiveTwoStateItem interactive_item = scene_obj_go.AddComponent<InteractiveTwoStateItem>();
                if (interactive_item != null)
                {
                    interactive_item.setActiveState(true);
                    // A locked object is given animate_door = false and an unlocked one true; any
                    // other value keeps the component's default.
                    if (scene_obj.lock_object == "true")
                    {
                        interactive_item.animate_door = false;
                    }
                    else if (scene_obj.lock_object == "false")
                    {
                        interactive_item.animate_door = true;
                    }

                    this.storeEvent(INTERFACE_EVENT.CLICK.ToString(), this.onInteractiveItemClickedHandler, interactive_item);
                    interactive_item.addEventListener(INTERFACE_EVENT.CLICK.ToString(), this.onInteractiveItemClickedHandler);
                    // Unlike the other lists, this one uses Add without a check, so a repeated
                    // interactive instance name throws.
                    this._interactive_items_list.Add(scene_obj.instance_name, interactive_item);
                    interactive_item.setSounds(scene_obj.open_sound, scene_obj.close_sound);
                }
            }
            else if (obj_category == ItemsCategory.CLUE_ITEM)
            {
                ClueItem clue_item = scene_obj_go.AddComponent<ClueItem>();
                clue_item.setClueConfig(scene_obj.id, scene_obj.instance_name);
                this.storeEvent(INTERFACE_EVENT.CLICK.ToString(), this.onClueItemClickedHandler, clue_item);
                this.storeEvent(CUSTOM_EVENT.TRANSITION_COMPLETE.ToString(), this.onAnimationComplete, clue_item);
                this.storeEvent(GUI_EVENT.CHANGE_CLUE_ANIM_STATE.ToString(), this.onAnimationOnStayComplete,
                    clue_item);
                clue_item.addEventListener(INTERFACE_EVENT.CLICK.ToString(), this.onClueItemClickedHandler);
                clue_item.addEventListener(CUSTOM_EVENT.TRANSITION_COMPLETE.ToString(), this.onAnimationComplete);
                clue_item.addEventListener(GUI_EVENT.CHANGE_CLUE_ANIM_STATE.ToString(),
                    this.onAnimationOnStayComplete);
                // Hides clue items in IDLE. _current_room_state is set only later in Start, by
                // loadGameNode, so the state is read from the scene config here.
                if ((ROOM_STATE) (Enum.Parse(typeof(ROOM_STATE), Main.scene_manager.current_scene.scene_config.state)) ==
                    ROOM_STATE.IDLE)
                {
                    clue_item.GetComponent<Renderer>().enabled = false;
                }

                if (!this._clue_items_list.ContainsKey(scene_obj.instance_name))
                {
                    this._clue_items_list.Add(scene_obj.instance_name, clue_item);
                }
            }
            else if (obj_category == ItemsCategory.EXIT_ITEM)
            {
                ExitItem exit_item = scene_obj_go.AddComponent<ExitItem>();
                this.storeEvent(INTERFACE_EVENT.CLICK.ToString(), this.onExitItemClickedHandler, exit_item);
                exit_item.addEventListener(INTERFACE_EVENT.CLICK.ToString(), this.onExitItemClickedHandler);
                // Exits start inactive and entries start active; closeEntrySetExit swaps them.
                exit_item.setActiveState(false);
                if (!this._exit_item_list.ContainsKey(scene_obj.instance_name))
                {
                    this._exit_item_list.Add(scene_obj.instance_name, exit_item);
                }
            }
            else if (obj_category == ItemsCategory.ENTRY_ITEM)
            {
                EntryItem entry_item = scene_obj_go.AddComponent<EntryItem>();
                this.storeEvent(INTERFACE_EVENT.CLICK.ToString(), this.onEntryItemClickedHandler, entry_item);
                entry_item.addEventListener(INTERFACE_EVENT.CLICK.ToString(), this.onEntryItemClickedHandler);
                entry_item.setActiveState(true);
                if (!this._entry_item_list.ContainsKey(scene_obj.instance_name))
                {
                    this._entry_item_list.Add(scene_obj.instance_name, entry_item);
                }
            }
            else if (obj_category == ItemsCategory.FORENSIC_ITEM)
            {
                // Forensic components come from the canvas pool keyed by instance name, not from
                // the scene search. The indexer overwrites a repeated name instead of throwing.
                ForensicItem forensic_item = Main.main_canvas.forensic_list_pool[scene_obj.instance_name].forensic_go.GetComponent<ForensicItem>();
                this.storeEvent(INTERFACE_EVENT.CLICK.ToString(), this.onForensicItemClickedHandler, forensic_item);
                forensic_item.addEventListener(INTERFACE_EVENT.CLICK.ToString(), this.onForensicItemClickedHandler);
                this._forensic_items_list[scene_obj.instance_name] = forensic_item;
            }

            // Interactive items skip this step, because their lock flag was already used for
            // animate_door. For forensic items, the searched object may be null, and setLockState
            // ignores null.
            if (obj_category != ItemsCategory.INTERACTIVE_ITEM)
            {
                this.setLockState(scene_obj_go, scene_obj.lock_object);
            }
        }
    }

    /// <summary>
    /// "true" disables the collider and "false" enables it. A MeshCollider is preferred, and a
    /// BoxCollider is changed only when there is no MeshCollider. Any other value, a missing
    /// collider or a null object changes nothing.
    /// </summary>
    private void setLockState(GameObject scene_item, string lock_state)
    {
        if (scene_item != null)
        {
            if (lock_state == "true")
            {
                if (scene_item.GetComponent<MeshCollider>() != null)
                {
                    scene_item.GetComponent<MeshCollider>().enabled = false;
                }
                else if (scene_item.GetComponent<BoxCollider>() != null)
                {
                    scene_item.GetComponent<BoxCollider>().enabled = false;
                }
            }
            else if (lock_state == "false")
            {
                if (scene_item.GetComponent<MeshCollider>() != null)
                {
                    scene_item.GetComponent<MeshCollider>().enabled = true;
                }
                else if (scene_item.GetComponent<BoxCollider>() != null)
                {
                    scene_item.GetComponent<BoxCollider>().enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// On the first approach, adds an interactive component, activates it and subscribes to its
    /// clicks; on leaving, deactivates it and unsubscribes. On a later approach the component
    /// already exists, so this branch does nothing.
    /// </summary>
    private void onProximityHandler(BaseEvent evt, Hashtable values)
    {
        Boolean is_close = (Boolean) evt.arguments["IS_CLOSE"];
        GameObject game_obj = (GameObject) evt.arguments["ITEM_GO"];
        InteractiveTwoStateItem item_clip = game_obj.GetComponent<InteractiveTwoStateItem>();
        if (is_close)
        {
            if (item_clip == null)
            {
                item_clip = game_obj.AddComponent<InteractiveTwoStateItem>();
                item_clip.setActiveState(true);
                item_clip.addEventListener(INTERFACE_EVENT.CLICK.ToString(), this.onInteractiveItemClickedHandler);
            }
        }
        else if (item_clip != null)
        {
            item_clip.setActiveState(false);
            item_clip.removeEventListener(INTERFACE_EVENT.CLICK.ToString(), this.onInteractiveItemClickedHandler);
        }
    }

    /// <summary>
    /// Deactivates every entry and activates every exit, then sets the InteractiveTwoStateItem
    /// found on each exit object or its parents to inactive and IDLE. It then starts the state's
    /// transition or dialogue and shows the HUD one second later.
    /// </summary>
    public void closeEntrySetExit()
    {
        foreach (KeyValuePair<string, InteractiveTwoStateItem> pair in this._interactive_items_list)
        {
            InteractiveTwoStateItem item_clip = pair.Value;
        }

        foreach (KeyValuePair<string, EntryItem> entry_pair in this._entry_item_list)
        {
            EntryItem entry_item = entry_pair.Value;
            entry_item.setActiveState(false);
        }

        foreach (KeyValuePair<string, ExitItem> exit_pair in this._exit_item_list)
        {
            ExitItem exit_item = exit_pair.Value;
            exit_item.setActiveState(true);
            InteractiveTwoStateItem interactive_item_clip = exit_item
                .gameObject.GetComponentInParent<InteractiveTwoStateItem>();
            // Each exit needs an InteractiveTwoStateItem on itself or a parent, or this call
            // throws NullReferenceException.
            interactive_item_clip.setActiveState(false);
            interactive_item_clip.setAnimationState(INTERACTIVE_STATES.IDLE);
        }

        if (this._current_room_state == ROOM_STATE.SHOW_TRANSITION)
        {
            // The transition shows only when current_game equals the name of
            // HO_TO_CLUE_TRANSITION.
            if (this._scene_config.current_game == TRANSITION_TYPE.HO_TO_CLUE_TRANSITION.ToString())
            {
                Main.gui_manager.onInvokeShowHoToClueTransition();
            }
        }
        else if (this._current_room_state == ROOM_STATE.SHOW_DIALOG)
        {
            // In SHOW_DIALOG, current_game is used as the dialogue id.
            Main.game_data.showDialogue(this._scene_config.current_game);
        }

        // Calls showHUD by name after one second.
        base.Invoke("showHUD", 1f);
    }

    /// <summary>
    /// Cancels any other pending showHUD calls, then shows the HUD and turns mouse look back on,
    /// unless a cut scene is running.
    /// </summary>
    private void showHUD()
    {
        base.CancelInvoke("showHUD");
        if (!Main.game_data.is_cut_scene_on)
        {
            Main.gui_manager.showUIScreen(Screens.HUD, true, true);
            Main.main_canvas.camera_mouse_look._enable_mouse_look = true;
            Main.main_canvas.player_mouse_look._enable_mouse_look = true;
        }
    }

    /// <summary>
    /// Deactivates every entry and opens the interactive object on each entry or its parents. It
    /// also starts the room music, gives control to the player, sets play_auto_walk to 0 and waits
    /// for the next finished dialogue.
    /// </summary>
    private void onEntryItemClickedHandler(BaseEvent evt, Hashtable values)
    {
        foreach (KeyValuePair<string, EntryItem> pair in this._entry_item_list)
        {
            EntryItem item = pair.Value;
            item.setActiveState(false);
            InteractiveTwoStateItem interactive_item_clip = item.gameObject.GetComponentInParent<InteractiveTwoStateItem>();
            interactive_item_clip.setAnimationState(INTERACTIVE_STATES.OPEN);
        }

        Main.gui_manager.playSFXBG(this._scene_config.bg_music);
        Main.main_canvas.enablePlayerController(true);
        Main.game_data.play_auto_walk = 0;
        Main.gui_manager.addEventListener(GUI_EVENT.DIALOGUE_COMPLETE.ToString(),
            this.onInvokeEntryDialogueComplete);
    }

    /// <summary>
    /// Unsubscribes after the first DIALOGUE_COMPLETE of any type. The event must carry a
    /// DIALOGUE_TYPE "dialogue_type" argument.
    /// </summary>
    private void onInvokeEntryDialogueComplete(BaseEvent evt, Hashtable values)
    {
        DIALOGUE_TYPE dialogue_type = (DIALOGUE_TYPE) (evt)
            .arguments["dialogue_type"];
        if (dialogue_type == DIALOGUE_TYPE.ENTRY_DIALOGUE)
        { }

        Main.gui_manager.removeEventListener(GUI_EVENT.DIALOGUE_COMPLETE.ToString(),
            this.onInvokeEntryDialogueComplete);
    }

    /// <summary>
    /// Forensic names end in "(Clone)", and the last seven characters are cut off. For example,
    /// "lens(Clone)" becomes "lens"; a name shorter than seven characters throws
    /// ArgumentOutOfRangeException. Only cached, unfound items run their actions, and
    /// is_forensic=true means ADD_ITEM adds to the inventory while SHOW_DIALOG is skipped.
    /// </summary>
    public void onForensicItemClickedHandler(BaseEvent evt, Hashtable values)
    {
        string instance_name = (string) evt.arguments["instance_name"];
        ForensicItem ho_item = (ForensicItem) evt.arguments["game_object"];
        string new_ho_instance_name = instance_name.Substring(0, (instance_name.Length - "(Clone)".Length));
        if (this._forensic_object_cache.ContainsKey(new_ho_instance_name))
        {
            HiddenObjectItemsConfig item_config = this._forensic_object_cache[new_ho_instance_name];
            foreach (SceneActionCommandData action_command_data in item_config.action_command_table)
            {
                SCENE_ACTION_COMMAND action_command = action_command_data.command;
                Dictionary<string, SceneCommandAttributes> attribute_list = action_command_data.attributes;
                this.workItemActions(action_command, attribute_list, true);
            }

            this.updateForensicList(ho_item, new_ho_instance_name);
        }
    }

    /// <summary>
    /// Detaches all recorded item listeners on every click. Only the first click shows each exit
    /// dialogue whose state equals the scene state string, and swaps the dialogue-complete listener
    /// from the entry handler to the exit handler.
    /// </summary>
    private void onExitItemClickedHandler(BaseEvent evt, Hashtable values)
    {
        this.clearTaskEvents();
        if (!this.playOnceExit)
        {
            this.playOnceExit = true;
            List<DialogsOnExit> _dialogs_on_exit = Main.scene_manager.current_scene.scene_config._dialogs_on_exit;
            foreach (DialogsOnExit _dialog_on_exit in _dialogs_on_exit)
            {
                if (_dialog_on_exit.state == Main.scene_manager.current_scene.scene_config.state)
                {
                    Main.game_data.showDialogue(_dialog_on_exit.dialog_id.ToString());
                }
            }

            if (!Main.game_data.is_police_scene_on)
            { }

            Main.gui_manager.removeEventListener(GUI_EVENT.DIALOGUE_COMPLETE.ToString(),
                this.onInvokeEntryDialogueComplete);
            Main.gui_manager.addEventListener(GUI_EVENT.DIALOGUE_COMPLETE.ToString(),
                this.onInvokeExitDialogueComplete);
        }
    }

    /// <summary>
    /// Unsubscribes first, then fades to black with a delete-scene command only when the finished
    /// dialogue is an exit dialogue. If another dialogue type finishes first, the listener is still
    /// removed and no fade happens.
    /// </summary>
    private void onInvokeExitDialogueComplete(BaseEvent evt, Hashtable values)
    {
        Main.gui_manager.removeEventListener(GUI_EVENT.DIALOGUE_COMPLETE.ToString(),
            this.onInvokeExitDialogueComplete);
        DIALOGUE_TYPE dialogue_type = (DIALOGUE_TYPE) (evt)
            .arguments["dialogue_type"];

        if (dialogue_type == DIALOGUE_TYPE.EXIT_DIALOGUE)
        {
            Main.gui_manager.onInvokeFadeToBlack(CommandFactory.generateCommand(COMMAND.DELETE_SCENE,
                Main.scene_manager.current_scene.scene_config.instance_name));
        }
    }

    /// <summary>
    /// Empties the normal cache but leaves _total_items_to_find unchanged.
    /// </summary>
    private void clearNormalHoItems()
    {
        if (this._hidden_object_cache.Count > 0)
        {
            this._hidden_object_cache.Clear();
        }
    }

    /// <summary>
    /// Passes the clicked object's name to the scene manager and waits for the next finished
    /// dialogue with the entry handler.
    /// </summary>
    private void onInteractiveItemClickedHandler(BaseEvent evt, Hashtable values)
    {
        Boolean is_state_open = (Boolean) evt.arguments["state"];
        string instance_name = (string) evt.arguments["instance_name"];
        Main.scene_manager.onInteractiveObjectClicked(instance_name);
        Main.gui_manager.addEventListener(GUI_EVENT.DIALOGUE_COMPLETE.ToString(),
            this.onInvokeEntryDialogueComplete);
    }

    /// <summary>
    /// Replace removes every "(Clone)" in the name, while the forensic handler cuts a fixed-length
    /// suffix. A cached item is counted through updateNormalHoList. An item already found, or one
    /// not in the list, only plays its animation and its dialogue chance.
    /// </summary>
    private void onHoItemClickedHandler(BaseEvent evt, Hashtable values)
    {
        string instance_name = ((string) evt.arguments["instance_name"]).Replace("(Clone)", "");
        HiddenObjectItem ho_item = (HiddenObjectItem) evt.arguments["game_object"];
        if (this._hidden_object_cache.ContainsKey(instance_name))
        {
            HiddenObjectItemsConfig item_config = this._hidden_object_cache[instance_name];
            foreach (SceneActionCommandData action_command_data in item_config.action_command_table)
            {
                SCENE_ACTION_COMMAND action_command = action_command_data.command;
                Dictionary<string, SceneCommandAttributes> attribute_list = action_command_data.attributes;
            }

            this.updateNormalHoList(ho_item, instance_name);
        }
        else
        {
            ho_item.playAnim();
            ho_item.checkDialogProbability();
        }
    }

    /// <summary>
    /// Saves the find into the game_1_0 node before removing the cache entry, because the save
    /// reads that entry. Once removed, later clicks on the item go to the non-counting branch of
    /// onHoItemClickedHandler. The item must be a HiddenObjectItem for the cast.
    /// </summary>
    private void updateNormalHoList(IClickableItem ho_item, string ho_instance_name)
    {
        if (this._hidden_object_cache.ContainsKey(ho_instance_name))
        {
            HiddenObjectItem normal_ho_item = (HiddenObjectItem) ho_item;
            this.saveItemStateinXml(this._hidden_object_cache[ho_instance_name], false, false);
            this._hidden_object_cache.Remove(ho_instance_name);
            ho_item.setActiveState(false);
            ho_item.playAnim();
            normal_ho_item.checkDialogProbability(true);
            ho_item.playSound();
            // Normal finds count only in FIND_HO_ITEMS, where the HUD lists them.
            if (this._current_room_state == ROOM_STATE.FIND_HO_ITEMS)
            {
                this._total_items_to_find--;
                Main.gui_manager.onInvokeFoundHiddenObject(ho_instance_name);
            }

            // Runs in every state; it wins only when a find state's counter has reached zero.
            this.checkGameStatus();
        }
    }

    /// <summary>
    /// Counts a clue and saves it as found in the current game node; the caller removes the cache
    /// entry afterwards. This method does not check for a win. On clue items that check runs from
    /// onAnimationComplete, which is subscribed to TRANSITION_COMPLETE.
    /// </summary>
    private void updateHoList(IClickableItem item, string instance_name)
    {
        if (this._clue_inventory_object_cache.ContainsKey(instance_name))
        {
            this._total_items_to_find--;
            this.saveItemStateinXml(this._clue_inventory_object_cache[instance_name], false, true);
            Main.gui_manager.onInvokeFoundHiddenObject(instance_name);
        }
    }

    public void removeAllHO()
    {
        // When the state is FIND_HO_ITEMS this marks every remaining normal item found, saving it
        // into the normal game node as a find by tap does. The cache is not cleared, and
        // checkGameStatus runs after each item, but the game is won only once.
        foreach (KeyValuePair<string, HiddenObjectItemsConfig> pair in this._hidden_object_cache)
        {
            if (this._current_room_state == ROOM_STATE.FIND_HO_ITEMS)
            {
                this._total_items_to_find--;
                this.saveItemStateinXml(this._hidden_object_cache[pair.Key], false, false);
                Main.gui_manager.onInvokeFoundHiddenObject(pair.Key);
                // Every cached normal name must also have a component in _ho_items_list, or this
                // lookup throws KeyNotFoundException.
                this._ho_items_list[pair.Key].setActiveState(false);
                this.checkGameStatus();
            }
        }
    }

    /// <summary>
    /// Re-checks for a win after a normal or clue item finishes its transition.
    /// </summary>
    private void onAnimationComplete(BaseEvent evt, Hashtable values)
    {
        this.checkGameStatus();
    }

    /// <summary>
    /// Saves the forensic find, removes it from the cache and plays its feedback. Forensic finds
    /// never change the counter, so the status check here wins only if the count was already zero.
    /// </summary>
    private void updateForensicList(IClickableItem item, string instance_name)
    {
        if (this._forensic_object_cache.ContainsKey(instance_name))
        {
            this.saveItemStateinXml(this._forensic_object_cache[instance_name], true);
            this._forensic_object_cache.Remove(instance_name);
            item.setActiveState(false);
            item.playAnim();
            item.playSound();
            this.checkGameStatus();
        }
    }

    /// <summary>
    /// Sets found="1" on the item's XML node and saves the user data. is_forensic selects the
    /// forensic node; otherwise is_clue picks the current game node (true) or the game_1_0 node
    /// (false). A node already "1" is left as it is, and nothing is saved.
    /// </summary>
    private void saveItemStateinXml(HiddenObjectItemsConfig ho_config, Boolean is_forensic = false,
        Boolean is_clue = true)
    {
        XmlNode target_node;
        Boolean node_is_found = false;
        string attr_instance_name;
        if (!is_forensic)
        {
            // The name is placed inside single quotes in the XPath, so instance names must not
            // contain a single quote. If no node matches, target_node is null and the next read
            // throws.
            string xpath = "item_list/items/game_obj [@instance='" + ho_config.instance_name + "']";
            if (is_clue)
            {
                target_node = this._current_game_node.SelectSingleNode(xpath);
            }
            else
            {
                target_node = this._ho_game_node.SelectSingleNode(xpath);
            }

            attr_instance_name = target_node.Attributes["instance"].Value;
            if (attr_instance_name == ho_config.instance_name)
            {
                node_is_found = true;
            }
        }
        else
        {
            target_node = this._forensic_game_node.SelectSingleNode("game_obj [@instance='" +
                                                                   ho_config.instance_name + "']");
            node_is_found = true;
        }

        if (node_is_found)
        {
            string found = target_node.Attributes["found"].Value;
            if (found == NOT_FOUND_STATE)
            {
                target_node.Attributes["found"].Value = FOUND_STATE;
                Main.scene_manager.current_scene.saveToUserData();
            }
        }
    }

    /// <summary>
    /// The game is won when the count of items to find (normal items in FIND_HO_ITEMS, clues in
    /// FIND_CLUE_ITEMS) reaches zero or less. Other states count nothing and are never won, and a
    /// game is won only once until loadGameNode loads the next one.
    /// </summary>
    private void checkGameStatus()
    {
        if (!this._game_complete && this._total_items_to_find <= 0 &&
            (this._current_room_state == ROOM_STATE.FIND_HO_ITEMS ||
             this._current_room_state == ROOM_STATE.FIND_CLUE_ITEMS))
        {
            // The flag is set before gameWin, which needs it to be true, so a nested status check
            // during the win cannot win a second time.
            this._game_complete = true;
            this.gameWin();
        }
    }

    /// <summary>
    /// Handles clue animation phases for cached clues. CLUE_STAY runs the actions, so only
    /// SHOW_DIALOG fires. CLUE_END runs them again, so only ADD_ITEM adds the clue to the
    /// inventory, then counts the clue and drops it from the cache. Each clue is therefore counted
    /// once.
    /// </summary>
    private void onAnimationOnStayComplete(BaseEvent evt, Hashtable values)
    {
        string instance_name = (string) evt.arguments["instance_name"];
        CLUE_ANIM_STATE clue_anim_state = (CLUE_ANIM_STATE) evt.arguments["clue_anim_state"];
        ClueItem ho_item = (ClueItem) evt.arguments["game_object"];
        CustomDebug.Log("onAnimationOnStayComplete!" + clue_anim_state);
        if (this._clue_inventory_object_cache.ContainsKey(instance_name))
        {
            if (clue_anim_state == CLUE_ANIM_STATE.CLUE_STAY)
            {
                HiddenObjectItemsConfig item_config = this._clue_inventory_object_cache[instance_name];
                foreach (SceneActionCommandData action_command_data in item_config.action_command_table)
                {
                    SCENE_ACTION_COMMAND action_command = action_command_data.command;
                    Dictionary<string, SceneCommandAttributes> attribute_list = action_command_data.attributes;
                    this.workItemActions(action_command, attribute_list, false, clue_anim_state);
                }
            }
            else if (clue_anim_state == CLUE_ANIM_STATE.CLUE_END)
            {
                HiddenObjectItemsConfig item_config = this._clue_inventory_object_cache[instance_name];
                foreach (SceneActionCommandData action_command_data in item_config.action_command_table)
                {
                    SCENE_ACTION_COMMAND action_command = action_command_data.command;
                    Dictionary<string, SceneCommandAttributes> attribute_list = action_command_data.attributes;
                    this.workItemActions(action_command, attribute_list, false, clue_anim_state);
                }

                // Must come before Remove, because updateHoList looks the clue up in the cache.
                this.updateHoList(ho_item, instance_name);
                ho_item.removeanimstate();
                this._clue_inventory_object_cache.Remove(instance_name);
            }
        }
    }

    /// <summary>
    /// A click only deactivates the clue and starts its animation and sound. Counting and inventory
    /// changes happen when the animation reports CLUE_END.
    /// </summary>
    private void onClueItemClickedHandler(BaseEvent evt, Hashtable values)
    {
        string instance_name = (string) evt.arguments["instance_name"];
        ClueItem ho_item = (ClueItem) evt.arguments["game_object"];
        if (this._clue_inventory_object_cache.ContainsKey(instance_name))
        {
            ho_item.setActiveState(false);
            ho_item.playAnim();
            ho_item.playSound();
        }
    }

    /// <summary>
    /// ADD_ITEM adds item_id to the inventory for forensic items, and for clues only at CLUE_END.
    /// SHOW_DIALOG shows dialog_id only at CLUE_STAY, so forensic actions never open dialogues.
    /// Other commands do nothing, and a missing attribute key throws KeyNotFoundException.
    /// </summary>
    private void workItemActions(SCENE_ACTION_COMMAND action_command,
        Dictionary<string, SceneCommandAttributes> attribute_list, Boolean is_forensic = false,
        CLUE_ANIM_STATE clue_anim_state = CLUE_ANIM_STATE.None)
    {
        switch (action_command)
        {
            case SCENE_ACTION_COMMAND.ADD_ITEM:
                SceneCommandAttributes attribute = attribute_list["item_id"];
                string item_id = attribute.value;
                if (is_forensic)
                {
                    this.addItemToInventory(item_id, InventoryObject.ITEM_CATEGORY.FORENSIC);
                }
                else if (clue_anim_state == CLUE_ANIM_STATE.CLUE_END)
                {
                    this.addItemToInventory(item_id, InventoryObject.ITEM_CATEGORY.CLUE);
                }

                break;
            case SCENE_ACTION_COMMAND.SHOW_DIALOG:
                if (clue_anim_state == CLUE_ANIM_STATE.CLUE_STAY)
                {
                    string dialog_id = attribute_list["dialog_id"].value;
                    string state = Main.scene_manager.current_scene.id.ToString();
                    Main.game_data.showDialogue(dialog_id);
                }

                break;
            case SCENE_ACTION_COMMAND.NONE:
                break;
        }
    }

    /// <summary>
    /// Adds one unit of item_id to the player inventory; the category is not passed to it.
    /// </summary>
    private void addItemToInventory(string item_id, InventoryObject.ITEM_CATEGORY item_cat)
    {
        GameMain.player_data.player_inventory
            .addItemToUserInventory(item_id, 1);
    }

    /// <summary>
    /// Normal and forensic components are activated in FIND_HO_ITEMS, FIND_CLUE_ITEMS and IDLE.
    /// Clues are active in the two find states and inactive and unpickable in IDLE. Any other state
    /// leaves the components unchanged. It then reports scene progress as 100.
    /// </summary>
    public void setHOItemsCurrentState()
    {
        foreach (KeyValuePair<string, HiddenObjectItem> pair in this._ho_items_list)
        {
            HiddenObjectItem item = pair.Value;

            switch (this._current_room_state)
            {
                case ROOM_STATE.FIND_HO_ITEMS:
                    item.setActiveState(true);
                    break;
                case ROOM_STATE.FIND_CLUE_ITEMS:
                    item.setActiveState(true);
                    break;
                case ROOM_STATE.IDLE:
                    item.setActiveState(true);
                    break;
            }
        }

        foreach (KeyValuePair<string, ClueItem> clue_pair in this._clue_items_list)
        {
            ClueItem clue_item = clue_pair.Value;
            switch (this._current_room_state)
            {
                case ROOM_STATE.FIND_HO_ITEMS:
                    clue_item.setActiveState(true);
                    break;
                case ROOM_STATE.FIND_CLUE_ITEMS:
                    clue_item.setActiveState(true);
                    break;
                case ROOM_STATE.IDLE:
                    clue_item.setActiveState(false);
                    clue_item.enableItemPicked(false);
                    break;
            }
        }

        foreach (KeyValuePair<string, ForensicItem> forensic_pair in this._forensic_items_list)
        {
            ForensicItem forensic_item = forensic_pair.Value;
            switch (this._current_room_state)
            {
                case ROOM_STATE.FIND_HO_ITEMS:
                    forensic_item.setActiveState(true);
                    break;
                case ROOM_STATE.FIND_CLUE_ITEMS:
                    forensic_item.setActiveState(true);
                    break;
                case ROOM_STATE.IDLE:
                    forensic_item.setActiveState(true);
                    break;
            }
        }

        Main.scene_manager.current_scene.checkingSceneProgress(100);
    }

    /// <summary>
    /// Acts only after checkGameStatus has set the completion flag. It reports the current game id
    /// to the scene, which handles the win.
    /// </summary>
    public void gameWin()
    {
        if (this._game_complete)
        {
            switch (this._current_room_state)
            {
                case ROOM_STATE.FIND_HO_ITEMS:
                    break;
                case ROOM_STATE.FIND_CLUE_ITEMS:
                    break;
                case ROOM_STATE.IDLE:
                    break;
            }

            Hashtable values = new Hashtable();
            values["game_id"] = this._scene_config.current_game;
            Main.scene_manager.current_scene.onGameWinState(values);
        }
    }

    public void gameLose()
    { }

    public void restartGame()
    { }

    public void startGame()
    { }

    /// <summary>
    /// Listeners on this game object are kept in the dispatcher created in Awake, so these calls
    /// need Awake to have run.
    /// </summary>
    public void addEventListener(string type, EventListenerDelegate listener, Hashtable values = null)
    {
        this._event_dispatcher.addEventListener(type, listener, values);
    }

    public void dispatchEvent(BaseEvent evt)
    {
        this._event_dispatcher.dispatchEvent(evt);
    }

    public void clearListeners()
    {
        this._event_dispatcher.clearListeners();
    }

    public void removeEventListener(string type, EventListenerDelegate listener)
    {
        this._event_dispatcher.removeEventListener(type, listener);
    }
}
