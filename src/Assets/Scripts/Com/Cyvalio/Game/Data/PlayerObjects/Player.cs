using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;
using Assets.Scripts.Com.Cyvalio.Game.Core;

namespace Assets.Scripts.Com.Cyvalio.Game.Data.PlayerObjects
{
	public class Player : IEventDisptacher
	{
		private string _user_name;

		private string _difficulty_mode;

		private string _at_location;

		private string _saved_log_id;

		private string _saved_print_id;

		private string _has_logged_in;

		private string _warrant_issued;

		private string _loading_anim_complete;

		private string _back_story_played;

		private string _last_visited_location;

		private string _suspect_guilty_id;

		private string _is_tutorial_clue_collected;

		private string _next_tutorial_location;

		private string _is_location_tutorial_on;

		private float _game_volume = 1f;

		private Dictionary<string, string> _unlocked_location_id;

		private Dictionary<string, LocationConfig> _location_cache;
		
		private XmlDocument _player_profile_xml;

		private EventDispatcher _event_dispatcher;

		private PlayerInventory _player_inventory;

		private float _time_elapsed;

		private string _warrant_timer;

		private string _isPurchased;

		private string _price_label;
		
		public List<int> loc_unlocked_in_order;

		private List<string> str_list;

		private List<string> _log_list;

		private List<string> _clues_print_order;
		
		public Player()
		{
			this._player_profile_xml = new XmlDocument();
			this._unlocked_location_id = new Dictionary<string, string>();
			this._location_cache = new Dictionary<string, LocationConfig>();
            this.loc_unlocked_in_order = new List<int>();
			this.str_list = new List<string>();
			this._log_list = new List<string>();
			this._clues_print_order = new List<string>();
			this._player_inventory = new PlayerInventory();
			this._event_dispatcher = new EventDispatcher(this);
			this.init();
		}

		public string user_name
		{
			get
			{
				return this._user_name;
			}
		}

		public string difficulty_mode
		{
			get
			{
				return this._difficulty_mode;
			}
		}

		public string has_logged_in
		{
			get
			{
				return this._has_logged_in;
			}
		}

		public string loading_anim_complete
		{
			get
			{
				return this._loading_anim_complete;
			}
		}

		public string last_visited_location
		{
			get
			{
				return this._last_visited_location;
			}
		}

		public string back_story_played
		{
			get
			{
				return this._back_story_played;
			}
		}

		public string warrant_ui
		{
			get
			{
				return this._warrant_issued;
			}
		}

		public int time_elapsed
		{
			get
			{
				// Rounds the seconds down, for example 12.9 s gives 12. The value is only measured
				// once, when the profile loads.
				return (int)Math.Floor((double)this._time_elapsed);
			}
		}

		public string warrant_timer
		{
			get
			{
				return this._warrant_timer;
			}
			set
			{
				this._warrant_timer = value;
				this.saveUserData();
			}
		}

		public float game_volume
		{
			get
			{
				return this._game_volume;
			}
			set
			{
				// This value is not part of the profile XML, so it is not saved and goes back to 1
				// on every new Player.
				this._game_volume = value;
			}
		}

		public string next_tutorial_location
		{
			get
			{
				return this._next_tutorial_location;
			}
			set
			{
				this._next_tutorial_location = value;
				this.saveUserData();
			}
		}

		public string is_tutorial_location_on
		{
			get
			{
				return this._is_location_tutorial_on;
			}
			set
			{
				this._is_location_tutorial_on = value;
				this.saveUserData();
			}
		}

		public string is_tutorial_clue_collected
		{
			get
			{
				return this._is_tutorial_clue_collected;
			}
			set
			{
				this._is_tutorial_clue_collected = value;
				this.saveUserData();
			}
		}

		public string suspect_guilty_id
		{
			get
			{
				return this._suspect_guilty_id;
			}
			set
			{
				this._suspect_guilty_id = value;
				this.saveUserData();
			}
		}

		public string isPurchased
		{
			get
			{
				return this._isPurchased;
			}
			set
			{
				this._isPurchased = value;
				this.saveUserData();
			}
		}

		public string PriceText
		{
			get
			{
				return this._price_label;
			}
			set
			{
				this._price_label = value;
				this.saveUserData();
			}
		}

