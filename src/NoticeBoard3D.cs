/*
 * Builds the 3D notice board from the player's clue progress and shows or hides the pinned photos.
 * OnEnable calls DisplayClues, which walks the clue manager's list, picks a sub-category and slot
 * for each qualifying clue and calls AddClue. AddClue reads board coordinates from an XML resource
 * and instantiates photo, note and heading prefabs as children of the board. DisplayClues passes
 * the current clue id to AddClue through the shared field currentClueID, which AddClue uses to
 * pick the photo texture. HideClues and ShowClues only change the tint of objects named "Plane".
 */
using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject;
using Assets.Scripts.Com.Game.Data.InventoryObject;

/// <summary>
/// Pins discovered clues to the 3D board; each clue photo is named
/// "&lt;category&gt;_ph_&lt;n&gt;3D", numbered by the clues of its category placed before it, and a
/// photo of that name already in the scene is not placed again.
/// </summary>
public class NoticeBoard3D : MonoBehaviour {

	public GameObject Clue_20, Clue_21, Clue_22, Clue_23, Clue_24, Clue_25;
	bool clueSelected = false;
	string currentClueID = string.Empty;
	public GameObject cluePrefab = null;
	public GameObject clueNote1Prefab = null;
    public GameObject clueNote2Prefab = null;
	public GameObject headingPrefab;
	public GameObject printClue, blackBG;
	List<int> clueCount;
	List<bool> isHeadingAdded;
	GameObject printedClue;
    public bool printing = false;
    EventDelegate clueFinishedDelegate;

    int clueMatchedBlinkCount = 0;
    int textBlinkCount = 0;

    GameObject clueMatchedText = null;
    GameObject clueMatch1 = null;
    GameObject clueMatch2 = null;
    GameObject textMatch1 = null;
    GameObject textMatch2 = null;

    string clue_id_1, clue_id_2;
    string state_1, state_2;

    static private Dictionary<string, int> ck = null;
	
	private void OnEnable () {

		clueCount = new List<int>();
		isHeadingAdded = new List<bool>();

		clueCount.Add(0);
		clueCount.Add(0);
		clueCount.Add(0);
		clueCount.Add(0);
		clueCount.Add(0);
		clueCount.Add(0);

		isHeadingAdded.Add(false);
		isHeadingAdded.Add(false);
		isHeadingAdded.Add(false);
		isHeadingAdded.Add(false);
		isHeadingAdded.Add(false);
		isHeadingAdded.Add(false);

		// Rebuilds the board each time the object is enabled; AddClue skips photos whose names
		// already exist, so re-enabling does not duplicate them.
		DisplayClues();
    }

    //	hide the clues on the noticeboard.
    public void HideClues(){
		// Searches only children, grandchildren and great-grandchildren; Color.clear makes the
		// planes fully transparent rather than disabling them.
		foreach (Transform child in transform) {
			foreach (Transform grandchild in child) {
				if(grandchild.gameObject.name=="Plane"){
				grandchild.gameObject.GetComponent<Renderer>().material.color = Color.clear;
				}
				foreach (Transform greatgrandchild in grandchild) {
					if(greatgrandchild.gameObject.name=="Plane"){
					greatgrandchild.gameObject.GetComponent<Renderer>().material.color = Color.clear;
					}
				}
			}
		}
	}
	//	shows the clues on the noticeboard
	public void ShowClues(){
        // Places any newly qualified clues first so they are tinted white along with the existing
        // ones.
        DisplayClues();
		foreach (Transform child in transform) {
			foreach (Transform grandchild in child) {
				if(grandchild.gameObject.name=="Plane"){
					grandchild.gameObject.GetComponent<Renderer>().material.color = Color.white;
				}
				foreach (Transform greatgrandchild in grandchild) {
					if(greatgrandchild.gameObject.name=="Plane"){
						greatgrandchild.gameObject.GetComponent<Renderer>().material.color = Color.white;
					}
				}
			}
		}
	}

