/*
 * Shows one person's profile at a time, using a persons XML resource that is loaded into parallel
 * lists on each enable and indexed by characterIndex. Next and previous move only to a person
 * whose instance name is a location-cache key in the entered-room state. Each move refreshes the
 * name, title, sex, age, blood group and picture, and activates the matching sub-tab.
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.Core;

public class ProfileTab : MonoBehaviour {

	public GameObject tabs;
	public GameObject left, right;
	public GameObject text;
	public GameObject characterName;
	public GameObject ProfilePic;

	List<GameObject> subTabs;
	List<string> nameList, titleList, sexList, ageList, bloodList, picNameList;
	GameObject sex,age,blood;

	int characterIndex;


	private void OnEnable(){

		characterIndex = 0;

		// Sub-tabs are the grandchildren of tabs in hierarchy order, so sub-tab i must belong to
		// the i-th person in the file.
		subTabs = new List<GameObject>();
		foreach(Transform child in tabs.transform){
			foreach(Transform grandchild in child){
				subTabs.Add(grandchild.gameObject);
			}
		}
		XmlDocument xmlDoc = new XmlDocument(); // xmlDoc is the new xml document.
		TextAsset xml_file = (TextAsset) Resources.Load("persons", typeof(TextAsset));
		xmlDoc.LoadXml (xml_file.text);
		// Each person element needs title, sex, age and blood_group children; if one is missing,
		// SelectSingleNode returns null and InnerText throws.
		XmlNodeList personNodes = xmlDoc.SelectNodes("root/persons/person");

		titleList = new List<string>();
		sexList = new List<string>();
		ageList = new List<string>();
		bloodList = new List<string>();
		nameList = new List<string>();
		picNameList = new List<string>();

		// The six lists are filled in lockstep, so a single index selects the same person in every
		// list.
		foreach (XmlElement person in personNodes){
			// gets the title of the character
			titleList.Add(person.SelectSingleNode("title").InnerText);
			sexList.Add(person.SelectSingleNode("sex").InnerText);
			ageList.Add(person.SelectSingleNode("age").InnerText);
			bloodList.Add(person.SelectSingleNode("blood_group").InnerText);
			nameList.Add(person.GetAttribute ("name"));
			picNameList.Add(person.GetAttribute ("instance_name"));
		}

		// Each of the Sex, Age and Blood children ends up holding its last child as the value
		// label.
		foreach(Transform child in text.transform){
			if(child.gameObject.name == "Sex"){
				foreach(Transform grandchild in child){
					sex = grandchild.gameObject;
				}
			}
			if(child.gameObject.name == "Age"){
				foreach(Transform grandchild in child){
					age = grandchild.gameObject;
				}
			}
			if(child.gameObject.name == "Blood"){
				foreach(Transform grandchild in child){
					blood = grandchild.gameObject;
				}
			}
		}
		// The first person is shown without any discovery check.
		characterName.GetComponent<UILabel>().text = nameList[characterIndex];
		text.GetComponent<UILabel>().text = titleList[characterIndex];
		sex.GetComponent<UILabel>().text = sexList[characterIndex];
		age.GetComponent<UILabel>().text = ageList[characterIndex];
		blood.GetComponent<UILabel>().text = bloodList[characterIndex];
		ProfilePic.GetComponent<UISprite>().spriteName = picNameList[characterIndex];
		setTab(characterIndex);
	}

	/// <summary>
	/// Activates only the sub-tab at the given index; an index past the count leaves every sub-tab
	/// hidden.
	/// </summary>
	void setTab(int tab){
		for(int i=0; i<subTabs.Count; i++){
			if(i==tab){
				subTabs[i].SetActive(true);
			} else {
				subTabs[i].SetActive(false);
			}
		}
	}

	public void NextCharacter(){
		// Stops at the last person. Picture names also serve as the location-cache keys checked
		// below.
		if(characterIndex < titleList.Count-1){
			// check if the character is discovered or not. If not, it should not show.
			bool isDiscovered = false;
			Dictionary<string, LocationConfig> cache = GameMain.player_data.location_cache;
			foreach(KeyValuePair<string,LocationConfig> location in cache){
				if(picNameList[characterIndex+1].Equals(location.Key)){
					// The state is compared as a string with the enum name, which is
					// "ENTERED_ROOM".
					if(location.Value.state == ROOM_STATE.ENTERED_ROOM.ToString()){
						isDiscovered = true;
					}
				}
			}
			// An undiscovered next person blocks moving forward, even if someone after them has
			// been discovered.
			if(!isDiscovered){
				return;
			}
			characterIndex++;
			characterName.GetComponent<UILabel>().text = nameList[characterIndex];
			text.GetComponent<UILabel>().text = titleList[characterIndex];
			sex.GetComponent<UILabel>().text = sexList[characterIndex];
			age.GetComponent<UILabel>().text = ageList[characterIndex];
			blood.GetComponent<UILabel>().text = bloodList[characterIndex];
			ProfilePic.GetComponent<UISprite>().spriteName = picNameList[characterIndex];
			setTab(characterIndex);
		}
	}

	public void PreviousCharacter(){
		if(characterIndex>0){
			// The first person is shown on enable whatever their state, so going back to them is
			// always allowed.
			bool isDiscovered = characterIndex == 1;
			// check if the character is discovered or not. If not, it should not show.
			Dictionary<string, LocationConfig> cache = GameMain.player_data.location_cache;
			foreach(KeyValuePair<string,LocationConfig> location in cache){
				// The check looks at the previous person's picture name, mirroring NextCharacter.
				if(picNameList[characterIndex-1].Equals(location.Key)){
					if(location.Value.state == ROOM_STATE.ENTERED_ROOM.ToString()){
						isDiscovered = true;
					}
				}
			}
			// An undiscovered earlier person blocks moving back past them, except for the first
			// person.
			if(!isDiscovered){
				return;
			}
			characterIndex--;
			characterName.GetComponent<UILabel>().text = nameList[characterIndex];
			text.GetComponent<UILabel>().text = titleList[characterIndex];
			sex.GetComponent<UILabel>().text = sexList[characterIndex];
			age.GetComponent<UILabel>().text = ageList[characterIndex];
			blood.GetComponent<UILabel>().text = bloodList[characterIndex];
			ProfilePic.GetComponent<UISprite>().spriteName = picNameList[characterIndex];
			setTab(characterIndex);
		}
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