		public string at_location
		{
			get
			{
				return this._at_location;
			}
			set
			{
				// Changes only the field. saveUserData never writes at_location, so this change is
				// not saved.
				this._at_location = value;
			}
		}

		public List<string> log_list
		{
			get
			{
				return this._log_list;
			}
		}

		public List<string> clue_print_order
		{
			get
			{
				return this._clues_print_order;
			}
		}

		public Dictionary<string, string> unlocked_location_id
		{
			get
			{
				return this._unlocked_location_id;
			}
		}

		public Dictionary<string, LocationConfig> location_cache
		{
			get
			{
				return this._location_cache;
			}
		}

		public PlayerInventory player_inventory
		{
			get
			{
				return this._player_inventory;
			}
		}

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

		private void init()
		{
			TextAsset textAsset = (TextAsset)Resources.Load("playerDefault", typeof(TextAsset));
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(textAsset.text);
			Resources.UnloadAsset(textAsset);
			if (FileIO.fileExistsInUserStreamingAssets("user_profile", "Users", Config.file_ext))
			{
				string source = FileIO.loadXmlDataFromUserProfile("user_profile", string.Empty, Config.file_ext);
				this._player_profile_xml.LoadXml(source);
			}
			else
			{
				// Order matters here. setDefaultSettings fills the fields and the location cache,
				// which generateDefaultPlayerData then copies into the new XML. The file must
				// exist before the inventory is seeded.
				this._player_profile_xml = this.getDefaultTemplate();
				this.setDefaultSettings();
				// The player element is imported without its children (deep = false), so only its
				// attributes come from the default asset. Every child element is created again
				// below.
				this.generateDefaultPlayerData(xmlDocument);
				FileIO.saveFileToUserProfile(this._player_profile_xml.OuterXml, "user_profile", string.Empty, Config.file_ext);
				this.addDefaultForensicItemsToInventory();
				if (Config.isInTestingMode())
				{
					this.addDefaultClueToInventory();
				}
			}
			this.processUserProfileXml(this._player_profile_xml);
            // Runs on every load, after the profile is read. On a fresh profile the print list was
            // just emptied and "100" is added here, so the list always holds "100". An existing
            // profile that already lists it is not saved again.
            saveCLuePrintOrder("100");
		}

		private void addDefaultClueToInventory()
		{
			this._player_inventory.addItemToUserInventory("7", 1u);
			this._player_inventory.addItemToUserInventory("8", 1u);
			this._player_inventory.addItemToUserInventory("9", 1u);
			this._player_inventory.addItemToUserInventory("10", 1u);
			this._player_inventory.addItemToUserInventory("11", 1u);
			this._player_inventory.addItemToUserInventory("12", 1u);
			this._player_inventory.addItemToUserInventory("13", 1u);
			this._player_inventory.addItemToUserInventory("15", 1u);
			this._player_inventory.addItemToUserInventory("16", 1u);
			this._player_inventory.addItemToUserInventory("17", 1u);
			this._player_inventory.addItemToUserInventory("18", 1u);
			this._player_inventory.addItemToUserInventory("19", 1u);
			this._player_inventory.addItemToUserInventory("20", 1u);
			this._player_inventory.addItemToUserInventory("21", 1u);
			this._player_inventory.addItemToUserInventory("22", 1u);
			this._player_inventory.addItemToUserInventory("23", 1u);
			this._player_inventory.addItemToUserInventory("24", 1u);
		}

		private void addDefaultForensicItemsToInventory()
		{
			// Forensic items get the ids "1" to "5". Each gets 2 units, or 50 in testing mode.
			for (int i = 0; i < 5; i++)
			{
				string text = (i + 1).ToString();
				if (Config.isInTestingMode())
				{
					this._player_inventory.addItemToUserInventory(text, 50u);
				}
				else
				{
					this._player_inventory.addItemToUserInventory(text, 2u);
				}
			}
		}

