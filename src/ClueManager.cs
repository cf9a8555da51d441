/*
 * Loads clue definitions from the bundled "clues" XML resource, or from the user-profile copy once
 * one exists. It builds a Clue for each clue node and then raises ALL_CLUES_LOADED. The parsed
 * XmlDocument is kept as the store for saved state: saveClueData and generateResultNode edit the
 * nodes for one clue id and then write the whole document back to the user profile. Awake must run
 * before Start, so that the command parameter table and the clue list exist when parsing begins.
 * Id lookups and analysis counts read the parsed list together with the player's clue inventory.
 */
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject;
using Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject;
using Assets.Scripts.Com.Cyvalio.Game.QuestCore;
using Assets.Scripts.Com.Game.Data.InventoryObject;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;


/// <summary>
/// Implements the event dispatcher interface by forwarding every call to an owned EventDispatcher,
/// so listeners register on this component directly.
/// </summary>
public class ClueManager : MonoBehaviour, IEventDisptacher
{
    private const String CLUE_TAG = "clue";
    private const String REQUIRED_ITEMS_TAG = "required_items_to_analyze";
    private const String RESULTS_TAG = "results";
    private const String TEXTS_TAG = "texts";
    private const String ACTIONS_TAG = "actions";
    private const String ITEM_TAG = "item";
    private const String DATA_TAG = "data";
    private const String ACTION_TAG = "action";

    /// <summary>
    /// Maps each action command to the attribute names read from its action node; a command absent
    /// from this table is stored with an empty attribute dictionary.
    /// </summary>
    private Dictionary<ACTION_COMMAND, String[]> _action_command_param_table;
    /// <summary>
    /// Set only after the XML is in _clues_data; init skips parsing while it is false.
    /// </summary>
    private bool _clue_data_loaded;
    /// <summary>
    /// Kept after loading so that saves edit the same nodes the clues were parsed from, then
    /// serialize the whole tree.
    /// </summary>
    private XmlDocument _clues_data;
    private EventDispatcher _event_dispatcher;
    private List<Clue> _clues_list;

    /// <summary>
    /// Returns the list field itself, not a copy, so callers see clues as parsing adds them.
    /// </summary>
    public List<Clue> clue_list
    {
        get { return _clues_list; }
    }

    void Awake()
    {
        _clue_data_loaded = false;
        _clues_data = new XmlDocument();
        _event_dispatcher = new EventDispatcher(this);
        _action_command_param_table = new Dictionary<ACTION_COMMAND, String[]>();
        _clues_list = new List<Clue>();

        // Only SET_ANALYZE_STATE has parameters registered, so only its action nodes carry
        // clue_item_id and analyze_state into the config.
        _action_command_param_table[ACTION_COMMAND.SET_ANALYZE_STATE] = new String[] { "clue_item_id", "analyze_state" };

    }


    // Use this for initialization
    void Start()
    {
        // Runs in Start rather than Awake, so the fields Awake creates already exist when parsing
        // and dispatch happen.
        loadClues();
    }

    private void loadClues()
    {
        XmlDocument doc = new XmlDocument();
        // The bundled asset is loaded on every run because it seeds the user copy when none exists
        // yet.
        TextAsset clue_data = (TextAsset)Resources.Load("clues", typeof(TextAsset));
        doc.LoadXml(clue_data.text); ;


        // On a first run the bundled text is copied to the user profile and parsed as is. On later
        // runs the user copy is parsed instead, so saved progress replaces the bundled defaults.
        if (!FileIO.fileExistsInUserStreamingAssets("clues", "Users", ".xml"))
        {
            FileIO.saveFileToUserProfile(clue_data.text, "clues", String.Empty, ".xml");
        }
        else
        {
            doc.RemoveAll();
            doc = new XmlDocument();
            String xml_data = FileIO.loadXmlDataFromUserProfile("clues", String.Empty, ".xml");
            doc.LoadXml(xml_data);
        }

        _clues_data = doc;
        // Safe to unload here because its text has already been parsed and, if needed, copied;
        // only the XmlDocument is used afterwards.
        Resources.UnloadAsset(clue_data);
        _clue_data_loaded = true;

        init();
    }

    private void init()
    {
        if (_clue_data_loaded)
        {
            parseClueNode();
        }
    }