    public void DisplayClues()
    {
        InventoryCategory clueInventory = GameMain.player_data.player_inventory.getCategory(ITEM_CATEGORY.CLUE);
        Dictionary<string, InventoryItem> inv = new Dictionary<string, InventoryItem>();
        // Slots are numbered by the clues of each category placed in this pass, so photos already
        // on the board from an earlier pass keep their slots instead of pushing clues into new ones.
        List<ITEM_SUB_CATEGORY> placed = new List<ITEM_SUB_CATEGORY>();
        // Nothing is pinned until the case paper has been investigated, but the Label lookup at
        // the end still runs.
        if (Main.game_data.case_paper_investigated)
        {
            for (int i = 0; i < GameMain.clue_manager.clue_list.Count; i++)
            {
                Clue clue = GameMain.clue_manager.clue_list[i];
                // analyzed_state is a numeric string; int.Parse throws if it is empty or not a
                // number.
                int state_level = int.Parse(clue.config.analyzed_state);
                if ((clue.config.state != ANALYZE_STATE.NONE) || (state_level >= 1))
                {

                    ITEM_SUB_CATEGORY item_category = ITEM_SUB_CATEGORY.WORDS_NOT_CLEAR;
                    Dictionary<string, string> analyzed_result = clue.config.clue_result;
                    if (clue.config.category == CLUE_CATEGORY.CRIME_CLUE)
                    {
                        inv = clueInventory.inventory;
                        // Crime clues take their sub-category from the inventory item with the
                        // same id; the dictionary indexer throws KeyNotFoundException if the clue
                        // is not in the player's clue inventory.
                        item_category = inv[clue.config.id].item.item_sub_category;
                    }
                    else
                    {
                        // Every clue that is not a crime clue goes under the suspect prefix
                        // "char".
                        item_category = ITEM_SUB_CATEGORY.SUSPECT;
                    }


                    // Example: if two MARIA_SCENE clues were already placed in this pass, the next
                    // one gets slot "3", giving the photo key "ma_ph_3".
                    string slotNumber = (placed.FindAll(c => c == item_category).Count + 1).ToString();
                    // AddClue reads this field to choose the photo texture, so it must be set
                    // before the call below.
                    currentClueID = clue.config.id;
                    bool levelOneNotAnalyzed = false;
                    if (state_level == 1 && clue.config.state == ANALYZE_STATE.NONE)
                    {
                        levelOneNotAnalyzed = true;
                    }
                    // A clue is placed when it is at level 1 and not yet analyzed, above level 1,
                    // or printed. A level 0 clue in some other non-NONE state passes the outer
                    // test but is not placed here, and neither is a level 1 clue in a state other
                    // than NONE or CLUE_PRINTED.
                    if (levelOneNotAnalyzed || state_level>1 || clue.config.state == ANALYZE_STATE.CLUE_PRINTED)
                    {
                        // Only placed clues are recorded, so skipped clues leave no gaps in the
                        // slot numbers.
                        placed.Add(item_category);
                        // At level 0 the note text is empty. Otherwise the text is looked up in
                        // clue_result by the level string, and the lookup throws if that key is
                        // absent.
                        if(clue.config.analyzed_state != "0")
                            AddClue(ClueCategory(item_category), slotNumber, analyzed_result[clue.config.analyzed_state], false);
                        else
                            AddClue(ClueCategory(item_category), slotNumber, string.Empty, false);
                    }

                }
            }
        }

        // If there are several direct children named "Label", clueMatchedText ends up holding the
        // last one.
        foreach (Transform child in transform)
        {
            if(child.gameObject.name == "Label")
            {
                clueMatchedText = child.gameObject;
            }
        }
    }
	
	public void makeClueVisible(){
		printedClue.GetComponent<UISprite>().color = Color.white;
	}
	string ClueNumber(ITEM_SUB_CATEGORY category){
		string name = ClueCategory(category);
		int clueCategoryCount = 1;
		foreach(Transform child in transform){
			if(child.gameObject.name.Contains(name)){
				clueCategoryCount++;
			}
		}
		return clueCategoryCount.ToString();
	}

	/// <summary>
	/// Maps a sub-category to the short prefix used in object names and in the coordinate file
	/// keys. Any sub-category not listed, such as WORDS_NOT_CLEAR, gives an empty prefix.
	/// </summary>
	string ClueCategory(ITEM_SUB_CATEGORY category){

        switch (category)
        {
            case ITEM_SUB_CATEGORY.SUSPECT:
                return "char";
            case ITEM_SUB_CATEGORY.MARIA_SCENE:
                return "ma";
            case ITEM_SUB_CATEGORY.ELISE_SCENE:
                return "eli";
            case ITEM_SUB_CATEGORY.HOSPITAL_SCENE:
                return "hos";
            case ITEM_SUB_CATEGORY.DANTE_SCENE:
                return "dan";
            case ITEM_SUB_CATEGORY.PRINCIPAL_SCENE:
                return "pri";
            default:
                return string.Empty;
        }
	}

