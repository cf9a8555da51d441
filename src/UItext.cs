/*
 * Each time the component is enabled, reads id/text pairs from the "UItext" XML TextAsset in
 * Resources into a static dictionary, then writes nine of those strings into the UILabels of the
 * assigned objects. Other code reads the same strings through UI_TEXT, which is null until the
 * first OnEnable.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;


public class UItext : MonoBehaviour {
	
	public GameObject LOGIN_TITLE;
	public GameObject NAMEPLATE_TEXT;
	public GameObject WARNING_TEXT;
	public GameObject FACEBOOKBUTTON_TEXT;
	public GameObject STARTBUTTON_TEXT;
	public GameObject CREDITS_TEXT;
	public GameObject ANALYSE_TEXT;
	public GameObject PRINT_TEXT;
	public GameObject RESULT_TEXT;
	
	public static Dictionary<string, string> UI_TEXT {get {return UItextDictionary;}}
	private static Dictionary<string, string> UItextDictionary;
	/************************************/
	void OnEnable () {
		// The dictionary is rebuilt on every enable. Dictionary.Add throws on a duplicate id, and
		// each lookup below throws KeyNotFoundException if the XML lacks that id.
		UItextDictionary = new Dictionary<string, string>();
		XmlDocument xmlDoc= new XmlDocument();
		xmlDoc.XmlResolver = null;
		TextAsset text = (TextAsset)Resources.Load("UItext", typeof(TextAsset));
		xmlDoc.LoadXml(text.text);
		
		XmlNodeList nodes = xmlDoc.SelectNodes("UItext/string");
		foreach(XmlElement node in nodes)
		{
			UItextDictionary.Add(node.GetAttribute("id"), node.GetAttribute("text"));
		}
		
		
		
		
		LOGIN_TITLE.GetComponent<UILabel>().text = UItextDictionary["LOGIN_TITLE"];
		NAMEPLATE_TEXT.GetComponent<UILabel>().text = UItextDictionary["NAMEPLATE_TEXT"];
		WARNING_TEXT.GetComponent<UILabel>().text = UItextDictionary["WARNING_TEXT"];
		FACEBOOKBUTTON_TEXT.GetComponent<UILabel>().text = UItextDictionary["FACEBOOKBUTTON_TEXT"];
		STARTBUTTON_TEXT.GetComponent<UILabel>().text = UItextDictionary["STARTBUTTON_TEXT"];
		CREDITS_TEXT.GetComponent<UILabel>().text = UItextDictionary["CREDITS_TEXT"];
		ANALYSE_TEXT.GetComponent<UILabel>().text = UItextDictionary["ANALYSE_TEXT"];
		PRINT_TEXT.GetComponent<UILabel>().text = UItextDictionary["PRINT_TEXT"];
		RESULT_TEXT.GetComponent<UILabel>().text = UItextDictionary["RESULT_TEXT"];
		
	}
	
}