    private void parseClueNode()
    {
        // The "//" path matches clue elements at any depth in document order, and that order
        // becomes the order of clue_list.
        XmlNodeList nodes = _clues_data.SelectNodes("//" + CLUE_TAG);
        if (nodes.Count > 0)
        {
            foreach (XmlNode node in nodes)
            {
                // The id, label, analyzed_state, category and instance_name attributes are
                // required: if one is missing, the indexer returns null and reading Value throws,
                // which ends the whole load.
                String _id = node.Attributes[CLUE_ATTRIBUTES.ID].Value;
                String _label = node.Attributes[CLUE_ATTRIBUTES.LABEL].Value;
                String analyzed_state = node.Attributes[CLUE_ATTRIBUTES.ANALYZED_STATE].Value; ;
                String analyzed_char_state = String.Empty;
                String state = String.Empty;
                // The optional attributes start from defaults: forensic_id "-1", match_id "0",
                // match and warrant states NONE, and the rest empty. Each one is replaced only
                // when the node carries that attribute.
                String match_state = MATCH_STATE.NONE.ToString();
                String category = node.Attributes[CLUE_ATTRIBUTES.CATEGORY].Value; ;
                String analyzed_count = String.Empty;
                String time_elapsed = String.Empty;
                String instance_name = node.Attributes[CLUE_ATTRIBUTES.INSTANCE_NAME].Value; ;
                String forensic_id = "-1";
                String match_id = "0";
                String warrant_state = WARRANT_STATE.NONE.ToString();

                if (node.Attributes.GetNamedItem(CLUE_ATTRIBUTES.ANALYZED_CHAR_STATE) != null)
                {
                    analyzed_char_state = node.Attributes[CLUE_ATTRIBUTES.ANALYZED_CHAR_STATE].Value;
                }

                if (node.Attributes.GetNamedItem(CLUE_ATTRIBUTES.FORENSIC_ID) != null)
                {
                    forensic_id = node.Attributes[CLUE_ATTRIBUTES.FORENSIC_ID].Value;
                }

                if (node.Attributes.GetNamedItem(CLUE_ATTRIBUTES.MATCH_ID) != null)
                {
                    match_id = node.Attributes[CLUE_ATTRIBUTES.MATCH_ID].Value;
                }

                if (node.Attributes.GetNamedItem(CLUE_ATTRIBUTES.ANALYZED_COUNT) != null)
                {
                    analyzed_count = node.Attributes[CLUE_ATTRIBUTES.ANALYZED_COUNT].Value;
                }

                if (node.Attributes.GetNamedItem(CLUE_ATTRIBUTES.TIME_ELAPSED) != null)
                {
                    time_elapsed = node.Attributes[CLUE_ATTRIBUTES.TIME_ELAPSED].Value;
                }

                if (node.Attributes.GetNamedItem(CLUE_ATTRIBUTES.STATE) != null)
                {
                    state = node.Attributes[CLUE_ATTRIBUTES.STATE].Value;
                }

                if (node.Attributes.GetNamedItem(CLUE_ATTRIBUTES.MATCH_STATE) != null)
                {
                    match_state = node.Attributes[CLUE_ATTRIBUTES.MATCH_STATE].Value;
                }

                if (node.Attributes.GetNamedItem(CLUE_ATTRIBUTES.WARRANT_STATE) != null)
                {
                    warrant_state = node.Attributes[CLUE_ATTRIBUTES.WARRANT_STATE].Value;
                }

                ClueConfig clue_config =  new ClueConfig(_id, _label, analyzed_state, forensic_id, state, category, instance_name, analyzed_count, time_elapsed, warrant_state, analyzed_char_state, match_state, match_id);
                //REQUIRED ITEMS
                XmlNodeList required_items_nodes = node.SelectNodes(REQUIRED_ITEMS_TAG);
                // Each required_items_to_analyze child becomes a requirement keyed by its id, with
                // its clue_state and time_required. Its item children add type id and count pairs;
                // id, count, clue_state and time_required are required attributes.
                if(required_items_nodes != null && required_items_nodes.Count > 0)
                {
                    foreach (XmlNode ritem_node in required_items_nodes)
                    {
                        String fr_id = ritem_node.Attributes[CLUE_ATTRIBUTES.ID].Value;
                        String clue_state = ritem_node.Attributes[CLUE_ATTRIBUTES.CLUE_STATE].Value;
                        String time_required = ritem_node.Attributes[CLUE_ATTRIBUTES.TIME_REQUIRED].Value;
                        ForensicRequirementConfig forensic_config = new ForensicRequirementConfig(fr_id, clue_state, time_required);
                        XmlNodeList ftypes = ritem_node.SelectNodes(ITEM_TAG);
                        foreach(XmlNode node_data in ftypes)
                        {
                            String type_id = node_data.Attributes[CLUE_ATTRIBUTES.ID].Value;
                            String item_count = node_data.Attributes[CLUE_ATTRIBUTES.COUNT].Value;
                            forensic_config.addAnalyzeData(type_id, item_count);
                        }
                        clue_config.addRequiredItems(fr_id, forensic_config);
                    }
                }

                //LOAD RESULTS
                XmlNode results = node.SelectSingleNode(RESULTS_TAG);
                // Only the first results child is read. Each of its data children adds an id and
                // description result, and uid is "0" when the attribute is absent.
                if (results != null && results.HasChildNodes)
                {
                    XmlNodeList result_state_nodes = results.SelectNodes(DATA_TAG);
                    foreach (XmlNode result_node_data in result_state_nodes)
                    {
                        String state_id = result_node_data.Attributes[CLUE_ATTRIBUTES.ID].Value;
                        String state_description = result_node_data.Attributes[CLUE_ATTRIBUTES.DESCRIPTION].Value;
                        String uid = "0";
                        if (result_node_data.Attributes["uid"] != null)
                        {
                            uid = result_node_data.Attributes["uid"].Value;
                        }
                        
                        clue_config.addResults(state_id, state_description, uid);
                    }
                }

                //LOAD STRING RESULTS
                XmlNode text_results = node.SelectSingleNode(TEXTS_TAG);
                // Texts are read like results but without a uid; generateResultNode later looks
                // these texts up by the clue's analyze_char_state.
                if (text_results != null && text_results.HasChildNodes)
                {
                    XmlNodeList text_result_state_nodes = text_results.SelectNodes(DATA_TAG);
                    foreach (XmlNode result_node_data in text_result_state_nodes)
                    {
                        String state_id = result_node_data.Attributes[CLUE_ATTRIBUTES.ID].Value;
                        String state_description = result_node_data.Attributes[CLUE_ATTRIBUTES.DESCRIPTION].Value;
                        clue_config.addTextResults(state_id, state_description);
                    }
                }

                //LOAD ACTIONS
                XmlNode actions = node.SelectSingleNode(ACTIONS_TAG);
                if (actions != null && actions.HasChildNodes)
                {
                    XmlNodeList action_nodes = actions.SelectNodes(ACTION_TAG);
                    foreach (XmlNode result_node_data in action_nodes)
                    {
                        // The command is upper-cased and written back into the node: Enum.Parse is
                        // case-sensitive here, and because the node is changed in place, the next
                        // save stores the upper-case form. For example, "set_analyze_state"
                        // becomes "SET_ANALYZE_STATE".
                        String command = result_node_data.Attributes[CLUE_ATTRIBUTES.COMMAND].Value.ToUpper();
                        result_node_data.Attributes[CLUE_ATTRIBUTES.COMMAND].Value = command;

                        Dictionary<String,CommandAttributes> temp_attr_table = new Dictionary<String, CommandAttributes>();
                        ACTION_COMMAND action_command_type;
                        try
                        {
                            action_command_type = (ACTION_COMMAND)System.Enum.Parse(typeof(ACTION_COMMAND), command); ;
                        }
                        catch (Exception ex)
                        {
                            // An unknown command name aborts parsing with an exception naming the
                            // enum type, so later clues are not built and ALL_CLUES_LOADED is not
                            // raised.
                            throw new Exception(typeof(ACTION_COMMAND) + "::::" + ex.Message);
                        }

                        if (_action_command_param_table.ContainsKey(action_command_type))
                        {
                            String[] attribute_names = _action_command_param_table[action_command_type];
                            foreach (string attr in attribute_names)
                            {
                                // Parameters missing from the node are left out of the table
                                // instead of being stored as empty, so readers of the attributes
                                // must check for the key.
                                XmlAttribute _attr_node = result_node_data.Attributes[attr];
                                if (_attr_node != null)
                                {
                                    string _attr_val = _attr_node.Value;
                                    CommandAttributes cmd_attrib = new CommandAttributes(attr, _attr_val);
                                    temp_attr_table.Add(attr, cmd_attrib);
                                }
                                
                            }
                        }

                        clue_config.addAction(action_command_type, temp_attr_table);
                    }
                }

                // The Clue is created only after every child block has been added to its config.
                Clue clue =  new Clue(clue_config);
                addClueToLIst(clue);
            }
        }
        // Raised even when the document has no clue nodes; in that case listeners receive it with
        // an empty clue_list.
        onCluesLoaded();
    }
    private void addClueToLIst(Clue clue)
    {
        _clues_list.Add(clue);
    }