		private void processUserProfileXml(XmlDocument _player_profile_xml)
		{
			XmlNode xmlNode = _player_profile_xml.SelectSingleNode("root/player");
			this._user_name = xmlNode.Attributes["name"].Value;
			this._difficulty_mode = xmlNode.Attributes["difficulty_mode"].Value;
			this._at_location = xmlNode.Attributes["at_location"].Value;
			this._saved_log_id = xmlNode.Attributes["log_id"].Value;
			// An empty attribute keeps the list the constructor created. Splitting "" would give
			// one empty entry instead.
			if (this._saved_log_id != string.Empty)
			{
				string[] array = this._saved_log_id.Split(new char[]
				{
					','
				});
				this._log_list = new List<string>(array);
			}
			this._saved_print_id = xmlNode.Attributes["clue_print_order"].Value;
			if (this._saved_print_id != string.Empty)
			{
				string[] array2 = this._saved_print_id.Split(new char[]
				{
					','
				});
				this._clues_print_order = new List<string>(array2);
			}
			this._has_logged_in = xmlNode.Attributes["has_logged_in"].Value;
			this._warrant_issued = xmlNode.Attributes["warrant_ui"].Value;
			this._last_visited_location = xmlNode.Attributes["last_scene_visited"].Value;
			this._loading_anim_complete = xmlNode.Attributes["loading_anim_complete"].Value;
			this._back_story_played = xmlNode.Attributes["back_story_played"].Value;
			string value = xmlNode.Attributes["unlocked_locations"].Value;
			string[] array3 = value.Split(new char[]
			{
				','
			});
			List<string> list = new List<string>(array3);
			this.str_list = list;
			this._unlocked_location_id = new Dictionary<string, string>();
			for (int i = 0; i < list.Count; i++)
			{
				string text = list[i];
				string[] array4 = text.Split(new char[]
				{
					'|'
				});
				// Each entry has the form "id|state", for example "3|UNLOCKED". An entry with no
				// '|' makes array4[1] throw, and that includes the single "" you get from an empty
				// attribute. Duplicate ids keep their first state.
				if (!this._unlocked_location_id.ContainsKey(array4[0]))
				{
					this._unlocked_location_id.Add(array4[0], array4[1]);
                    // The id must be an integer string, or int.Parse throws. Order follows the
                    // saved attribute, not the numeric value.
                    addLocationInorder(int.Parse(array4[0]));
				}
			}
			XmlNode xmlNode2 = xmlNode.SelectSingleNode("suspect_guilty");
			this._suspect_guilty_id = xmlNode2.InnerText;
			XmlNode xmlNode3 = xmlNode.SelectSingleNode("is_purchased");
			this._isPurchased = xmlNode3.InnerText;
			XmlNode xmlNode4 = xmlNode.SelectSingleNode("price_label");
			this._price_label = xmlNode4.InnerText;
			XmlNode xmlNode5 = xmlNode.SelectSingleNode("warrant_timer");
			this._warrant_timer = xmlNode5.InnerText;
			XmlNode xmlNode6 = xmlNode.SelectSingleNode("time");
			string inputText = xmlNode6.InnerText;
			// "0" marks a profile that has never run. The first load stamps it with the current
			// time, so the elapsed time starts at about 0 seconds.
			if (inputText == "0")
			{
				xmlNode6.InnerText = this.getCurrentTimeString();
				inputText = xmlNode6.InnerText;
			}
			// The time is written in the invariant round-trip form, so it reads back whatever the
			// culture is now.
			DateTime dateTime = this.parseTime(inputText);
			DateTime now = DateTime.Now;
			TimeSpan timeSpan = now - dateTime;
			// A stamp in the future, for example after a clock change, gives a negative span.
			// _time_elapsed then stays at its previous value, which is 0 on a fresh object.
			float time_elapsed = (float)timeSpan.TotalSeconds;
			if (time_elapsed > 0f)
			{
				Player player = this;
				TimeSpan timeSpan2 = now - dateTime;
				player._time_elapsed = (float)timeSpan2.TotalSeconds;
			}
			XmlNode xmlNode7 = xmlNode.SelectSingleNode("clue_tutorial");
			this._is_tutorial_clue_collected = xmlNode7.InnerText;
			XmlNode xmlNode8 = xmlNode.SelectSingleNode("next_loc_tutorial");
			this._next_tutorial_location = xmlNode8.InnerText;
			XmlNode xmlNode9 = xmlNode.SelectSingleNode("location_tutorial_on");
			this._is_location_tutorial_on = xmlNode9.InnerText;
			XmlNodeList xmlNodeList = xmlNode.SelectNodes("location_state");
			foreach (XmlNode xmlNode10 in xmlNodeList)
			{
				string id = xmlNode10.Attributes["id"].Value;
				string instance_name = xmlNode10.Attributes["instance"].Value;
				string state = xmlNode10.Attributes["state"].Value;
				LocationConfig config = new LocationConfig(id, state, instance_name);
				this.saveLocationState(instance_name, config);
			}
		}

