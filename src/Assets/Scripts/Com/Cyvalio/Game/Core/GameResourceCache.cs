/*
 * Loads the game's static configuration from XML text assets in Resources into keyed caches and
 * loads three sets of animation frame textures, then announces completion through its event
 * dispatcher. Awake creates the empty caches. A later call to loadResources runs init, which
 * parses items, copies room scenes from the scene manager, then parses dialogue, characters,
 * logbook and map, fills the texture arrays, and last dispatches COMPLETE. Each XML parser keys
 * entries by their id attribute and throws on a repeated id, which stops init before the
 * completion event. Cache readers get copies of the dictionaries, while the texture arrays are
 * handed out directly.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Assets.Scripts.Com.Cyvalio.Game.Core;
using System;
using System.Xml;
using Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject;
namespace Assets.Scripts.Com.Cyvalio.Game.Core
{
    public class GameResourceCache : MonoBehaviour,IEventDisptacher
    {
        /// <summary>
        /// Carries out listener registration and dispatch for the IEventDisptacher methods at the
        /// end of the class; it is created in Awake from this component.
        /// </summary>
        private EventDispatcher _event_dispatcher;

        /// <summary>
        /// Keyed by the string form of each scene's id, and filled during init from the scene
        /// manager's int-keyed cache.
        /// </summary>
        private Dictionary<string, SceneConfig> _room_scene_cache;
        private Dictionary<string, DialogueConfig> _dialogue_cache;
        private Dictionary<string, CharacterConfig> _character_cache;
        private Dictionary<string, LogConfig> _log_cache;
        private Dictionary<string, MapConfig> _map_cache;

        /// <summary>
        /// Each cache getter builds a new shallow copy on every read. Adding or removing keys on
        /// the result leaves the cache unchanged, but the config objects inside are the same
        /// instances, so changes made to them reach every reader. Callers that look up repeatedly
        /// should keep one copy rather than reading the property each time.
        /// </summary>
        public Dictionary<string, SceneConfig> room_scene_cache
        {
            get { return new Dictionary<string, SceneConfig>(_room_scene_cache); }
        }
        public Dictionary<string, DialogueConfig> dialogue_cache
        {
            get { return new Dictionary<string, DialogueConfig>(_dialogue_cache); }
        }
        public Dictionary<string, CharacterConfig> character_cache
        {
            get { return new Dictionary<string, CharacterConfig>(_character_cache); }
        }
        public Dictionary<string, LogConfig> log_cache
        {
            get { return new Dictionary<string, LogConfig>(_log_cache); }
        }
                
        /// <summary>
        /// Backed by _item_cache, which is declared further down, and copied like the other caches.
        /// </summary>
        public Dictionary<string, Item> item_cache
        {
            get { return new Dictionary<string, Item>(_item_cache); }
        }
        
        /// <summary>
        /// The parsed documents stay referenced after init, while their source text assets are
        /// unloaded.
        /// </summary>
        private XmlDocument _item_list_xml;
        private XmlDocument _dialogue_list_xml;
        private XmlDocument _character_list_xml;
        private XmlDocument _log_list_xml;
        private XmlDocument _map_list_xml;
        
        /// <summary>
        /// Hold the raw arrays returned by Resources.LoadAll; the typed Texture arrays below are
        /// filled from them by casting each element.
        /// </summary>
        private UnityEngine.Object[] objects;
        private UnityEngine.Object[] objects_fr;
        private UnityEngine.Object[] objects_in;
        private Texture[] _ho_found_anim_tex;
        private Texture[] _forensic_found_anim_tex;
        private Texture[] _interactive_anim_tex;

        private Dictionary<string, Item> _item_cache;
        
        /// <summary>
        /// Returns the array itself, not a copy, so writing into it changes the frames every caller
        /// sees; it is null until loadResources has run.
        /// </summary>
        public Texture[] ho_found_anim_tex
        {
            get { return _ho_found_anim_tex; }
        }

        public Texture[] interactive_anim_tex
        {
            get { return _interactive_anim_tex; }
        }

        public Texture[] forensic_found_anim_tex
        {
            get { return _forensic_found_anim_tex; }
        }

        /// <summary>
        /// Unlike the other caches, this one has a setter, which stores the given dictionary itself
        /// rather than a copy; the getter still returns a copy.
        /// </summary>
        public Dictionary<string, MapConfig> map_cache
        {
            get
            {
                return new Dictionary<string, MapConfig>(_map_cache);
            }
            set
            {
                _map_cache = value;
            }
        }
        // Use this for initialization
        void Awake()
        {
            // Every cache must exist before loadResources runs, because init and the parsers add
            // to these dictionaries without creating them.
            _event_dispatcher = new EventDispatcher(this);
            _room_scene_cache = new Dictionary<string, SceneConfig>();
            _dialogue_cache = new Dictionary<string, DialogueConfig>();
            _character_cache = new Dictionary<string, CharacterConfig>();
            _item_cache = new Dictionary<string, Item>();
            _log_cache = new Dictionary<string, LogConfig>();
            _map_cache = new Dictionary<string, MapConfig>();
        }

        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }
        
        /**
         * init after the loader complete the loading process
         */
        private void init()
        {
             // Resources.Load returns null when no TextAsset with this name exists, and the .text
             // access then throws, so each of the five XML files must be present.
             TextAsset txt_item = (TextAsset)Resources.Load ("items",typeof(TextAsset));
             XmlDocument item_xml = new XmlDocument();
             // With no resolver, the parser does not fetch external DTDs or entities referenced by
             // the XML; each document below gets the same setting.
             item_xml.XmlResolver = null;
             item_xml.LoadXml(txt_item.text);
             _item_list_xml = item_xml;
             processItemXml(_item_list_xml);
             // The parsed XmlDocument holds everything needed, so the text asset is released right
             // after parsing.
             Resources.UnloadAsset(txt_item);
            
            // Reads the scene manager's cache as it is at this moment, so that cache must already
            // be filled; scenes added to it later are not copied in. Dictionary.Add throws
            // ArgumentException if two scenes produce the same id string.
            foreach(KeyValuePair<int, SceneConfig> room_data in Main.scene_manager.scene_cache)
            { 
                string id = room_data.Value.id.ToString();
                if(!string.IsNullOrEmpty(id))
                {
                    _room_scene_cache.Add(id,room_data.Value);
                }
            }
	        TextAsset txt_dialogue = (TextAsset)Resources.Load ("dialogue",typeof(TextAsset));
            XmlDocument dialogue_xml = new XmlDocument();
            dialogue_xml.XmlResolver = null;
            dialogue_xml.LoadXml(txt_dialogue.text);
            _dialogue_list_xml = dialogue_xml;
            processDialogueXml(_dialogue_list_xml);
            Resources.UnloadAsset(txt_dialogue);
	
            TextAsset txt_character = (TextAsset)Resources.Load ("characters",typeof(TextAsset));
             XmlDocument character_xml = new XmlDocument();
             character_xml.XmlResolver = null;
             character_xml.LoadXml(txt_character.text);
             _character_list_xml = character_xml;
             procesCharacterXml(_character_list_xml);
             Resources.UnloadAsset(txt_character);

             TextAsset txt_logbook = (TextAsset)Resources.Load ("logbook",typeof(TextAsset));
             XmlDocument log_book_xml = new XmlDocument();
             log_book_xml.XmlResolver = null;
             log_book_xml.LoadXml(txt_logbook.text);
             _log_list_xml = log_book_xml;
             procesLogbookXml(_log_list_xml);
             Resources.UnloadAsset(txt_logbook);


             TextAsset txt_map = (TextAsset)Resources.Load ("map",typeof(TextAsset));
             XmlDocument map_data_xml = new XmlDocument();
             map_data_xml.XmlResolver = null;
             map_data_xml.LoadXml(txt_map.text);
             _map_list_xml = map_data_xml;
             processMapXml(_map_list_xml);
             Resources.UnloadAsset(txt_map);

             // LoadAll gathers every Texture under the AnimHoFound folder in Resources, and an
             // empty folder gives a zero-length array. The loop copies each element into a typed
             // Texture array so callers can index frames without casting; the two blocks below do
             // the same for their folders.
             objects = Resources.LoadAll("AnimHoFound", typeof(Texture));
             _ho_found_anim_tex = new Texture[objects.Length];
             for (int i=0;i<objects.Length;i++) {
                _ho_found_anim_tex[i] = (Texture) objects[i];
             }

              objects_in = Resources.LoadAll("AnimHintCircle", typeof(Texture));
             _interactive_anim_tex = new Texture[objects_in.Length];
             for (int i=0;i<objects_in.Length;i++) {
                _interactive_anim_tex[i] = (Texture) objects_in[i];
             }
             
             objects_fr = Resources.LoadAll("AnimForensicFound", typeof(Texture));
             _forensic_found_anim_tex = new Texture[objects_fr.Length];
             for (int i=0;i<objects_fr.Length;i++) {
                 _forensic_found_anim_tex[i] = (Texture) objects_fr[i];
             }

            // Reached only when every step above has finished without throwing; a duplicate id or
            // a missing file leaves the caches partly filled and sends no COMPLETE event.
            onLoadComplete();
        }
        
        /// <summary>
        /// Builds a CharacterConfig from the id, label and instance attributes of each child of
        /// /root/characters. Comment nodes are skipped. Every other child must carry all three
        /// attributes, since a missing one gives a null attribute and the .Value access throws. A
        /// second element with an id already cached throws InvalidOperationException naming that
        /// id.
        /// </summary>
        private void procesCharacterXml(XmlDocument _character_list_xml)
        {
            // SelectSingleNode returns null when the file has no /root/characters element, and
            // reading ChildNodes then throws; the other parsers behave the same for their root
            // paths.
            XmlNode character_root_node = _character_list_xml.SelectSingleNode("/root/characters");
            XmlNodeList character_nodes = character_root_node.ChildNodes;
            foreach(XmlNode node in character_nodes )
            {
                if (node.NodeType != XmlNodeType.Comment)
                {
                    String id = node.Attributes["id"].Value;
                    string label=node.Attributes["label"].Value;
                    string instance=node.Attributes["instance"].Value;
                    CharacterConfig character_data = new CharacterConfig(id,label,instance);
                    if(!_character_cache.ContainsKey(id))
                    {
                        _character_cache.Add(id,character_data);
                    }
                    else
                    {
                        throw new InvalidOperationException ("Duplicate values found in characters.xml for the character:" + id + ".");
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as the character parser for /root/logs, reading id and text
        /// into a LogConfig.
        /// </summary>
        private void procesLogbookXml(XmlDocument _log_list_xml)
        {
            XmlNode logs_root_node = _log_list_xml.SelectSingleNode("/root/logs");
            XmlNodeList log_nodes = logs_root_node.ChildNodes;
            foreach (XmlNode node in log_nodes)
            {
                if (node.NodeType != XmlNodeType.Comment)
                {
                    String id = node.Attributes["id"].Value;
                    string text = node.Attributes["text"].Value;
                    LogConfig log_data = new LogConfig(id, text);
                    if (!_log_cache.ContainsKey(id))
                    {
                        _log_cache.Add(id, log_data);
                    }
                    else
                    {
                        throw new InvalidOperationException("Duplicate values found in logbook.xml for the dialogue:" + id + ".");
                    }

                }
            }
        }

        /// <summary>
        /// Reads each /root/dialogues child into a DialogueConfig. id, character, text and
        /// Play_Next_Dialogue are required, and Play_Next_Dialogue must match that exact
        /// capitalization, since XML attribute names are case sensitive.
        /// </summary>
        private void processDialogueXml(XmlDocument _dialogue_list_xml)
        {
            XmlNode dialogue_root_node = _dialogue_list_xml.SelectSingleNode("/root/dialogues");
            XmlNodeList dialogue_nodes = dialogue_root_node.ChildNodes;
            foreach(XmlNode node in dialogue_nodes )
            {
                if (node.NodeType != XmlNodeType.Comment)
                {
                    String id = node.Attributes["id"].Value;
                    string character=node.Attributes["character"].Value;
                    string text=node.Attributes["text"].Value;
                    string play_next=node.Attributes["Play_Next_Dialogue"].Value;
                    // type is the only optional attribute in these parsers: when it is absent, the
                    // config gets an empty string instead of a thrown exception.
                    string type_value = string.Empty;
                    if(node.Attributes["type"] != null)
                    {
                        type_value = node.Attributes["type"].Value;
                    }
                    DialogueConfig dialogue_data = new DialogueConfig(id,character,text,play_next,type_value);
                    if(!_dialogue_cache.ContainsKey(id))
                    {
                        _dialogue_cache.Add(id,dialogue_data);
                    }
                    else
                    {
                        throw new InvalidOperationException ("Duplicate values found in dialogue.xml for the dialogue:" + id + ".");
                    }
                   
                }
            }
        }

        
        /// <summary>
        /// Items come from /root/items, each with five required attributes: id, label, category,
        /// sub_category and instance. Before loadResources has run, every getItemById lookup
        /// returns null.
        /// </summary>
        private void processItemXml(XmlDocument _item_list_xml)
        {
            XmlNode item_root_node = _item_list_xml.SelectSingleNode("/root/items");
            XmlNodeList item_nodes = item_root_node.ChildNodes;
            foreach (XmlNode node in item_nodes)
            {
                if (node.NodeType != XmlNodeType.Comment)
                {
                    String id = node.Attributes["id"].Value;
                    string label = node.Attributes["label"].Value;
                    string category = node.Attributes["category"].Value;
                    string sub_category = node.Attributes["sub_category"].Value;
                    string instance = node.Attributes["instance"].Value;

                    Item item_data = new Item(id, label, category, sub_category, instance);
                    if (!_item_cache.ContainsKey(id))
                    {
                        _item_cache.Add(id, item_data);

                    }
                    else
                    {
                        throw new InvalidOperationException("Duplicate values found in items.xml for the item:" + id + ".");
                    }

                }
            }
        }
        

        /// <summary>
        /// Rooms for the map come from /root/rooms and are keyed by id into MapConfig, built from
        /// the id, label and instance attributes.
        /// </summary>
        private void processMapXml(XmlDocument map_xml)
        {
            XmlNode map_root_node = map_xml.SelectSingleNode("/root/rooms");
            XmlNodeList map_nodes = map_root_node.ChildNodes;
            foreach (XmlNode node in map_nodes)
            {
                if (node.NodeType != XmlNodeType.Comment)
                {
                    String id = node.Attributes["id"].Value;
                    string label = node.Attributes["label"].Value;
                    string instance = node.Attributes["instance"].Value;
                    MapConfig map_config = new MapConfig(id, label, instance);
                    if (!_map_cache.ContainsKey(id))
                    {
                        _map_cache.Add(id, map_config);
                    }
                    else
                    {
                        throw new InvalidOperationException("Duplicate values found in map.xml for the room:" + id + ".");
                    }
                }
            }
        }
        

        private void onLoadComplete()
        {
            // Listeners receive this cache under currentTarget, so one handler can tell which
            // dispatcher completed.
            Hashtable values = new Hashtable();
            values["currentTarget"] = this;
            BaseEvent evt = new BaseEvent(CUSTOM_EVENT.COMPLETE.ToString(), values);
            _event_dispatcher.dispatchEvent(evt);
        }
        
        /// <summary>
        /// The public entry point for loading. Call it once after Awake, since a second call finds
        /// the item ids already cached and throws.
        /// </summary>
        public void loadResources()
        {
           init();
          
        }

        /// <summary>
        /// Returns null for an unknown id rather than throwing; a null id makes ContainsKey throw
        /// ArgumentNullException.
        /// </summary>
        public Item getItemById(string id)
        {
            Item item = null;
            if(_item_cache.ContainsKey(id))
            {
                item = _item_cache[id];
            }
            return item;
        }
       
        /// <summary>
        /// The four interface methods forward straight to the internal dispatcher, so listeners
        /// added here receive COMPLETE.
        /// </summary>
        public  void addEventListener(string type, EventListenerDelegate listener, Hashtable values = null)
        {
            _event_dispatcher.addEventListener(type, listener, values);
        }
        public void dispatchEvent(BaseEvent evt)
        {
            _event_dispatcher.dispatchEvent(evt);
        }
        public  void clearListeners()
        {
            _event_dispatcher.clearListeners();
        }
        public void removeEventListener(string type, EventListenerDelegate listener)
        {
            _event_dispatcher.removeEventListener(type, listener);
        }
    }
}