    private void onCluesLoaded()
    {
        BaseEvent evt = new BaseEvent(CLUEMANAGER_EVENT.ALL_CLUES_LOADED.ToString());
        dispatchEvent(evt);
    }

    /// <summary>
    /// Appends a new data element to the results block of each clue node whose id matches. Its id
    /// is analyzed_state, its description is the text stored under analyze_char_state, and its uid
    /// is analyze_char_state. The same result is added to the config with uid "0", and then the
    /// whole document is saved.
    /// </summary>
    public void generateResultNode(ClueConfig clue_config)
    {
        XmlNodeList nodes = _clues_data.SelectNodes("//" + CLUE_TAG);
        if (nodes.Count > 0)
        {
            foreach (XmlNode node in nodes)
            {
                String _id = node.Attributes[CLUE_ATTRIBUTES.ID].Value;

                if(clue_config.id == _id)
                {
                    // The matching clue node must already have a results child, because the new
                    // data element is appended to it directly.
                    XmlNode results = node.SelectSingleNode(RESULTS_TAG);
                    XmlElement data = _clues_data.CreateElement(DATA_TAG);
                    XmlAttribute id =  _clues_data.CreateAttribute("id");
                    id.Value = clue_config.analyzed_state;
                    data.Attributes.Append(id);

                    XmlAttribute desc = _clues_data.CreateAttribute("description");
                    desc.Value = clue_config.clue_text_results[clue_config.analyze_char_state];
                    data.Attributes.Append(desc);

                    XmlAttribute uid = _clues_data.CreateAttribute("uid");
                    uid.Value = clue_config.analyze_char_state;
                    data.Attributes.Append(uid);

                    results.AppendChild(data);
                    clue_config.addResults(id.Value, desc.Value,"0");
                }
            }
        }

       
        // Writes the entire document, so every earlier unsaved change to other clues is written
        // too; this happens even when no node matched.
        FileIO.saveFileToUserProfile(_clues_data.OuterXml, "clues", String.Empty, Config.file_ext);
    }