		private void setDefaultSettings()
		{
			this._user_name = "Player";
			this._difficulty_mode = "1";
			this._at_location = "police_station";
			this._saved_log_id = "33";
			this._saved_print_id = "100";
			if (Config.isInTestingMode())
			{
				this._has_logged_in = "1";
				this._loading_anim_complete = "1";
				this._back_story_played = "1";
				this._warrant_issued = "0";
			}
			else
			{
				this._has_logged_in = "0";
				this._loading_anim_complete = "0";
				this._back_story_played = "0";
				this._warrant_issued = "0";
			}
			// Location 1 always starts unlocked. addLocationInorder keeps the order list in step
			// with the dictionary.
			this._unlocked_location_id.Add("1", "UNLOCKED");
            addLocationInorder(1);
			this._is_tutorial_clue_collected = "false";
			this._next_tutorial_location = "NONE";
			this._is_location_tutorial_on = "false";
			if (Config.isInTestingMode())
			{
				this._unlocked_location_id.Add("2", "UNLOCKED");
                addLocationInorder(2);
				this._unlocked_location_id.Add("3", "UNLOCKED");
                addLocationInorder(3);
				this._unlocked_location_id.Add("4", "UNLOCKED");
                addLocationInorder(4);
				this._unlocked_location_id.Add("6", "UNLOCKED");
                addLocationInorder(6);
				this._unlocked_location_id.Add("5", "UNLOCKED");
                addLocationInorder(5);
			}
			// Every scene in the scene manager's cache gets a location state keyed by its instance
			// name. The scene cache must be filled before a new profile is created.
			foreach (KeyValuePair<int, SceneConfig> keyValuePair in Main.scene_manager.scene_cache)
			{
				ROOM_STATE room_STATE = ROOM_STATE.LOCKED;
				if (Config.isInTestingMode())
				{
					room_STATE = ROOM_STATE.ENTERED_ROOM;
				}
				LocationConfig config = new LocationConfig(keyValuePair.Value.id.ToString(), room_STATE.ToString(), keyValuePair.Value.instance_name);
				this.saveLocationState(keyValuePair.Value.instance_name, config);
			}
		}

		private XmlDocument getDefaultTemplate()
		{
			XmlDocument xmlDocument = new XmlDocument();
			XmlNode newChild = xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
			xmlDocument.AppendChild(newChild);
			XmlElement newChild2 = xmlDocument.CreateElement("root");
			xmlDocument.AppendChild(newChild2);
			return xmlDocument;
		}