    /// <summary>
    /// Gives the heading number for a prefix; for example, "eli" gives "3", so its heading key is
    /// "heading_3".
    /// </summary>
    string CategoryNumber(string category)
    {
        switch (category)
        {
            case "char":
                return "1";
            case "ma":
                return "2";
            case "eli":
                return "3";
            case "hos":
                return "4";
            case "dan":
                return "5";
            case "pri":
                return "6";
            default:
                return string.Empty;
        }
    }
	void AddClue(string category, string count, string resultText, bool printAnimation){
		// For category "ma" and count "2", the photo key is "ma_ph_2" and the note key is
		// "ma_no_2".
		string source = category+"_ph_"+count;
		string object_text = category + "_no_" + count;
		// GameObject.Find searches the whole scene for an active object. An existing photo of this
		// name stops the photo, its note and the heading from being added again.
		if(GameObject.Find(source+"3D")){
			return;
		}

		XmlDocument xmlDoc = new XmlDocument(); // xmlDoc is the new xml document.
		// The coordinate file is loaded and parsed again on every call, once for each clue placed.
		TextAsset xml_file = (TextAsset) Resources.Load("notice_board_cordinates_updated", typeof(TextAsset));
		xmlDoc.LoadXml (xml_file.text);
		
		// Each "sp" element under the "other" root gives one object key in objPath, plus x and y
		// attributes.
		XmlNodeList nodes = xmlDoc.SelectNodes("other/sp");
		
		foreach (XmlElement node in nodes){
			string objname = node.GetAttribute("objPath");
			
			// Names of five characters or fewer are skipped; every photo, note and "heading_N"
			// key is longer, so all of them are placed.
			if(objname.Length>5){
				if(objname == source){
					Vector3 position = new Vector3 (0.0f, 0.0f, 0.0f);
					
					// Maps file coordinates to board-local units: x=100, y=0 gives (16*100-800)/10
					// = 80 and (450-0)/10 = 45.
					position.x = 16.0f*float.Parse(node.GetAttribute("x"))-800f;
					position.y = 450-9.0f*float.Parse(node.GetAttribute("y"));
					position.x = position.x / 10.0f;
					position.y = position.y / 10.0f;
					position.z = 0;
					
					GameObject clueObject = Instantiate (cluePrefab, position, Quaternion.identity) as GameObject;
                    // Finds the clue that DisplayClues set and puts its texture on the prefab's
                    // last direct child. The texture is loaded from Resources under "Clues/" plus
                    // the clue's instance name; if no clue matches, the prefab keeps its own
                    // texture.
                    for (int i = 0; i < GameMain.clue_manager.clue_list.Count; i++)
                    {
                        if(GameMain.clue_manager.clue_list[i].config.id == currentClueID)
                        {
                            GameObject lastChild = null;
                            foreach (Transform child in clueObject.transform)
                            {
                                lastChild = child.gameObject;
                            }
                            string path = "Clues/" + GameMain.clue_manager.clue_list[i].config.instance_name;
                            lastChild.GetComponent<Renderer>().material.mainTexture = Resources.Load(path) as Texture2D;
                        }
                    }
                    
					// The "3D" suffix is what the duplicate check at the top and the note's parent
					// lookup search for.
					clueObject.name = objname+"3D";
					clueObject.transform.parent = gameObject.transform;
					clueObject.transform.localPosition = position;
				}
				
				if(objname == object_text){
					Vector3 position = new Vector3 (0.0f, 0.0f, 0.0f);

					position.x = 16.0f*float.Parse(node.GetAttribute("x"))-800f;
					position.y = 450-9.0f*float.Parse(node.GetAttribute("y"));
					position.x = position.x / 10.0f;
					position.y = position.y / 10.0f;
					position.z = 0;
					
					// The note is first positioned in board space and then given the photo as its
					// parent; Unity keeps the world position when the parent changes, so the note
					// stays where the board placed it.
					GameObject noteObject = Instantiate (clueNote1Prefab, position, Quaternion.identity) as GameObject;

                    noteObject.name = "Result Text";
					string photoName = source + "3D";
					
					
					noteObject.transform.parent = gameObject.transform;
					noteObject.transform.localPosition = position;
                    // The photo's sp element must come before the note's in the file, because the
                    // photo is found by name here.
                    noteObject.transform.parent = GameObject.Find(photoName).transform;
				}
				
				// A heading is added only with the first slot of a category, so each category gets
				// a single heading.
				if(count =="1"&&objname=="heading_"+CategoryNumber(category)){
					Vector3 position = new Vector3 (0.0f, 0.0f, 0.0f);
					
					position.x = 16.0f*float.Parse(node.GetAttribute("x"))-800f;
					position.y = 450-9.0f*float.Parse(node.GetAttribute("y"));
					position.x = position.x / 10.0f;
					position.y = position.y / 10.0f;
					position.z = 0;
					
					GameObject headingObject = Instantiate (headingPrefab, position, Quaternion.identity) as GameObject;		
					
					headingObject.transform.parent = gameObject.transform;
					headingObject.transform.localPosition = position;
				}
			}
		}
	}

	// Use this for initialization
	void Start () {
    }

	// Update is called once per frame
	void Update () {
	}
}