    /// <summary>
    /// Copies the config's current states onto the first clue node with the same id, including each
    /// requirement's clue_state and time_required, then saves the whole document to the user
    /// profile.
    /// </summary>
    public void saveClueData(ClueConfig clue_config)
    {
        Dictionary<String, ForensicRequirementConfig> f_config = clue_config.required_items_to_analyze;
        XmlNodeList nodes = _clues_data.SelectNodes("//" + CLUE_TAG);
        if (nodes.Count > 0)
        {
            foreach (XmlNode node in nodes)
            {
                String _id = node.Attributes[CLUE_ATTRIBUTES.ID].Value;

                if (clue_config.id == _id)
                {
                    String analyze_state = node.Attributes[CLUE_ATTRIBUTES.ANALYZED_STATE].Value;
                    node.Attributes[CLUE_ATTRIBUTES.ANALYZED_STATE].Value = clue_config.analyzed_state;
                    // These four attributes are assigned without a presence check, so the node
                    // must already carry state, match_state and match_id. The three attributes
                    // below are only updated when present and are never added.
                    node.Attributes[CLUE_ATTRIBUTES.STATE].Value = clue_config.state.ToString();
                    node.Attributes[CLUE_ATTRIBUTES.MATCH_STATE].Value = clue_config.match_state.ToString();
                    node.Attributes[CLUE_ATTRIBUTES.MATCH_ID].Value = clue_config.match_id.ToString();

                    if (node.Attributes[CLUE_ATTRIBUTES.TIME_ELAPSED] != null)
                    {
                        node.Attributes[CLUE_ATTRIBUTES.TIME_ELAPSED].Value = clue_config.time_elapsed.ToString();
                    }

                    if (node.Attributes[CLUE_ATTRIBUTES.WARRANT_STATE] != null)
                    {
                        node.Attributes[CLUE_ATTRIBUTES.WARRANT_STATE].Value = clue_config.warrant_state.ToString();
                    }

                    if (node.Attributes[CLUE_ATTRIBUTES.ANALYZED_CHAR_STATE] != null)
                    {
                        node.Attributes[CLUE_ATTRIBUTES.ANALYZED_CHAR_STATE].Value = clue_config.analyze_char_state.ToString();
                    }

                    XmlNodeList required_items_nodes = node.SelectNodes(REQUIRED_ITEMS_TAG);
                    if (required_items_nodes != null && required_items_nodes.Count > 0)
                    {
                        foreach (XmlNode ritem_node in required_items_nodes)
                        {
                            // Each requirement node's id must be a key in the config's required
                            // items, or the dictionary lookup throws; this holds when the config
                            // was parsed from this same node.
                            String rId = ritem_node.Attributes[CLUE_ATTRIBUTES.ID].Value;
                            ForensicRequirementConfig requirement = f_config[rId];
                            ritem_node.Attributes[CLUE_ATTRIBUTES.CLUE_STATE].Value = requirement.clue_state;
                            ritem_node.Attributes[CLUE_ATTRIBUTES.TIME_REQUIRED].Value = requirement.time_required;
                        }
                    }

                    // Stops at the first match, unlike generateResultNode, which visits every
                    // matching node.
                    break;
                }
            }
        }

        FileIO.saveFileToUserProfile(_clues_data.OuterXml,"clues",String.Empty, Config.file_ext);
    }