		private void generateDefaultPlayerData(XmlDocument player_def_xml)
		{
			XmlNode xmlNode = player_def_xml.SelectSingleNode("root/player");
			XmlNode node = this._player_profile_xml.ImportNode(xmlNode, false);
			this._player_profile_xml.DocumentElement.AppendChild(node);
			XmlAttribute xmlAttribute = node.Attributes["name"];
			xmlAttribute.Value = this._user_name;
			XmlAttribute xmlAttribute2 = node.Attributes["difficulty_mode"];
			xmlAttribute2.Value = this._difficulty_mode;
			XmlAttribute xmlAttribute3 = node.Attributes["at_location"];
			xmlAttribute3.Value = this._at_location;
			XmlAttribute xmlAttribute4 = node.Attributes["log_id"];
			// The log and print lists are emptied here, so a new profile saves empty lists. The
			// "33" and "100" set in setDefaultSettings are not written from these fields.
			this._log_list = new List<string>();
			string value = string.Join(",", this._log_list.ToArray());
			xmlAttribute4.Value = value;
			XmlAttribute xmlAttribute5 = node.Attributes["clue_print_order"];
			this._clues_print_order = new List<string>();
			string value2 = string.Join(",", this._clues_print_order.ToArray());
			xmlAttribute5.Value = value2;
			XmlAttribute xmlAttribute6 = node.Attributes["has_logged_in"];
			xmlAttribute6.Value = this._has_logged_in;
			XmlAttribute xmlAttribute7 = node.Attributes["loading_anim_complete"];
			xmlAttribute7.Value = this._loading_anim_complete;
			XmlAttribute xmlAttribute8 = node.Attributes["back_story_played"];
			xmlAttribute8.Value = this._back_story_played;
			XmlAttribute xmlAttribute9 = node.Attributes["warrant_ui"];
			xmlAttribute9.Value = this._warrant_issued;
			XmlNode xmlNode2 = this._player_profile_xml.CreateElement("time");
			xmlNode2.InnerText = "0";
			node.AppendChild(xmlNode2);
			XmlNode xmlNode3 = this._player_profile_xml.CreateElement("clue_tutorial");
			xmlNode3.InnerText = this._is_tutorial_clue_collected.ToString();
			node.AppendChild(xmlNode3);
			XmlNode xmlNode4 = this._player_profile_xml.CreateElement("next_loc_tutorial");
			xmlNode4.InnerText = this._next_tutorial_location.ToString();
			node.AppendChild(xmlNode4);
			XmlNode xmlNode5 = this._player_profile_xml.CreateElement("location_tutorial_on");
			xmlNode5.InnerText = this._is_location_tutorial_on.ToString();
			node.AppendChild(xmlNode5);
			foreach (KeyValuePair<string, LocationConfig> keyValuePair in this._location_cache)
			{
				XmlNode xmlNode6 = this._player_profile_xml.CreateElement("location_state");
				XmlAttribute xmlAttribute10 = xmlNode6.OwnerDocument.CreateAttribute("id");
				xmlAttribute10.Value = keyValuePair.Value.id;
				xmlNode6.Attributes.Append(xmlAttribute10);
				XmlAttribute xmlAttribute11 = xmlNode6.OwnerDocument.CreateAttribute("state");
				xmlAttribute11.Value = keyValuePair.Value.state;
				xmlNode6.Attributes.Append(xmlAttribute11);
				XmlAttribute xmlAttribute12 = xmlNode6.OwnerDocument.CreateAttribute("instance");
				xmlAttribute12.Value = keyValuePair.Value.instance_name;
				xmlNode6.Attributes.Append(xmlAttribute12);
				node.AppendChild(xmlNode6);
			}
			XmlAttribute xmlAttribute13 = node.Attributes["unlocked_locations"];
			this.str_list = new List<string>();
			foreach (KeyValuePair<string, string> keyValuePair2 in this.unlocked_location_id)
			{
				string item = keyValuePair2.Key.ToString() + "|" + keyValuePair2.Value.ToString();
				this.str_list.Add(item);
			}
			string value3 = string.Join(",", this.str_list.ToArray());
			xmlAttribute13.Value = value3;
			XmlNode xmlNode7 = this._player_profile_xml.CreateElement("suspect_guilty");
			if (Config.isInTestingMode())
			{
				xmlNode7.InnerText = "NONE";
			}
			else
			{
				xmlNode7.InnerText = "NONE";
			}
			node.AppendChild(xmlNode7);
			XmlNode xmlNode8 = this._player_profile_xml.CreateElement("is_purchased");
			xmlNode8.InnerText = string.Empty;
			node.AppendChild(xmlNode8);
			XmlNode xmlNode9 = this._player_profile_xml.CreateElement("price_label");
			xmlNode9.InnerText = string.Empty;
			node.AppendChild(xmlNode9);
			XmlNode xmlNode10 = this._player_profile_xml.CreateElement("warrant_timer");
			// A new profile starts the warrant timer at 900.
			xmlNode10.InnerText = 900.ToString();
			node.AppendChild(xmlNode10);
		}

        public void addLocationInorder(int val)
        {
            // Ignores duplicates, so each location id appears once, in the order it was first
            // unlocked.
            if (!loc_unlocked_in_order.Contains(val))
                loc_unlocked_in_order.Add(val);
        }

