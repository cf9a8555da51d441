/*
 * Drives an NGUI forensic analyzer panel. On Start it reads an XML layout resource and positions
 * matching child widgets. On enable it gathers the timer rings, locks the Analyze and Print
 * buttons and registers their handlers with CaseFilesGUI. Showing a clue (GenerateRequiredItems,
 * or Update once after enabling) reads the clue id from its button sprite, finds the clue in the
 * clue manager, and through UpdateRequiredItems picks the requirement to show, fills the
 * required-item slots from the forensic inventory and decides which buttons and timer ring appear.
 * The Analyze handler consumes the items, asks CaseFilesGUI for ANALYZING_IN_PROCESS and arms the
 * matching timer and notification, while the print handlers request PRINTING_CLUE and
 * CLUE_PRINTED. These methods share _clue_id, _requirements_id, current_clue_object, selectedClue,
 * timerToShow and _time_required, so a clue must be shown through UpdateRequiredItems before the
 * button handlers or the state checks run.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Assets.Scripts.Cyvalio.Engine.Core.System.Command;
using Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject;
using Assets.Scripts.Com.Game.Data.InventoryObject;
using System.Xml;

/// <summary>
/// requiredItemsDisplay needs at least as many slots as any requirement lists items. Each slot
/// needs a UISprite and a TweenRotation, and its Count and Label children need a UILabel.
/// </summary>
public class Analyzer2D : MonoBehaviour
{
	/// <summary>
	/// Rebuilt by LoadXML on Start from this object's descendants up to three levels deep, so any
	/// Inspector value is replaced.
	/// </summary>
	public List<GameObject> AnalyzerGameObjects;

	public GameObject AnalyzeButton;
	public GameObject PrintButton;
	public UISprite Result;
	public GameObject ResultAnimation;

	public List<GameObject> requiredItemsDisplay;
	public UILabel ClueNameTitle;
	/// <summary>
	/// Set by UpdateRequiredItems from the numeric clue id. Every state change sent to CaseFilesGUI
	/// passes it.
	/// </summary>
	private string _clue_id = string.Empty;
	/// <summary>
	/// Requirement key the state changes apply to. UpdateRequiredItems and ActivatePrintButton
	/// overwrite it, so callers that need the earlier value copy it first.
	/// </summary>
	private string _requirements_id = string.Empty;

	/// <summary>
	/// The requirement's time_required minus the elapsed time CaseFilesGUI reports for the clue,
	/// recomputed in UpdateRequiredItems. It becomes the timer length and the notification delay.
	/// </summary>
	private int _time_required;
	private Clue current_clue_object;

	public GameObject firstClue;
	public List<GameObject> clues;
	/// <summary>
	/// Filled from allTimers' children in hierarchy order and indexed as selectedClue + offset × 6,
	/// which gives six rings per sub-category offset.
	/// </summary>
	public List<GameObject> timers;
	public GameObject allTimers;

	private List<float> timeCompleted;
	/// <summary>
	/// Zero-based slot taken from the fourth '_'-separated part of the clue button's name.
	/// </summary>
	private int selectedClue;

	/// <summary>
	/// One-shot flag: the next Update fills the panel from clues[firstNonAnalyzedClue] and clears
	/// it.
	/// </summary>
	public bool init = false;
	public int firstNonAnalyzedClue;

	public Dictionary<string, string> elapsedTimes;

	/// <summary>
	/// Timer index of the displayed clue, set in GenerateRequiredItems and used by ShowTimer and
	/// startPrintingClue.
	/// </summary>
	private int timerToShow;

	//Text less 
	public GameObject clue_item_thumb_1;
	public GameObject clue_item_thumb_2;
	public GameObject clue_item_thumb_3;
	public GameObject clue_item_thumb_4;
	public GameObject clue_item_thumb_5;
	public GameObject clue_item_thumb_6;
	public GameObject lp_arrow_left;
	public GameObject lp_arrow_right;
	public GameObject location_text;
	public GameObject pagenation_bg;
	public GameObject magnifier;
	public GameObject transparent_tape;
	public GameObject beaker;
	public GameObject thermometer;
	public GameObject gloves;
	public GameObject analyse_btn;
	public GameObject for_text_box_1;
	public GameObject for_text_box_2;
	public GameObject for_text_box_3;
	public GameObject for_text_box_4;
	public GameObject for_text_box_5;
	public GameObject for_text_box_6;

	/// <summary>
	/// Hides every ring sprite and all its children, so no timer stays visible while the panel is
	/// off.
	/// </summary>
	void OnDisable ()
	{
		for (int i=0;i<timers.Count;i++) {
			timers [i].GetComponent<UISprite> ().enabled = false;
			foreach (Transform child in timers[i].transform) {
				child.gameObject.SetActive (false);
    		}
		}
	}

	/// <summary>
	/// Toggles the sprite animation on each slot child named GlowAnim. A child with that name but
	/// no UISpriteAnimation would throw.
	/// </summary>
	public void GlowAnimation(bool enable){

		foreach(GameObject go in requiredItemsDisplay){
			foreach (Transform child in go.transform) {
				if(child.name == "GlowAnim"){
					child.GetComponent<UISpriteAnimation>().enabled = enable;
				}
			}
		}
	}

	/// <summary>
	/// Runs on every activation, and before Start on the first one.
	/// </summary>
	void OnEnable ()
	{	
		CaseFilesGUI.instance.InitializeTimers ();

		// Rings are appended in allTimers' child order, which the index formula selectedClue +
		// offset × 6 depends on.
		foreach (Transform child in allTimers.transform) {
			timers.Add (child.gameObject);
		}
		GlowAnimation (false);

		timeCompleted = new List<float> ();
		for (int i = 0; i < 6; i++) {
			timeCompleted.Add (0);
		}



		// Both buttons start locked. UpdateRequiredItems unlocks them once a shown clue qualifies.
		AnalyzeButton.GetComponent<UIButton> ().isEnabled = false;
		AnalyzeButton.GetComponent<UISprite> ().spriteName = "analyse_locked";

		PrintButton.GetComponent<UIButton> ().isEnabled = false;
		PrintButton.GetComponent<UISprite>().spriteName = "print_locked";

		// Set Button Delegates
		CaseFilesGUI.instance.setButtonDelegate(Buttons.Analyze , this, "changeClueState", null);
		CaseFilesGUI.instance.setButtonDelegate(Buttons.Print , this, "startPrintingClue", null);
		
		// The fill is deferred to Update. Only an active first clue schedules it.
		if (firstClue.activeSelf)
			init = true;
	}

	void Awake ()
	{
	}
	
	/// <summary>
	/// For every sp element under the root other element, each collected object whose name equals
	/// objPath gets that layout. Objects deeper than three levels are never matched, and same-named
	/// objects all get the same layout.
	/// </summary>
	private void LoadXML() {

		AnalyzerGameObjects = new List<GameObject> ();
		foreach (Transform child in transform)
		{
			AnalyzerGameObjects.Add(child.gameObject);
		
			foreach (Transform subchild in child)
			{
				AnalyzerGameObjects.Add(subchild.gameObject);
	
				foreach(Transform subsubchild in subchild) {
					AnalyzerGameObjects.Add(subsubchild.gameObject);
				}
			}			
		}

		XmlDocument doc = new XmlDocument();
		// A null resolver stops XmlDocument from fetching external DTDs or entities.
		doc.XmlResolver = null;
		// If the resource is missing, Resources.Load returns null and reading .text throws.
		TextAsset textAsset = (TextAsset)Resources.Load("NGUI/Analyzer2D/analyser_cordinates", typeof(TextAsset));
		doc.LoadXml(textAsset.text);


		XmlNodeList nodes = doc.SelectNodes("other/sp");

		foreach (XmlElement node in nodes)
		{
			string strNodeName = node.GetAttribute("objPath");

			foreach (GameObject gObj in AnalyzerGameObjects) {
				if(gObj.name == strNodeName) {
					SetGameObjectProperties(node, gObj);
				}
			}
		}
	}

	void Start ()
	{
		LoadXML ();
	}


	/// <summary>
	/// x and y map onto a 1600×900 space centred on the origin with y pointing up, using 16·x − 800
	/// and 450 − 9·y. For example x=0 gives −800, x=100 gives 800, and x=50, y=50 gives (0, 0).
	/// </summary>
	private void SetGameObjectProperties(XmlElement node, GameObject obj) {
		
		float W = float.Parse(node.GetAttribute("w"));
		float H = float.Parse(node.GetAttribute("h"));

		float X = float.Parse(node.GetAttribute("x"));
		float Y = float.Parse(node.GetAttribute("y"));

		float Z = 0;

		Vector2 screenScaleRatio = new Vector2(16, 9);
		float screenWidth = 1600;
		float screenHeight = 900;


		if(obj.name == "wall_bg" || obj.name == "analyser_bg") {
			X = screenScaleRatio.x * X - (screenWidth/2);
			Y = (screenHeight/2) - (screenScaleRatio.y * Y);
		}
		else {

			// All other widgets sit 1.2 times farther from the centre: x=75, y=25 gives (400·1.2,
			// 225·1.2) = (480, 270).
			X = (screenScaleRatio.x * X - (screenWidth/2))  * 1.2f;
			Y = ((screenHeight/2) - (screenScaleRatio.y * Y)) * 1.2f;
		}


		// Width and height are truncated to int, and z is always 0.
		obj.transform.GetComponent<UIWidget>().SetDimensions((int)W, (int)H);
		obj.transform.localPosition = new Vector3(X, Y, Z);
	}

	void Update ()
	{
		if (init) {
			init = false;
			// firstNonAnalyzedClue must be a valid index into clues.
			GenerateRequiredItems (clues [firstNonAnalyzedClue]);
		}
	}

	/// <summary>
	/// Asks CaseFilesGUI for CLUE_PRINTED on the current clue and requirement. The command argument
	/// is ignored.
	/// </summary>
	public void cluePrinted (AbstractCommand command)
	{
		CaseFilesGUI.instance.changeClueState(_clue_id, _requirements_id, ANALYZE_STATE.CLUE_PRINTED, WARRANT_STATE.NONE);
	}

	/// <summary>
	/// Print handler: requests PRINTING_CLUE, then zeroes the displayed timer's progress, total
	/// time and required time.
	/// </summary>
	private void startPrintingClue (AbstractCommand command)
	{
		CaseFilesGUI.instance.changeClueState(_clue_id, _requirements_id, ANALYZE_STATE.PRINTING_CLUE, WARRANT_STATE.NONE);

		timers [timerToShow].GetComponent<AnalyzerTimer> ().percentageDone = 0;
		timers [timerToShow].GetComponent<AnalyzerTimer> ().totalTime = 0;
		timers [timerToShow].GetComponent<AnalyzerTimer> ().timeRequired = 0;
	}

	/// <summary>
	/// Requests CLUE_ANALYZED, then re-evaluates the Print button from current_clue_object's
	/// requirement states.
	/// </summary>
	private void analyzeComplete (AbstractCommand command)
	{
		CaseFilesGUI.instance.changeClueState(_clue_id, _requirements_id, ANALYZE_STATE.CLUE_ANALYZED, WARRANT_STATE.NONE);
		ActivatePrintButton ();
	}

	/// <summary>
	/// Analyze handler: locks the button, starts the result animation, requests
	/// ANALYZING_IN_PROCESS, consumes the items and arms the clue's timer and notification.
	/// </summary>
	private void changeClueState (AbstractCommand command)
	{
		AnalyzeButton.GetComponent<UIButton> ().isEnabled = false;
		AnalyzeButton.GetComponent<UISprite> ().spriteName = "analyse_locked";

		ResultAnimation.GetComponent<UISprite> ().enabled = true;
		ResultAnimation.GetComponent<UISpriteAnimation> ().enabled = true;

		CaseFilesGUI.instance.changeClueState(_clue_id, _requirements_id, ANALYZE_STATE.ANALYZING_IN_PROCESS, WARRANT_STATE.NONE);
		// Copied before UpdateRequiredItems, which can overwrite _requirements_id. The timer must
		// carry the requirement that was started.
		string requirementsId = _requirements_id;

		// Passing true removes each required item's count from the inventory. The call also
		// recomputes _time_required used below.
		UpdateRequiredItems (int.Parse (_clue_id), true);

		// Same index as timerToShow: with selectedClue 2 and a sub-category that casts to 5, timer
		// 2 + (5 − 4)·6 = 8 is used.
		int clue_sub_sub_category_offset = (int)GameMain.game_resource_cache.item_cache[_clue_id].item_sub_category;
		clue_sub_sub_category_offset = clue_sub_sub_category_offset - 4;  // (4 is about to change)
		timers[selectedClue + (clue_sub_sub_category_offset*6)].GetComponent<AnalyzerTimer>().timeRequired = _time_required;
		timers[selectedClue + (clue_sub_sub_category_offset*6)].GetComponent<AnalyzerTimer>().SetFrameRatio();
		timers[selectedClue + (clue_sub_sub_category_offset*6)].GetComponent<AnalyzerTimer> ().timeFloat = 0;
		timers[selectedClue + (clue_sub_sub_category_offset*6)].GetComponent<AnalyzerTimer> ().done = false;
		timers[selectedClue + (clue_sub_sub_category_offset*6)].GetComponent<AnalyzerTimer>().clue_id = _clue_id;
		timers [selectedClue + (clue_sub_sub_category_offset*6)].GetComponent<AnalyzerTimer> ().requirements_id = requirementsId;
		timers[selectedClue + (clue_sub_sub_category_offset*6)].GetComponent<UISprite> ().enabled = true;
		timers[selectedClue + (clue_sub_sub_category_offset*6)].GetComponent<ELANNotification>().message = GameMain.game_resource_cache.item_cache[_clue_id].label + " has been analyzed";
		timers [selectedClue + (clue_sub_sub_category_offset * 6)].GetComponent<ELANNotification> ().title = "Clue Analyzed";
		// The delay is _time_required, the remaining time just recomputed by UpdateRequiredItems.
		timers[selectedClue + (clue_sub_sub_category_offset*6)].GetComponent<ELANNotification> ().delay = _time_required;





		timers [selectedClue + (clue_sub_sub_category_offset*6)].GetComponent<ELANNotification> ().send ();
	}

	/// <summary>
	/// Walks requirements in dictionary order. It returns true at the first ANALYZING_IN_PROCESS,
	/// or at an analyzed one when the clue is printed. A WAITING entry returns false if an analyzed
	/// one came earlier, else true. For example [ANALYZED, WAITING] on an unprinted clue gives
	/// false, and an empty set gives true. UpdateRequiredItems uses the result to pick
	/// ShowTimer(true) or ShowTimer(false).
	/// </summary>
	public bool readyToAnalyzeOrBeingAnalyzed ()
	{	
		Dictionary<string, ForensicRequirementConfig> required_items = current_clue_object.config.required_items_to_analyze;
		string requirementId = string.Empty;
		foreach (KeyValuePair<string, ForensicRequirementConfig> pair in required_items)
		{
			if (pair.Value.clue_state.ToUpper () == ANALYZE_STATE.ANALYZING_IN_PROCESS.ToString()) {
				return true;
			}
			if (pair.Value.clue_state.ToUpper () == ANALYZE_STATE.CLUE_ANALYZED.ToString()) {

				if(current_clue_object.config.state == ANALYZE_STATE.CLUE_PRINTED)
					return true;
				requirementId = pair.Key;
			}
			if (pair.Value.clue_state.ToUpper () == ANALYZE_STATE.WAITING_TO_BE_ANALYZED.ToString()) {
				if(requirementId != string.Empty)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}
		if(requirementId != string.Empty)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// False if any requirement is ANALYZING_IN_PROCESS, or if any is CLUE_ANALYZED while the clue
	/// is not CLUE_PRINTED. Otherwise true, including for an empty requirement set.
	/// </summary>
	public bool ActivateAnalyzeButton ()
	{	

		Dictionary<string, ForensicRequirementConfig> required_items = current_clue_object.config.required_items_to_analyze;
		string requirementId = string.Empty;
		foreach (KeyValuePair<string, ForensicRequirementConfig> pair in required_items)
		{
			if (pair.Value.clue_state.ToUpper () == ANALYZE_STATE.CLUE_ANALYZED.ToString()) {
				requirementId = pair.Key;
			}
			
			if (pair.Value.clue_state.ToUpper () == ANALYZE_STATE.ANALYZING_IN_PROCESS.ToString()) {
				return false;
			}
		}
		if (current_clue_object.config.state == ANALYZE_STATE.CLUE_PRINTED)
			requirementId = string.Empty;

		if (requirementId != string.Empty) {
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Takes the last CLUE_ANALYZED key in dictionary order and stores it in _requirements_id when
	/// one exists. Printing is enabled only if such a key exists and the clue is not yet
	/// CLUE_PRINTED. Enabling leaves the sprite name untouched, while disabling resets it to
	/// print_locked.
	/// </summary>
	public void ActivatePrintButton ()
	{	
		bool anyAnalyzed = false;
		Dictionary<string, ForensicRequirementConfig> required_items = current_clue_object.config.required_items_to_analyze;
		string requirementId = string.Empty;
		foreach (KeyValuePair<string, ForensicRequirementConfig> pair in required_items)
		{	
			if (pair.Value.clue_state.ToUpper () == ANALYZE_STATE.CLUE_ANALYZED.ToString()) {
				requirementId = pair.Key;
				anyAnalyzed = true;
			}
		}
		if(anyAnalyzed){
			_requirements_id = requirementId;
		}

		if (current_clue_object.config.state == ANALYZE_STATE.CLUE_PRINTED)
			requirementId = string.Empty;
		
		if (requirementId != string.Empty) {
			PrintButton.GetComponent<UIButton> ().isEnabled = true;
		} else {
			PrintButton.GetComponent<UIButton> ().isEnabled = false;
			PrintButton.GetComponent<UISprite>().spriteName = "print_locked";
					}
	}

	/// <summary>
	/// Only underscores change, each to a space: "a_b_c" becomes "a b c".
	/// </summary>
	private string RemoveSpecialCharacters (string str)
	{
		string ret = string.Empty;
		for (int i = 0; i < str.Length; i++) {
			if (str [i] == '_') {
				ret += " ";
			} else {
				ret += str [i];
			}
		}
		return ret;
	}
	
	/// <summary>
	/// Each sprite keeps the part before its first '_' and gains "_inactive". A name with no '_'
	/// makes IndexOf return -1, and Substring then throws.
	/// </summary>
	private void resetClues() {
		for (int i=0; i<clues.Count;i++) {
			string sprite = clues [i].GetComponent<UIButton> ().normalSprite;
			sprite = sprite.Substring (0, sprite.IndexOf ("_"));
			sprite = sprite + "_inactive";
			clues [i].GetComponent<UIButton> ().normalSprite = sprite;
		}
	}

	/// <summary>
	/// Ids are compared as integers, and the last matching clue wins. With no match the first clue
	/// in the list is used. Returns true when no requirement is WAITING_TO_BE_ANALYZED, so an empty
	/// set counts as completed.
	/// </summary>
	private bool Completed(string id) {

		string requirementId = string.Empty;
		int index = 0;
		for(int i=0;i<GameMain.clue_manager.clue_list.Count;i++) {
			Clue clue = GameMain.clue_manager.clue_list[i];
			
			if (int.Parse(clue.config.id) == int.Parse(id))
				index = i;
		}
		Clue clue_object = GameMain.clue_manager.clue_list [index];
		Dictionary<string, ForensicRequirementConfig> required_items = clue_object.config.required_items_to_analyze;
		foreach (KeyValuePair<string, ForensicRequirementConfig> pair in required_items)
		{
			if (pair.Value.clue_state.ToUpper () == ANALYZE_STATE.WAITING_TO_BE_ANALYZED.ToString()) {
				requirementId = pair.Key;
				break;
			}
		}
		if (requirementId == string.Empty) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// The ring sprite appears only while its AnalyzerTimer is not done, but its children are
	/// always activated.
	/// </summary>
	public void ShowRing(int n) {
		if(!timers[n].GetComponent<AnalyzerTimer>().done)
			timers[n].GetComponent<UISprite> ().enabled = true;

		foreach (Transform child in timers[n].transform) {
			child.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Hides every ring, then activates the children of timerToShow. With show the ring is enabled
	/// and labels get the highlight colour; without it the ring stays hidden and labels turn grey.
	/// Every child of that ring needs a UILabel.
	/// </summary>
	public void ShowTimer(bool show) {
		int timerIndex = timerToShow;
		for (int t = 0; t < timers.Count; t++) {
			timers [t].GetComponent<UISprite> ().enabled = false;
			foreach (Transform child in timers[t].transform) {
				child.gameObject.SetActive (false);
			}
		}

		foreach (Transform child in timers[timerIndex].transform) {
			child.gameObject.SetActive (true);
			if(show) {
			timers[timerIndex].GetComponent<UISprite> ().enabled = true;
			child.gameObject.GetComponent<UILabel>().color = new Color(0.396f, 0.980f, 1.000f);
			}
			else {
				timers [timerIndex].GetComponent<UISprite> ().enabled = false;
				child.gameObject.GetComponent<UILabel>().color = new Color(0.665f, 0.665f, 0.665f);
			}
		}
	}

	/// <summary>
	/// Blanks every slot and replays its rotation tween, stops the result animation and greys the
	/// selected timer's labels.
	/// </summary>
	public void EmptyClue()
	{
		for (int i=0; i<requiredItemsDisplay.Count; i++) {
			
			requiredItemsDisplay[i].GetComponent<UISprite>().spriteName = "blank_required_item" ;
			foreach (Transform child in requiredItemsDisplay[i].transform) {
				if (child.gameObject.name == "Count") {
					child.gameObject.GetComponent<UILabel>().text = string.Empty;
					child.gameObject.GetComponent<UILabel>().color = new Color(0.396f, 0.980f, 1.000f);
				}
				if(child.gameObject.name == "Label") {
					child.gameObject.GetComponent<UILabel>().text = string.Empty;
					child.gameObject.GetComponent<UILabel>().color = new Color(0.396f, 0.980f, 1.000f);
					child.gameObject.GetComponent<UILabel>().enabled = false;
				}
				
			}

			requiredItemsDisplay[i].GetComponent<TweenRotation>().enabled = true;
			requiredItemsDisplay[i].GetComponent<TweenRotation> ().ResetToBeginning ();
			requiredItemsDisplay[i].GetComponent<TweenRotation>().PlayForward();
		}
		
		ResultAnimation.GetComponent<UISprite> ().enabled = false;
		ResultAnimation.GetComponent<UISpriteAnimation> ().enabled = false;
		ShowTimer (false);
		
		// This disables the UIButton component itself rather than setting isEnabled.
		// GenerateRequiredItems re-enables it when an active clue is shown.
		AnalyzeButton.GetComponent<UIButton>().enabled = false;
		Result.spriteName = "blank_result";


	}
	/// <summary>
	/// Inactive clue objects clear the panel instead.
	/// </summary>
	public void GenerateRequiredItems(GameObject clue) {
		
		if (!clue.activeSelf) {
			EmptyClue();
			return;
		}
		
		AnalyzeButton.GetComponent<UIButton>().enabled = true;
		
		resetClues ();
		string sprite = clue.GetComponent<UIButton> ().normalSprite;
		// The clue id is the sprite prefix before the first '_': "12_inactive" gives id "12" and
		// sprite "12_active". resetClues runs first, so only this button stays active.
		sprite = sprite.Substring (0, sprite.IndexOf ("_"));
		string clue_id = sprite;
		sprite = sprite + "_active";
		clue.GetComponent<UIButton> ().normalSprite = sprite;
		
		// A name like "clue_btn_x_3" gives selectedClue 2. The name needs at least four
		// '_'-separated parts.
		selectedClue = int.Parse(clue.gameObject.name.Split(new char[]{'_'})[3]) - 1;

		int clue_sub_sub_category_offset = (int)GameMain.game_resource_cache.item_cache[clue_id].item_sub_category;
		clue_sub_sub_category_offset = clue_sub_sub_category_offset - 4;  // (4 is about to change)
		
		timerToShow = selectedClue + (clue_sub_sub_category_offset*6);
		


		Result.spriteName = clue_id + "_result";
		
		// Update Required Items	
		UpdateRequiredItems (int.Parse(clue_id), false);
		// ActivatePrintButton can overwrite _requirements_id. Restoring it keeps the requirement
		// UpdateRequiredItems chose, so this call only refreshes the Print button.
		string tempReq = _requirements_id;
		ActivatePrintButton ();
		_requirements_id = tempReq;	
		
		
		ClueNameTitle.text = GameMain.game_resource_cache.item_cache [clue_id].label;
	}
	
	/// <summary>
	/// Picks the requirement to display, fills the slots and sets the buttons and timer. With
	/// useItems it also consumes the required items.
	/// </summary>
	private void UpdateRequiredItems(int id, bool useItems)
	{	
		_clue_id = id.ToString();
		
		int index = 0;
		bool waiting = false;
		// The last clue with a matching numeric id wins. With no match, index stays 0 and the
		// first clue is used.
		for(int i=0;i<GameMain.clue_manager.clue_list.Count;i++) {
			Clue clue = GameMain.clue_manager.clue_list[i];
			
			if (int.Parse(clue.config.id) == id)
				index = i;
		}
		current_clue_object = GameMain.clue_manager.clue_list [index];
		Dictionary<string, ForensicRequirementConfig> required_items = current_clue_object.config.required_items_to_analyze;
		string requirementId = string.Empty;
		// The first requirement not yet analyzed becomes current. The result animation runs only
		// if that requirement is ANALYZING_IN_PROCESS.
		foreach (KeyValuePair<string, ForensicRequirementConfig> pair in required_items)
		{
			if (pair.Value.clue_state.ToUpper () != ANALYZE_STATE.CLUE_ANALYZED.ToString()) {
				if (pair.Value.clue_state.ToUpper () == ANALYZE_STATE.WAITING_TO_BE_ANALYZED.ToString()) {
					waiting = true;
				}
				if (pair.Value.clue_state.ToUpper () == ANALYZE_STATE.ANALYZING_IN_PROCESS.ToString()) {
					ResultAnimation.GetComponent<UISprite> ().enabled = true;
					ResultAnimation.GetComponent<UISpriteAnimation> ().enabled = true;
				}
				else {
					ResultAnimation.GetComponent<UISprite> ().enabled = false;
					ResultAnimation.GetComponent<UISpriteAnimation> ().enabled = false;
				}
				requirementId = pair.Key;
				_requirements_id = requirementId;
				break;
			}
		}
		bool anyAnalyzed = false;
		string lastAnalyzedReqId = string.Empty;
		// An analyzed requirement on an unprinted clue overrides that choice with the last
		// analyzed key, so the Print flow targets it.
		foreach (KeyValuePair<string, ForensicRequirementConfig> pair in required_items)
		{
			if (pair.Value.clue_state.ToUpper () == ANALYZE_STATE.CLUE_ANALYZED.ToString()) {
				anyAnalyzed = true;
				lastAnalyzedReqId = pair.Key;
			}
		}
		if (anyAnalyzed && current_clue_object.config.state != ANALYZE_STATE.CLUE_PRINTED) {
			requirementId = lastAnalyzedReqId;
			_requirements_id = requirementId;
		}
			
		InventoryCategory cat = GameMain.player_data.player_inventory.getCategory(ITEM_CATEGORY.FORENSIC);
		
		int counter = 0;
		if (requirementId == string.Empty) {
			AnalyzeButton.GetComponent<UIButton>().isEnabled = false;
			AnalyzeButton.GetComponent<UISprite>().spriteName = "analyse_locked";
		}
	

		// No current requirement: the clue is fully analyzed and printed, or it has none. The
		// panel is blanked the same way EmptyClue does it.
		if (requirementId == string.Empty) {	
			for (int i=0; i<requiredItemsDisplay.Count; i++) {
				requiredItemsDisplay[i].GetComponent<UISprite>().spriteName = "blank_required_item" ;
				foreach (Transform child in requiredItemsDisplay[i].transform) {
					if (child.gameObject.name == "Count") {
						child.gameObject.GetComponent<UILabel>().text = string.Empty;
						child.gameObject.GetComponent<UILabel>().color = new Color(0.396f, 0.980f, 1.000f);
					}
					if(child.gameObject.name == "Label") {
						child.gameObject.GetComponent<UILabel>().text = string.Empty;
						child.gameObject.GetComponent<UILabel>().color = new Color(0.396f, 0.980f, 1.000f);
						child.gameObject.GetComponent<UILabel>().enabled = false;
					}
					
				}

				requiredItemsDisplay[i].GetComponent<TweenRotation>().enabled = true;
				requiredItemsDisplay[i].GetComponent<TweenRotation> ().ResetToBeginning ();
				requiredItemsDisplay[i].GetComponent<TweenRotation>().PlayForward();
			}
			ResultAnimation.GetComponent<UISprite> ().enabled = false;
			ResultAnimation.GetComponent<UISpriteAnimation> ().enabled = false;
			ShowTimer(false);
		}
		
		// Slots stay untouched when the inventory has no forensic category.
		if (cat != null && requirementId != string.Empty) {
			Dictionary<string, InventoryItem> inventory = cat.inventory;
			counter = 0;
			int foundItems = 0;
			// For example time_required "120" minus elapsed "45" leaves 75.
			_time_required = int.Parse (required_items [requirementId].time_required) - int.Parse(CaseFilesGUI.instance.GetElapsedTime(_clue_id));
			// Entries fill slots in order, so the nth entry always goes to
			// requiredItemsDisplay[n].
			foreach (AnalyzeData item in required_items[requirementId].analyze_data) {
				if(useItems) {
					GameMain.player_data.player_inventory.removeItemFromInventory(item.item_id, uint.Parse(item.count));
				}
				InventoryItem tempInv;
				if (inventory.TryGetValue (item.item_id, out tempInv)) {
					
					// A slot shows the plain icon only when the stock covers the required count.
					// The "_lock" icon is used for a stock short of it or an item missing from the
					// inventory.
					if (int.Parse (inventory [item.item_id].count.ToString ()) >= int.Parse (item.count)) {
						foundItems++;
						requiredItemsDisplay[counter].GetComponent<UISprite>().spriteName = GameMain.game_resource_cache.item_cache[item.item_id].instance_name ;
					}
					if (inventory [item.item_id].count < int.Parse (item.count)) {
						requiredItemsDisplay[counter].GetComponent<UISprite>().spriteName = GameMain.game_resource_cache.item_cache[item.item_id].instance_name + "_lock";

						foreach (Transform child in requiredItemsDisplay[counter].transform) {
							child.gameObject.GetComponent<UILabel>().color = new Color(0.396f, 0.980f, 1.000f);
						}
					}
					foreach (Transform child in requiredItemsDisplay[counter].transform) {
						if (child.gameObject.name == "Count") {
							child.gameObject.GetComponent<UILabel>().text = inventory[item.item_id].count.ToString();	
							child.gameObject.GetComponent<UILabel>().color = new Color(0.396f, 0.980f, 1.000f);
						}
						if (child.gameObject.name == "Label") {
							child.gameObject.GetComponent<UILabel>().text = inventory[item.item_id].item.label;
							child.gameObject.GetComponent<UILabel>().color = new Color(0.396f, 0.980f, 1.000f);
							child.gameObject.GetComponent<UILabel>().enabled = false;
						}
						
					}
				} else {
					// Missing items show the lock icon, a count of 0 and grey labels named from
					// the resource cache.
					requiredItemsDisplay[counter].GetComponent<UISprite>().spriteName = GameMain.game_resource_cache.item_cache[item.item_id].instance_name + "_lock";
					foreach (Transform child in requiredItemsDisplay[counter].transform) {
						if (child.gameObject.name == "Count") {
							child.gameObject.GetComponent<UILabel>().text = "0";
							child.gameObject.GetComponent<UILabel>().color = new Color(0.655f, 0.655f, 0.655f);
						}
						if (child.gameObject.name == "Label") {
							child.gameObject.GetComponent<UILabel>().text = GameMain.game_resource_cache.item_cache[item.item_id].label;
							child.gameObject.GetComponent<UILabel>().color = new Color(0.655f, 0.655f, 0.655f);
							child.gameObject.GetComponent<UILabel>().enabled = false;
						}
					}
				}
				requiredItemsDisplay[counter].GetComponent<TweenRotation>().enabled = true;
				requiredItemsDisplay[counter].GetComponent<TweenRotation> ().ResetToBeginning ();
				requiredItemsDisplay[counter].GetComponent<TweenRotation>().PlayForward();

				counter++;
			}


			
			// Analysis unlocks only when exactly five entries have enough stock and
			// ActivateAnalyzeButton agrees. With four of five covered it stays locked, and it is
			// always locked right after consuming items.
			if (foundItems == 5 && !useItems && ActivateAnalyzeButton()) {
				AnalyzeButton.GetComponent<UIButton>().isEnabled = true;
			} else {
				AnalyzeButton.GetComponent<UIButton>().isEnabled = false;
				AnalyzeButton.GetComponent<UISprite>().spriteName = "analyse_locked";

			}

			if(readyToAnalyzeOrBeingAnalyzed()) {
				ShowTimer (true);
			}
			else {
				ShowTimer (false);
			}
		}
	}
}