    /// <summary>
    /// Scans the whole list and keeps the index of the last clue with the given id. Because slot
    /// starts at 0, an unknown id returns the first clue, and an empty list throws. For example,
    /// with ids a, b, a, getClue("a") returns index 2 and getClue("z") returns index 0.
    /// </summary>
    public Clue getClue(String clue_id)
    {
        int slot = 0;
        for(int i=0;i<clue_list.Count;i++)
        {
            Clue _clue = clue_list[i];
            if (_clue.config.id == clue_id)
            {
                slot = i;        
            }
        }
        return clue_list[slot];
    }
    /// <summary>
    /// For each clue whose instance_name matches an item in the player's CLUE inventory category,
    /// adds one if the clue's own state equals clue_state. Otherwise it adds one for each
    /// requirement whose clue_state text matches. A clue that matches several inventory items is
    /// counted once per matching item.
    /// </summary>
    public int getToBeAanalyzedCount(ANALYZE_STATE clue_state)
    {
        int count = 0;
        for (int i = 0; i < clue_list.Count; i++)
        {
            Clue _clue = clue_list[i];
            InventoryCategory _category = GameMain.player_data.player_inventory.getCategory(ITEM_CATEGORY.CLUE);
            if (_category != null)
            {
                Dictionary<string, InventoryItem> _inventory_items = _category.inventory;
                foreach (KeyValuePair<string, InventoryItem> item in _inventory_items)
                {
                    if (item.Value.item.instance_name == _clue.config.instance_name)
                    {
                        if (_clue.config.state == clue_state)
                        {
                            count++;
                        }
                        else
                        {
                            Dictionary<string, ForensicRequirementConfig> _req_table = _clue.config.required_items_to_analyze;
                            foreach (KeyValuePair<string, ForensicRequirementConfig> rKey in _req_table)
                            {
                                // Only the requirement side is upper-cased, so the enum name must
                                // itself be upper case to match. For example, the requirement
                                // texts "pending" and "Pending" both count for a value named
                                // PENDING, giving 2.
                                if (rKey.Value.clue_state.ToUpper() == clue_state.ToString())
                                {
                                    count++;
                                }
                            }
                        }
                    }

                }
            }
        }
        return count;
    }
    // Update is called once per frame
    void Update()
    {

    }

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
}