		public void saveLastVisitedLocation(string val)
		{
			this._last_visited_location = val;
			this.saveUserData();
		}

		public void saveloginComplete(string val)
		{
			this._has_logged_in = val;
			this.saveUserData();
		}

		public void saveBackStoryComplete(string val)
		{
			this._back_story_played = val;
			this.saveUserData();
		}

		public void saveLoadingComplete(string val)
		{
			this._loading_anim_complete = val;
			this.saveUserData();
		}

		public void saveWarrantUIComplete(string val)
		{
			this._warrant_issued = val;
			this.saveUserData();
		}

		public void saveUserName(string name)
		{
			this._user_name = name;
			this.saveUserData();
		}

		public void saveLocationState(string instance_name, LocationConfig config)
		{
			// A first insert only fills the cache and does not save. This keeps
			// processUserProfileXml and setDefaultSettings from writing the file while the profile
			// is still being built. Only a replacement saves.
			if (!this._location_cache.ContainsKey(instance_name))
			{
				this._location_cache.Add(instance_name, config);
			}
			else
			{
				this._location_cache[instance_name] = config;
				this.saveUserData();
			}
		}

		public void saveLogId(string id)
		{
			// A duplicate id is ignored and does not trigger a save.
			if (!this._log_list.Contains(id))
			{
				this._log_list.Add(id);
				this.saveUserData();
			}
		}

		public void saveCLuePrintOrder(string id)
		{
			if (!this._clues_print_order.Contains(id))
			{
				this._clues_print_order.Add(id);
				this.saveUserData();
			}
		}

		private string getCurrentTimeString()
		{
			DateTime now = DateTime.Now;
			return now.ToString("o", CultureInfo.InvariantCulture);
		}

