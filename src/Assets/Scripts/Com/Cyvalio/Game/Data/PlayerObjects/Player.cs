/*
 * Keeps the player's saved profile as an XmlDocument and mirrors its values in fields. On
 * construction it either loads the user_profile file or builds a new profile from the
 * playerDefault resource plus default settings, and then reads the XML back into the fields.
 * Setters and save methods change a field and call saveUserData, which copies every persisted
 * field back into the same document and writes the whole document to the user_profile file.
 * Unlocked locations are held three ways: the id-to-state dictionary, the "id|state" entry list
 * that is saved, and the int list of ids in the order they were first unlocked.
 * unlockLocationOnMap saves first and then raises ROOM_UNLOCKED through the forwarded event
 * dispatcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;
using Assets.Scripts.Com.Cyvalio.Game.Core;

namespace Assets.Scripts.Com.Cyvalio.Game.Data.PlayerObjects
{
	/// <summary>
	/// Meets IEventDisptacher by passing each listener and event call to its own EventDispatcher.
	/// </summary>
	public class Player : IEventDisptacher
	{
		private string _user_name;

		/// <summary>
		/// Set to "1" for a new profile and read back on load. saveUserData does not write it.
		/// </summary>
		private string _difficulty_mode;

		/// <summary>
		/// Read on load, but saveUserData does not write it, and its setter does not save, so
		/// changes stay in memory.
		/// </summary>
		private string _at_location;

		/// <summary>
		/// Raw comma-joined log_id text read on load. Only _log_list is written back.
		/// </summary>
		private string _saved_log_id;

		/// <summary>
		/// Raw comma-joined clue_print_order text read on load. Only _clues_print_order is written
		/// back.
		/// </summary>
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

		/// <summary>
		/// Held in memory only. No code here reads it from the profile or writes it to the profile.
		/// </summary>
		private float _game_volume = 1f;

		/// <summary>
		/// Map from location id to its state text, for example "1" to "UNLOCKED". Adding to it or
		/// changing it must be followed by convertToList before the change reaches the saved
		/// profile.
		/// </summary>
		private Dictionary<string, string> _unlocked_location_id;

		/// <summary>
		/// Keyed by scene instance name. Each entry becomes one location_state element when
		/// saveUserData runs.
		/// </summary>
		private Dictionary<string, LocationConfig> _location_cache;
		
		/// <summary>
		/// The in-memory profile. Every save writes its full OuterXml, so it must always keep a
		/// root/player element with the attributes and child elements that saveUserData looks up.
		/// </summary>
		private XmlDocument _player_profile_xml;

		private EventDispatcher _event_dispatcher;

		private PlayerInventory _player_inventory;

		/// <summary>
		/// Seconds between the time stamp stored at the last save and the moment the profile was
		/// loaded. It stays 0 when that span is not positive.
		/// </summary>
		private float _time_elapsed;

		private string _warrant_timer;

		private string _isPurchased;

		private string _price_label;
		
		/// <summary>
		/// Location ids in the order they were first unlocked, with no duplicates. It is not saved
		/// and is rebuilt from the unlocked_locations order on each load.
		/// </summary>
		public List<int> loc_unlocked_in_order;

		/// <summary>
		/// The "id|state" strings that saveUserData joins with commas into the unlocked_locations
		/// attribute.
		/// </summary>
		private List<string> _unlocked_location_entries;

		private List<string> _log_list;

		private List<string> _clues_print_order;
		
		/// <summary>
		/// The collections are created before init runs, because a first run adds locations, cache
		/// entries and inventory items to them during init.
		/// </summary>
		public Player()
		{
			this._player_profile_xml = new XmlDocument();
			this._unlocked_location_id = new Dictionary<string, string>();
			this._location_cache = new Dictionary<string, LocationConfig>();
            this.loc_unlocked_in_order = new List<int>();
			this._unlocked_location_entries = new List<string>();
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

		/// <summary>
		/// Whole seconds, rounded down from the float. For example, 330.7 seconds read from the
		/// profile gives 330.
		/// </summary>
		public int time_elapsed
		{
			get
			{
				return (int)Math.Floor((double)this._time_elapsed);
			}
		}

		/// <summary>
		/// Each setter below that calls saveUserData rewrites the whole profile file on every
		/// assignment, even when the value has not changed.
		/// </summary>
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

		/// <summary>
		/// Not written to the profile, so a value set here is lost on the next construction.
		/// </summary>
		public float game_volume
		{
			get
			{
				return this._game_volume;
			}
			set
			{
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

		/// <summary>
		/// Unlike the other setters, this one does not save.
		/// </summary>
		public string at_location
		{
			get
			{
				return this._at_location;
			}
			set
			{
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

		/// <summary>
		/// Runs once from the constructor. Both paths end in processUserProfileXml, so the fields
		/// always come from the XML document and not from the defaults set in code.
		/// </summary>
		private void init()
		{
			// The default profile template is parsed in every case, but it is only used when no
			// saved profile exists.
			TextAsset defaultAsset = (TextAsset)Resources.Load("playerDefault", typeof(TextAsset));
			XmlDocument defaultXml = new XmlDocument();
			defaultXml.LoadXml(defaultAsset.text);
			Resources.UnloadAsset(defaultAsset);
			if (FileIO.fileExistsInUserStreamingAssets("user_profile", "Users", Config.file_ext))
			{
				string savedProfile = FileIO.loadXmlDataFromUserProfile("user_profile", string.Empty, Config.file_ext);
				this._player_profile_xml.LoadXml(savedProfile);
			}
			else
			{
				// First run: a document holding only root is built, fields get their defaults, and
				// a player element is made from the template and those fields.
				this._player_profile_xml = this.getDefaultTemplate();
				this.setDefaultSettings();
				this.generateDefaultPlayerData(defaultXml);
				// The new profile is written before the starting inventory is added.
				FileIO.saveFileToUserProfile(this._player_profile_xml.OuterXml, "user_profile", string.Empty, Config.file_ext);
				this.addDefaultForensicItemsToInventory();
				if (Config.isInTestingMode())
				{
					this.addDefaultClueToInventory();
				}
			}
			// On the first-run path the location cache already holds every scene, so each
			// location_state read here replaces an entry and triggers a save through
			// saveLocationState.
			this.processUserProfileXml(this._player_profile_xml);
            // Puts "100" into the print order if it is missing and saves. A profile that already
            // has it is left unchanged.
            saveCLuePrintOrder("100");
		}

		/// <summary>
		/// Testing-mode start: gives one of each clue id from 7 to 13 and from 15 to 24, which is
		/// 17 items.
		/// </summary>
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

		/// <summary>
		/// Gives forensic items "1" to "5", with the quantity taken from the testing or normal
		/// constant.
		/// </summary>
		private void addDefaultForensicItemsToInventory()
		{
			for (int i = 0; i < 5; i++)
			{
				string forensicId = (i + 1).ToString();
				if (Config.isInTestingMode())
				{
					this._player_inventory.addItemToUserInventory(forensicId, ConfigConstants.FORENSIC_GIVABLE_TESTING);
				}
				else
				{
					this._player_inventory.addItemToUserInventory(forensicId, ConfigConstants.FORENSIC_GIVABLE);
				}
			}
		}

		/// <summary>
		/// Copies the profile into the fields. Any missing attribute or child element named here
		/// throws a NullReferenceException. Because it starts from whatever is in the fields, it
		/// must run after the collections are created.
		/// </summary>
		private void processUserProfileXml(XmlDocument _player_profile_xml)
		{
			XmlNode playerNode = _player_profile_xml.SelectSingleNode("root/player");
			this._user_name = playerNode.Attributes["name"].Value;
			this._difficulty_mode = playerNode.Attributes["difficulty_mode"].Value;
			this._at_location = playerNode.Attributes["at_location"].Value;
			this._saved_log_id = playerNode.Attributes["log_id"].Value;
			// An empty log_id keeps the current _log_list rather than making a list holding one
			// empty string.
			if (this._saved_log_id != string.Empty)
			{
				string[] logIds = this._saved_log_id.Split(new char[]
				{
					','
				});
				this._log_list = new List<string>(logIds);
			}
			this._saved_print_id = playerNode.Attributes["clue_print_order"].Value;
			if (this._saved_print_id != string.Empty)
			{
				string[] printIds = this._saved_print_id.Split(new char[]
				{
					','
				});
				this._clues_print_order = new List<string>(printIds);
			}
			this._has_logged_in = playerNode.Attributes["has_logged_in"].Value;
			this._warrant_issued = playerNode.Attributes["warrant_ui"].Value;
			this._last_visited_location = playerNode.Attributes["last_scene_visited"].Value;
			this._loading_anim_complete = playerNode.Attributes["loading_anim_complete"].Value;
			this._back_story_played = playerNode.Attributes["back_story_played"].Value;
			// Unlike the log lists, this attribute is split even when it is empty, so it must
			// always hold at least one entry.
			string unlockedLocations = playerNode.Attributes["unlocked_locations"].Value;
			string[] locationEntries = unlockedLocations.Split(new char[]
			{
				','
			});
			List<string> locationList = new List<string>(locationEntries);
			this._unlocked_location_entries = locationList;
			this._unlocked_location_id = new Dictionary<string, string>();
			for (int i = 0; i < locationList.Count; i++)
			{
				string entry = locationList[i];
				string[] idAndState = entry.Split(new char[]
				{
					'|'
				});
				// Each entry has the form "id|state", for example "3|UNLOCKED". An entry with no
				// '|' makes idAndState[1] throw, and that includes the single "" you get from an empty
				// attribute. Duplicate ids keep their first state.
				if (!this._unlocked_location_id.ContainsKey(idAndState[0]))
				{
					this._unlocked_location_id.Add(idAndState[0], idAndState[1]);
                    // int.Parse throws on a non-numeric id. The list keeps file order, so
                    // "1|UNLOCKED,3|LOCKED" gives [1, 3].
                    addLocationInorder(int.Parse(idAndState[0]));
				}
			}
			XmlNode suspectGuiltyNode = playerNode.SelectSingleNode("suspect_guilty");
			this._suspect_guilty_id = suspectGuiltyNode.InnerText;
			XmlNode xmlNode3 = playerNode.SelectSingleNode("is_purchased");
			this._isPurchased = xmlNode3.InnerText;
			XmlNode priceLabelNode = playerNode.SelectSingleNode("price_label");
			this._price_label = priceLabelNode.InnerText;
			XmlNode warrantTimerNode = playerNode.SelectSingleNode("warrant_timer");
			this._warrant_timer = warrantTimerNode.InnerText;
			XmlNode timeNode = playerNode.SelectSingleNode("time");
			string savedTime = timeNode.InnerText;
			// "0" marks a profile that has never been stamped. The stamp is set to now in the
			// document only, so the elapsed time comes out as about zero and the file gets the
			// stamp at the next save.
			if (savedTime == "0")
			{
				timeNode.InnerText = this.getCurrentTimeString();
				savedTime = timeNode.InnerText;
			}
			// The time is written in the invariant round-trip form, so it reads back whatever the
			// culture is now.
			DateTime savedAt = this.parseTime(savedTime);
			DateTime now = DateTime.Now;
			TimeSpan sinceSaved = now - savedAt;
			float time_elapsed = (float)sinceSaved.TotalSeconds;
			// A stamp later than now, for example after the clock was moved back, leaves
			// _time_elapsed at 0. A stamp from 10:00:00 read at 10:05:30 gives 330 seconds.
			if (time_elapsed > 0f)
			{
				this._time_elapsed = (float)(now - savedAt).TotalSeconds;
			}
			XmlNode clueTutorialNode = playerNode.SelectSingleNode("clue_tutorial");
			this._is_tutorial_clue_collected = clueTutorialNode.InnerText;
			XmlNode nextLocTutorialNode = playerNode.SelectSingleNode("next_loc_tutorial");
			this._next_tutorial_location = nextLocTutorialNode.InnerText;
			XmlNode locationTutorialNode = playerNode.SelectSingleNode("location_tutorial_on");
			this._is_location_tutorial_on = locationTutorialNode.InnerText;
			// Each location_state element is read with its id, instance and state attributes, and
			// all three must be present.
			XmlNodeList locationStateNodes = playerNode.SelectNodes("location_state");
			foreach (XmlNode locationStateNode in locationStateNodes)
			{
				string id = locationStateNode.Attributes["id"].Value;
				string instance_name = locationStateNode.Attributes["instance"].Value;
				string state = locationStateNode.Attributes["state"].Value;
				LocationConfig config = new LocationConfig(id, state, instance_name);
				this.saveLocationState(instance_name, config);
			}
		}

		/// <summary>
		/// Fills the fields for a new profile. It must run before generateDefaultPlayerData, which
		/// copies these fields into the XML.
		/// </summary>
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
			// Location "1" is always unlocked at the start. In testing mode ids 2 to 6 are added
			// too, with 6 before 5, so loc_unlocked_in_order becomes [1, 2, 3, 4, 6, 5].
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
			// Relies on Main.scene_manager.scene_cache already being filled. Each scene starts
			// LOCKED, or ENTERED_ROOM in testing mode. These are new keys, so saveLocationState
			// does not save yet.
			foreach (KeyValuePair<int, SceneConfig> sceneEntry in Main.scene_manager.scene_cache)
			{
				ROOM_STATE roomState = ROOM_STATE.LOCKED;
				if (Config.isInTestingMode())
				{
					roomState = ROOM_STATE.ENTERED_ROOM;
				}
				LocationConfig config = new LocationConfig(sceneEntry.Value.id.ToString(), roomState.ToString(), sceneEntry.Value.instance_name);
				this.saveLocationState(sceneEntry.Value.instance_name, config);
			}
		}

		/// <summary>
		/// Builds the XML declaration and an empty root element. generateDefaultPlayerData later
		/// adds the player element under DocumentElement.
		/// </summary>
		private XmlDocument getDefaultTemplate()
		{
			XmlDocument template = new XmlDocument();
			XmlNode declaration = template.CreateXmlDeclaration("1.0", "UTF-8", null);
			template.AppendChild(declaration);
			XmlElement rootElement = template.CreateElement("root");
			template.AppendChild(rootElement);
			return template;
		}

		/// <summary>
		/// Builds root/player for a new profile. It needs the current document to be the template
		/// from getDefaultTemplate and the fields set by setDefaultSettings.
		/// </summary>
		private void generateDefaultPlayerData(XmlDocument player_def_xml)
		{
			XmlNode defaultPlayerNode = player_def_xml.SelectSingleNode("root/player");
			// A shallow import copies the template element with its attributes but none of its
			// children, so every child element that saveUserData needs is created below.
			// Attributes that are not set here, such as last_scene_visited, keep their template
			// values.
			XmlNode node = this._player_profile_xml.ImportNode(defaultPlayerNode, false);
			this._player_profile_xml.DocumentElement.AppendChild(node);
			XmlAttribute nameAttribute = node.Attributes["name"];
			nameAttribute.Value = this._user_name;
			XmlAttribute difficultyAttribute = node.Attributes["difficulty_mode"];
			difficultyAttribute.Value = this._difficulty_mode;
			XmlAttribute atLocationAttribute = node.Attributes["at_location"];
			atLocationAttribute.Value = this._at_location;
			XmlAttribute logIdAttribute = node.Attributes["log_id"];
			// Log list and print order start empty and are saved as empty attributes. The "33" and
			// "100" from setDefaultSettings are not used here.
			this._log_list = new List<string>();
			logIdAttribute.Value = string.Join(",", this._log_list.ToArray());
			XmlAttribute printOrderAttribute = node.Attributes["clue_print_order"];
			this._clues_print_order = new List<string>();
			printOrderAttribute.Value = string.Join(",", this._clues_print_order.ToArray());
			XmlAttribute loggedInAttribute = node.Attributes["has_logged_in"];
			loggedInAttribute.Value = this._has_logged_in;
			XmlAttribute loadingAnimAttribute = node.Attributes["loading_anim_complete"];
			loadingAnimAttribute.Value = this._loading_anim_complete;
			XmlAttribute backStoryAttribute = node.Attributes["back_story_played"];
			backStoryAttribute.Value = this._back_story_played;
			XmlAttribute warrantUiAttribute = node.Attributes["warrant_ui"];
			warrantUiAttribute.Value = this._warrant_issued;
			// "0" is the marker that processUserProfileXml replaces with the current time.
			XmlNode timeNode = this._player_profile_xml.CreateElement("time");
			timeNode.InnerText = "0";
			node.AppendChild(timeNode);
			XmlNode clueTutorialNode = this._player_profile_xml.CreateElement("clue_tutorial");
			clueTutorialNode.InnerText = this._is_tutorial_clue_collected.ToString();
			node.AppendChild(clueTutorialNode);
			XmlNode nextLocTutorialNode = this._player_profile_xml.CreateElement("next_loc_tutorial");
			nextLocTutorialNode.InnerText = this._next_tutorial_location.ToString();
			node.AppendChild(nextLocTutorialNode);
			XmlNode locationTutorialNode = this._player_profile_xml.CreateElement("location_tutorial_on");
			locationTutorialNode.InnerText = this._is_location_tutorial_on.ToString();
			node.AppendChild(locationTutorialNode);
			// Writes one location_state element for each scene that setDefaultSettings put in the
			// cache.
			foreach (KeyValuePair<string, LocationConfig> location in this._location_cache)
			{
				XmlNode locationStateNode = this._player_profile_xml.CreateElement("location_state");
				XmlAttribute idAttribute = locationStateNode.OwnerDocument.CreateAttribute("id");
				idAttribute.Value = location.Value.id;
				locationStateNode.Attributes.Append(idAttribute);
				XmlAttribute stateAttribute = locationStateNode.OwnerDocument.CreateAttribute("state");
				stateAttribute.Value = location.Value.state;
				locationStateNode.Attributes.Append(stateAttribute);
				XmlAttribute instanceAttribute = locationStateNode.OwnerDocument.CreateAttribute("instance");
				instanceAttribute.Value = location.Value.instance_name;
				locationStateNode.Attributes.Append(instanceAttribute);
				node.AppendChild(locationStateNode);
			}
			// Outside testing mode this gives "1|UNLOCKED". processUserProfileXml later splits it
			// back into the dictionary.
			XmlAttribute unlockedLocationsAttribute = node.Attributes["unlocked_locations"];
			this._unlocked_location_entries = new List<string>();
			foreach (KeyValuePair<string, string> unlockedLocation in this.unlocked_location_id)
			{
				string entry = unlockedLocation.Key.ToString() + "|" + unlockedLocation.Value.ToString();
				this._unlocked_location_entries.Add(entry);
			}
			unlockedLocationsAttribute.Value = string.Join(",", this._unlocked_location_entries.ToArray());
			XmlNode suspectGuiltyNode = this._player_profile_xml.CreateElement("suspect_guilty");
			if (Config.isInTestingMode())
			{
				suspectGuiltyNode.InnerText = "NONE";
			}
			else
			{
				suspectGuiltyNode.InnerText = "NONE";
			}
			node.AppendChild(suspectGuiltyNode);
			// Purchase state and price label start empty, and the warrant timer starts at the
			// configured constant.
			XmlNode xmlNode8 = this._player_profile_xml.CreateElement("is_purchased");
			xmlNode8.InnerText = string.Empty;
			node.AppendChild(xmlNode8);
			XmlNode priceLabelNode = this._player_profile_xml.CreateElement("price_label");
			priceLabelNode.InnerText = string.Empty;
			node.AppendChild(priceLabelNode);
			XmlNode warrantTimerNode = this._player_profile_xml.CreateElement("warrant_timer");
			warrantTimerNode.InnerText = ConfigConstants.WARRANT_TIMER.ToString();
			node.AppendChild(warrantTimerNode);
		}

        /// <summary>
        /// Appends only ids that are not already present, so the first unlock fixes an id's
        /// position.
        /// </summary>
        public void addLocationInorder(int val)
        {
            if (!loc_unlocked_in_order.Contains(val))
                loc_unlocked_in_order.Add(val);
        }

		/// <summary>
		/// Each save method below stores one field and rewrites the whole profile.
		/// </summary>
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

		/// <summary>
		/// A new instance name is only cached, with no write, while a known name is replaced and
		/// the profile saved. Its location_state element is created at the next saveUserData.
		/// </summary>
		public void saveLocationState(string instance_name, LocationConfig config)
		{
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

		/// <summary>
		/// Saves only when the id is new. A duplicate id writes nothing.
		/// </summary>
		public void saveLogId(string id)
		{
			if (!this._log_list.Contains(id))
			{
				this._log_list.Add(id);
				this.saveUserData();
			}
		}

		/// <summary>
		/// Same rule as saveLogId: no duplicates, and the file is written only when an id is added.
		/// </summary>
		public void saveCLuePrintOrder(string id)
		{
			if (!this._clues_print_order.Contains(id))
			{
				this._clues_print_order.Add(id);
				this.saveUserData();
			}
		}

		/// <summary>
		/// The round-trip "o" format in the invariant culture, so parseTime can read it back
		/// exactly.
		/// </summary>
		private string getCurrentTimeString()
		{
			DateTime now = DateTime.Now;
			return now.ToString("o", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Tries the exact round-trip form first. RoundtripKind keeps the stored offset or kind so
		/// that subtracting from DateTime.Now stays correct.
		/// </summary>
		private DateTime parseTime(string text)
		{
			// Profiles saved before the round-trip form hold the time in the culture they were
			// saved in, which is read as the current one.
			DateTime time;
			if (DateTime.TryParseExact(text, "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out time))
			{
				return time;
			}
			// Throws FormatException for text that is in neither form, including the "0" marker.
			return DateTime.Parse(text);
		}

		/// <summary>
		/// Copies every persisted field into the document and writes it. The document must already
		/// hold root/player with all the elements looked up here, as built by
		/// generateDefaultPlayerData.
		/// </summary>
		private void saveUserData()
		{
			XmlNode playerNode = this._player_profile_xml.SelectSingleNode("root/player");
			playerNode.Attributes["log_id"].Value = string.Join(",", this._log_list.ToArray());
			playerNode.Attributes["clue_print_order"].Value = string.Join(",", this._clues_print_order.ToArray());
			playerNode.Attributes["name"].Value = this._user_name;
			playerNode.Attributes["loading_anim_complete"].Value = this._loading_anim_complete;
			playerNode.Attributes["has_logged_in"].Value = this._has_logged_in;
			playerNode.Attributes["back_story_played"].Value = this._back_story_played;
			playerNode.Attributes["warrant_ui"].Value = this._warrant_issued;
			playerNode.Attributes["last_scene_visited"].Value = this._last_visited_location;
			// Writes _unlocked_location_entries as it is, not the dictionary. Anything that changes
			// _unlocked_location_id directly must rebuild _unlocked_location_entries through convertToList, or the
			// change is lost on save.
			playerNode.Attributes["unlocked_locations"].Value = string.Join(",", this._unlocked_location_entries.ToArray());
			XmlNode suspectGuiltyNode = playerNode.SelectSingleNode("suspect_guilty");
			suspectGuiltyNode.InnerText = this._suspect_guilty_id;
			XmlNode xmlNode3 = playerNode.SelectSingleNode("is_purchased");
			xmlNode3.InnerText = this._isPurchased;
			XmlNode priceLabelNode = playerNode.SelectSingleNode("price_label");
			priceLabelNode.InnerText = this._price_label;
			XmlNode warrantTimerNode = playerNode.SelectSingleNode("warrant_timer");
			warrantTimerNode.InnerText = this._warrant_timer;
			// saveTimeElapsed writes the file on its own, before the location states below are
			// updated. The final write at the end of this method includes them.
			this.saveTimeElapsed();
			XmlNode clueTutorialNode = playerNode.SelectSingleNode("clue_tutorial");
			clueTutorialNode.InnerText = this._is_tutorial_clue_collected;
			XmlNode nextLocTutorialNode = playerNode.SelectSingleNode("next_loc_tutorial");
			nextLocTutorialNode.InnerText = this._next_tutorial_location;
			XmlNode locationTutorialNode = playerNode.SelectSingleNode("location_tutorial_on");
			locationTutorialNode.InnerText = this._is_location_tutorial_on;
			foreach (KeyValuePair<string, LocationConfig> location in this._location_cache)
			{
				// A location added by saveLocationState after the profile was built has no
				// location_state element yet, so one is made for it here.
				string xpath = "root/player/location_state [@instance='" + location.Value.instance_name + "']";
				XmlNode locationStateNode = this._player_profile_xml.SelectSingleNode(xpath);
				if (locationStateNode == null)
				{
					XmlElement newLocationState = this._player_profile_xml.CreateElement("location_state");
					newLocationState.SetAttribute("id", string.Empty);
					newLocationState.SetAttribute("state", string.Empty);
					newLocationState.SetAttribute("instance", string.Empty);
					locationStateNode = playerNode.AppendChild(newLocationState);
				}
				locationStateNode.Attributes["id"].Value = location.Value.id;
				locationStateNode.Attributes["instance"].Value = location.Value.instance_name;
				locationStateNode.Attributes["state"].Value = location.Value.state;
			}
			// The second write of this call, which now includes the updated location_state
			// elements.
			FileIO.saveFileToUserProfile(this._player_profile_xml.OuterXml, "user_profile", string.Empty, Config.file_ext);
		}

		/// <summary>
		/// Moves the stored time stamp to now, so the next load measures time since this save, and
		/// then writes the file.
		/// </summary>
		public void saveTimeElapsed()
		{
			XmlNode playerNode = this._player_profile_xml.SelectSingleNode("root/player");
			XmlNode timeNode = playerNode.SelectSingleNode("time");
			string savedTime = timeNode.InnerText;
			// The text is parsed before the "0" check, so a profile still holding "0" throws here.
			// processUserProfileXml replaces that marker before any save it triggers.
			DateTime savedAt = this.parseTime(savedTime);
			DateTime now = DateTime.Now;
			if (savedTime != "0")
			{
				TimeSpan sinceSaved = now - savedAt;
				float secondsSinceSave = (float)sinceSaved.TotalSeconds;
				// The stamp only moves forward. If the clock is behind the stored time, the old
				// stamp is kept.
				if (secondsSinceSave > 0f)
				{
					timeNode.InnerText = this.getCurrentTimeString();
				}
			}
			FileIO.saveFileToUserProfile(this._player_profile_xml.OuterXml, "user_profile", string.Empty, Config.file_ext);
		}

		/// <summary>
		/// Rebuilds the saved "id|state" entries from the dictionary and then saves, so the
		/// unlocked_locations attribute follows every change to the dictionary.
		/// </summary>
		private void convertToList()
		{
			this._unlocked_location_entries = new List<string>();
			foreach (KeyValuePair<string, string> unlockedLocation in this.unlocked_location_id)
			{
				string entry = unlockedLocation.Key.ToString() + "|" + unlockedLocation.Value.ToString();
				this._unlocked_location_entries.Add(entry);
			}
			this.saveUserData();
		}

		/// <summary>
		/// Ignores ids that are not unlocked yet. A known id gets its new state saved right away.
		/// </summary>
		public void changeState(string room_id, string state)
		{
			if (this._unlocked_location_id.ContainsKey(room_id))
			{
				this._unlocked_location_id[room_id] = state;
				this.convertToList();
			}
		}

		/// <summary>
		/// Null, empty and already-known ids do nothing. A new id is added as LOCKED, or
		/// ENTERED_ROOM in testing mode, and then recorded in unlock order.
		/// </summary>
		public void unlockLocationOnMap(string room_id)
		{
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
					// int.Parse throws on a non-numeric id after the dictionary entry has been
					// added but before anything is saved or dispatched.
					addLocationInorder(int.Parse(room_id));
					Hashtable values = new Hashtable();
					values["room_id"] = room_id;
					// The save comes before the dispatch, so listeners for ROOM_UNLOCKED already
					// see the new location in the saved profile.
					this.convertToList();
					// The event type is the ROOM_UNLOCKED enum name, and its values carry the
					// room_id.
					BaseEvent evt = new BaseEvent(ROOM_STATE.ROOM_UNLOCKED.ToString(), values);
					this.dispatchEvent(evt);
				}
			}
		}
	}
}
