using System;
using UnityEngine;
using System.Collections;
using System.Xml;

/// <summary>
/// Loads every room XML bundled under Resources/RoomData, prefers the user's saved copy of each,
/// builds the scenes and then dispatches COMPLETE.
/// </summary>
public class AssetManager : MonoBehaviour {

	/// <summary>
	/// The event dispatcher.
	/// </summary>
	private EventDispatcher _event_dispatcher;

	public AssetManager() {
		
	}
	
	// Use this for initialization
	void Awake() {
		// Created in Awake, so listeners can only be added once Awake has run on this component.
		_event_dispatcher = new EventDispatcher(this);
	}

	public void loadGameData() {
		//load the scene
		UnityEngine.Object[] resources = Resources.LoadAll("RoomData", typeof(GameObject));

		resources = Resources.LoadAll("RoomData", typeof(TextAsset));

		foreach (UnityEngine.Object o in resources) {

			XmlDocument doc = new XmlDocument();

			TextAsset room_asset = (TextAsset)o;

			doc.LoadXml(room_asset.text);

			// A saved copy in the user profile replaces the bundled XML; with no saved copy, the
			// bundled text is written out so later loads read the saved one.
			if(FileIO.fileExistsInUserStreamingAssets(o.name, "Users", ".xml")) {
				//load the saved data
				//make fresh xml
				doc.RemoveAll();
				doc = new XmlDocument();
				//read as string and convert to xml
				string xml = FileIO.loadXmlDataFromUserProfile(o.name, string.Empty, ".xml");
				//import the file overwrite nodes
				doc.LoadXml(xml);
			} else {
				//save the loaded xml for persistence
				FileIO.saveFileToUserProfile(room_asset.text, o.name, string.Empty, ".xml");
			}

			XmlNode node = doc.SelectSingleNode("scene");
			// Every attribute read here must be present on the root scene node; a missing one
			// throws and stops the whole load before COMPLETE is sent.
			int id = int.Parse(node.Attributes["id"].Value);
			string instance_name = node.Attributes["instance"].Value;
			string label = node.Attributes["label"].Value;
			string prefab = node.Attributes["prefab"].Value;
			string state = node.Attributes["state"].Value;
			string current_game = node.Attributes["current_game"].Value;
			string bg_music = node.Attributes["bg_music"].Value;

			//create the scene
			XmlElement dialogs_on_exit = null;
			XmlElement elem = node.SelectSingleNode("dialogs_on_exit") as XmlElement;
			if(elem != null) {
			}
			// The dialogs_on_exit element is passed on as found and may be null when the room has
			// no such node.
			Main.scene_manager.createScene(instance_name, label, prefab, state, current_game, bg_music, id, elem);

			// The text asset is released once its scene is built.
			Resources.UnloadAsset(o);

		}

		// Fires only after every room has loaded; an exception in any room means listeners never
		// get COMPLETE.
		onLoadComplete();
	}

	private void onLoadComplete() {
		Hashtable values = new Hashtable();
		values["currentTarget"] = this;
		
		BaseEvent ev = new BaseEvent(CUSTOM_EVENT.COMPLETE.ToString(), values);
		_event_dispatcher.dispatchEvent(ev);
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Adds the event listener.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="listener">Listener.</param>
	public void addEventListener(string type, EventListenerDelegate listener) {
		// Adds with no values, so handlers get a null values table.
		_event_dispatcher.addEventListener(type.ToString(), listener);
	}
	
	/// <summary>
	/// Removes the event listener.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="listener">Listener.</param>
	public void removeEventListener(string type, EventListenerDelegate listener) {
		_event_dispatcher.removeEventListener(type, listener);
	}
}