		private DateTime parseTime(string text)
		{
			// Profiles saved before the round-trip form hold the time in the culture they were
			// saved in, which is read as the current one.
			DateTime time;
			if (DateTime.TryParseExact(text, "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out time))
			{
				return time;
			}
			return DateTime.Parse(text);
		}

		/// <summary>
		/// Writes every field from memory into the XML and then writes the file. A field left null
		/// here cannot be set as an attribute value or InnerText.
		/// </summary>
		private void saveUserData()
		{
			XmlNode xmlNode = this._player_profile_xml.SelectSingleNode("root/player");
			xmlNode.Attributes["log_id"].Value = string.Join(",", this._log_list.ToArray());
			xmlNode.Attributes["clue_print_order"].Value = string.Join(",", this._clues_print_order.ToArray());
			xmlNode.Attributes["name"].Value = this._user_name;
			xmlNode.Attributes["loading_anim_complete"].Value = this._loading_anim_complete;
			xmlNode.Attributes["has_logged_in"].Value = this._has_logged_in;
			xmlNode.Attributes["back_story_played"].Value = this._back_story_played;
			xmlNode.Attributes["warrant_ui"].Value = this._warrant_issued;
			xmlNode.Attributes["last_scene_visited"].Value = this._last_visited_location;
			// Writes str_list as it is, not the dictionary. Anything that changes
			// _unlocked_location_id directly must rebuild str_list through convertToList, or the
			// change is lost on save.
			xmlNode.Attributes["unlocked_locations"].Value = string.Join(",", this.str_list.ToArray());
			XmlNode xmlNode2 = xmlNode.SelectSingleNode("suspect_guilty");
			xmlNode2.InnerText = this._suspect_guilty_id;
			XmlNode xmlNode3 = xmlNode.SelectSingleNode("is_purchased");
			xmlNode3.InnerText = this._isPurchased;
			XmlNode xmlNode4 = xmlNode.SelectSingleNode("price_label");
			xmlNode4.InnerText = this._price_label;
			XmlNode xmlNode5 = xmlNode.SelectSingleNode("warrant_timer");
			xmlNode5.InnerText = this._warrant_timer;
			// This call writes the file itself as well, so a full save writes the file twice.
			this.saveTimeElapsed();
			XmlNode xmlNode6 = xmlNode.SelectSingleNode("clue_tutorial");
			xmlNode6.InnerText = this._is_tutorial_clue_collected;
			XmlNode xmlNode7 = xmlNode.SelectSingleNode("next_loc_tutorial");
			xmlNode7.InnerText = this._next_tutorial_location;
			XmlNode xmlNode8 = xmlNode.SelectSingleNode("location_tutorial_on");
			xmlNode8.InnerText = this._is_location_tutorial_on;
			foreach (KeyValuePair<string, LocationConfig> keyValuePair in this._location_cache)
			{
				// A location added by saveLocationState after the profile was built has no
				// location_state element yet, so one is made for it here.
				string xpath = "root/player/location_state [@instance='" + keyValuePair.Value.instance_name + "']";
				XmlNode xmlNode9 = this._player_profile_xml.SelectSingleNode(xpath);
				if (xmlNode9 == null)
				{
					XmlElement xmlElement = this._player_profile_xml.CreateElement("location_state");
					xmlElement.SetAttribute("id", string.Empty);
					xmlElement.SetAttribute("state", string.Empty);
					xmlElement.SetAttribute("instance", string.Empty);
					xmlNode9 = xmlNode.AppendChild(xmlElement);
				}
				xmlNode9.Attributes["id"].Value = keyValuePair.Value.id;
				xmlNode9.Attributes["instance"].Value = keyValuePair.Value.instance_name;
				xmlNode9.Attributes["state"].Value = keyValuePair.Value.state;
			}
			FileIO.saveFileToUserProfile(this._player_profile_xml.OuterXml, "user_profile", string.Empty, Config.file_ext);
		}

		public void saveTimeElapsed()
		{
			XmlNode xmlNode = this._player_profile_xml.SelectSingleNode("root/player");
			XmlNode xmlNode2 = xmlNode.SelectSingleNode("time");
			string inputText = xmlNode2.InnerText;
			// The stored time is parsed before the "0" check. The "0" written by
			// generateDefaultPlayerData must be replaced by processUserProfileXml before any save,
			// or this parse throws.
			DateTime dateTime = this.parseTime(inputText);
			DateTime now = DateTime.Now;
			if (inputText != "0")
			{
				TimeSpan timeSpan = now - dateTime;
				float num = (float)timeSpan.TotalSeconds;
				if (num > 0f)
				{
					// The stamp moves to now only when it is in the past. This means time_elapsed,
					// read at the next load, measures the time since the last save.
					xmlNode2.InnerText = this.getCurrentTimeString();
				}
			}
			FileIO.saveFileToUserProfile(this._player_profile_xml.OuterXml, "user_profile", string.Empty, Config.file_ext);
		}

		private void convertToList()
		{
			this.str_list = new List<string>();
			foreach (KeyValuePair<string, string> keyValuePair in this.unlocked_location_id)
			{
				string item = keyValuePair.Key.ToString() + "|" + keyValuePair.Value.ToString();
				this.str_list.Add(item);
			}
			this.saveUserData();
		}

		public void changeState(string room_id, string state)
		{
			// Only locations already in the dictionary can change state. Unknown ids are ignored
			// silently.
			if (this._unlocked_location_id.ContainsKey(room_id))
			{
				this._unlocked_location_id[room_id] = state;
				this.convertToList();
			}
		}

		public void unlockLocationOnMap(string room_id)
		{
			// Null or empty ids are ignored. An id that is already present does not fire the event
			// again, so ROOM_UNLOCKED is sent once per location.
			if (!string.IsNullOrEmpty(room_id))
			{
				if (!this._unlocked_location_id.ContainsKey(room_id))
				{
					if (Config.isInTestingMode())
					{
						this._unlocked_location_id.Add(room_id, "ENTERED_ROOM");
					}
					else
					{
						this._unlocked_location_id.Add(room_id, "LOCKED");
					}
					addLocationInorder(int.Parse(room_id));
					Hashtable hashtable = new Hashtable();
					hashtable["room_id"] = room_id;
					// The profile is saved before listeners hear about the unlock, so a handler
					// that reads the file sees the new location.
					this.convertToList();
					BaseEvent evt = new BaseEvent(ROOM_STATE.ROOM_UNLOCKED.ToString(), hashtable);
					this.dispatchEvent(evt);
				}
			}
		}
	}
}
