/*
 * Drives the forensic analyzer screen: a row of clue buttons, the required-item slots for the
 * selected clue, Analyze and Print buttons, and progress timers indexed by clue position and
 * forensic sub-category. On enable it lays out its child widgets from an XML coordinate file and
 * collects the timers. It also locks both buttons and registers changeClueState and
 * startPrintingClue with CaseFilesGUI as the Analyze and Print handlers. Selecting a clue goes
 * through GenerateRequiredItems, which marks the clue active, picks its timer and calls
 * UpdateRequiredItems. That call chooses the requirement to show, fills the slots from the
 * forensic inventory and decides whether Analyze may be pressed. Clue and requirement states are
 * written through CaseFilesGUI.changeClueState, with _clue_id and _requirements_id carrying the
 * current clue between button callbacks, and read back from GameMain.clue_manager to restyle the
 * slots.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using Assets.Scripts.Com.Game.Data.InventoryObject;
using Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject;
using Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Cyvalio.Engine.Core.System.Command;

public class Analyzer : MonoBehaviour {

	/// <summary>
	/// Id of the clue currently shown; UpdateRequiredItems sets it from the selected clue, and the
	/// Analyze and Print callbacks read it, so a clue must be selected before either button fires.
	/// </summary>
	public string _clue_id = string.Empty;
	/// <summary>
	/// Key into the current clue's required_items_to_analyze; UpdateRequiredItems chooses it, and
	/// ActivatePrintButton may move it to the last analyzed requirement.
	/// </summary>
	public string _requirements_id = string.Empty;
	public Color analyzerWhiteText = new Color (0.52f, 0.99f, 0.95f);
	public Color analyzerGrayText = new Color (0.3f, 0.52f, 0.58f);

	public GameObject AnalyzeButton;
	public GameObject PrintButton;
	public UISprite Result;
	public UILabel resultDesc;
	public UILabel analyzeButtonText;
	public GameObject ResultAnimation;

	public System.Collections.Generic.List<GameObject> requiredItemsDisplay;
	public UILabel ClueNameTitle;

	/// <summary>
	/// Seconds still left for the current requirement after subtracting elapsed time, clamped at
	/// zero; computed in UpdateRequiredItems and handed to the timer and the notification by
	/// changeClueState.
	/// </summary>
	int _time_required ;
	
	/// <summary>
	/// Clue record found by UpdateRequiredItems; the button-state checks read its requirements, so
	/// they depend on UpdateRequiredItems having run first.
	/// </summary>
	Clue current_clue_object = null ;

	public GameObject firstClue;
	public System.Collections.Generic.List<GameObject> clues;

	/// <summary>
	/// Timers are addressed as clue position plus six times the sub-category offset, so the list
	/// order must group them in sixes.
	/// </summary>
	public System.Collections.Generic.List<GameObject> timers;
	public GameObject allTimers;
	System.Collections.Generic.List<float> timeCompleted;

	/// <summary>
	/// Zero-based clue position taken from the clue object's name, e.g. an object named "3" gives
	/// 2.
	/// </summary>
	int selectedClue;

	/// <summary>
	/// Set by OnEnable when firstClue is active and consumed once by Update.
	/// </summary>
	public bool init;

	ELANNotification[] clueNotifications;

	System.Collections.Generic.List<GameObject> categoriesList;
	/// <summary>
	/// Index into clues that Update selects once after the screen is enabled.
	/// </summary>
	public int firstNonAnalyzedClue;
	
	public System.Collections.Generic.Dictionary<string, string> elapsedTimes;

	/// <summary>
	/// Index into timers of the ring for the selected clue, computed in GenerateRequiredItems.
	/// </summary>
	int timerToShow;

	public System.Collections.Generic.List<GameObject> forensicItemLabels;

	public System.Collections.Generic.List<GameObject> AnalyzerGameObjects;

	public AnalyzerLeftPanel analyzerLeftPanelScript;

	/// <summary>
	/// isPrinting is raised by startPrintingClue and lowered by cluePrinted; being static, it is
	/// shared by every Analyzer.
	/// </summary>
	public static bool isPrinting;
	/// <summary>
	/// Holds the last Analyzer whose Awake ran; a second instance would replace it.
	/// </summary>
	public static Analyzer analyserInstance = null;

	string previousClickedClueObjSpriteName;
	/// <summary>
	/// Id of the clue the player last selected; ShowResult and the colour checks ignore calls for
	/// any other id.
	/// </summary>
	string clickedClueID;

	private void Awake() {
		Analyzer.analyserInstance = this;
	}

	/// <summary>
	/// Re-enables the lever panel buttons; it is reached through Invoke by name from OnDisable, so
	/// renaming it breaks that call.
	/// </summary>
	void EnableFix() {
		Debug.Log (" ENABLING FROM INSIDIE ");
		CaseFilesGUI.instance._leverPanel.EnableButtons();
	}

	void OnDisable() {
		// Hides every timer ring and its child labels so none stay visible while the screen is
		// off.
		for (int i = 0; i < this.timers.Count; i++) {
			this.timers[i].GetComponent<UISprite>().enabled = false;
			foreach (Transform child in this.timers[i].transform) {
				child.gameObject.SetActive(false);
			}
		}

		Debug.Log ("ON DISABLE ANALYSER ENABLING ");
		// Unlocks the lever panel one second later through EnableFix.
		Invoke ("EnableFix", 1f);
	}

	/// <summary>
	/// Same hiding as OnDisable, without the delayed lever panel unlock.
	/// </summary>
	public void DisableTimers() {
		for (int i = 0; i < this.timers.Count; i++) {
			this.timers[i].GetComponent<UISprite>().enabled = false;
			foreach (Transform child in this.timers[i].transform) {
				child.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Looks the clue up by numeric id: the last match wins, and an id with no match falls back to
	/// the first clue in the list. Ids must parse as integers or int.Parse throws.
	/// </summary>
	bool Analyzing(string id){
		int index=0;
		for (int i = 0; i < GameMain.clue_manager.clue_list.Count; i++) {
			var clue = GameMain.clue_manager.clue_list[i];
			if(int.Parse(clue.config.id) == int.Parse(id)){
				index = i;
			}
		}
		
		Clue clue_object = GameMain.clue_manager.clue_list[index];
		var requirements =clue_object.config.required_items_to_analyze;
		// Only the first entry the enumeration yields is checked; an empty requirement set gives
		// false.
		foreach(KeyValuePair<string,ForensicRequirementConfig> req_items in requirements)
		{
			if(req_items.Value.clue_state.ToUpper() == ANALYZE_STATE.ANALYZING_IN_PROCESS.ToString())
				return true;
			
			return false;
		}
		
		return false;
	}
	
	/// <summary>
	/// Same look-up as Analyzing; true only when the first requirement entry is in CLUE_ANALYZED.
	/// </summary>
	bool Analyzed(string id){
		int index=0;
		for (int i = 0; i < GameMain.clue_manager.clue_list.Count; i++) {
			var clue = GameMain.clue_manager.clue_list[i];
			if(int.Parse(clue.config.id) == int.Parse(id)){
				index = i;
			}
		}
		
		Clue clue_object = GameMain.clue_manager.clue_list[index];
		var requirements =clue_object.config.required_items_to_analyze;
		foreach(KeyValuePair<string,ForensicRequirementConfig> req_items in requirements)
		{
			if(req_items.Value.clue_state.ToUpper() == ANALYZE_STATE.CLUE_ANALYZED.ToString())
				return true;
			
			return false;
		}
		
		return false;
	}

	/// <summary>
	/// Unlike Analyzing and Analyzed, this reads the clue's own state instead of a requirement's
	/// state.
	/// </summary>
	bool Printed(string id){
		int index=0;
		for (int i = 0; i < GameMain.clue_manager.clue_list.Count; i++) {
			var clue = GameMain.clue_manager.clue_list[i];
			if(int.Parse(clue.config.id) == int.Parse(id)){
				index = i;
			}
		}
		
		Clue clue_object = GameMain.clue_manager.clue_list[index];
		if(clue_object.config.state.ToString() == ANALYZE_STATE.CLUE_PRINTED.ToString())
				return true;
		
		return false;
	}
	
	/// <summary>
	/// Joins result texts "1", "2" and "3" with a blank line between; "1" must exist or the
	/// dictionary indexer throws, and "3" is added even when "2" is missing.
	/// </summary>
	public string ClueResultDescription(string id){
		int index=0;
		for (int i = 0; i < GameMain.clue_manager.clue_list.Count; i++) {
			var clue = GameMain.clue_manager.clue_list[i];
			if(int.Parse(clue.config.id) == int.Parse(id)){
				index = i;
			}
		}
		
		Clue clue_object = GameMain.clue_manager.clue_list[index];
		string desc = clue_object.config.clue_result["1"];
		if(clue_object.config.clue_result.ContainsKey("2")) {
			desc += "\n\n" + clue_object.config.clue_result["2"];
		}

		if(clue_object.config.clue_result.ContainsKey("3")) {
			desc += "\n\n" + clue_object.config.clue_result["3"];
		}

		return desc;
	}
	
	/// <summary>
	/// Collects descendants down to three levels below this object, not the object itself, so tags
	/// named in the XML can be matched against them.
	/// </summary>
	void LoadXML() {
		AnalyzerGameObjects = new System.Collections.Generic.List<GameObject>();

		foreach (Transform child1 in this.transform) {
			AnalyzerGameObjects.Add (child1.gameObject);
			foreach (Transform child2 in child1) {
				AnalyzerGameObjects.Add (child2.gameObject);
				foreach (Transform child3 in child2) {
					AnalyzerGameObjects.Add (child3.gameObject);
				}
			}
		}

		XmlDocument doc = new XmlDocument();

		// Resources.Load returns null for a missing asset, which would make the following line
		// throw.
		TextAsset textAsset = (TextAsset)Resources.Load ("NGUI/Analyzer2D/analyser_cordinates",typeof(TextAsset));
		doc.LoadXml(textAsset.text);
		// Each sp element carries objPath, compared with GameObject tags, plus w, h, x and y.
		XmlNodeList buttonAreaCollection = doc.SelectNodes("other/sp");

		foreach (XmlElement node in buttonAreaCollection) {
			var path = node.GetAttribute("objPath");
			foreach (GameObject obj in AnalyzerGameObjects) {
				// Every object whose tag matches is laid out, so several objects can share one
				// entry.
				if(obj.tag == path) {
					SetGameObjectProperties(node, obj);
				}
			}
		}
	}

	/// <summary>
	/// Converts XML coordinates given as percentages of a 1600 by 900 layout into positions
	/// measured from its centre, with y pointing up: 0 to 100 on x maps to -800 to 800.
	/// </summary>
	void SetGameObjectProperties(XmlElement node, GameObject obj) {
		float width = float.Parse(node.GetAttribute("w"));

	 	float height = float.Parse(node.GetAttribute("h"));

	 	float x = float.Parse(node.GetAttribute("x"));

	 	float y = float.Parse(node.GetAttribute("y"));

		float z = 0f;

		// Example: x = 75 and y = 25 give 16 * 75 - 800 = 400 and 450 - 9 * 25 = 225 for the two
		// backgrounds.
		Vector2 reactangle = new Vector2(16f, 9f);

		float iPhoneScreenWidth = 1600;

		float iPhoneScreenHeight = 900;

		if (obj.name == "wall_bg" || obj.name == "analyser_bg") {
		 	x = reactangle.x * x - iPhoneScreenWidth/2;

		 	y = iPhoneScreenHeight/2 - reactangle.y * y;
		}
		else {
		 	// Other widgets are pushed 20 percent further from the centre: the same x = 75 lands
		 	// at 480 and y = 25 at 270.
		 	var offSetFactor = 1.2f;

			x = (reactangle.x * x - iPhoneScreenWidth/2) * offSetFactor;

		 	y = (iPhoneScreenHeight/2 - reactangle.y * y) * offSetFactor;
		}

		// Width and height are truncated to whole pixels.
		obj.GetComponent<UIWidget>().SetDimensions((int)width,(int)height);

		// location_text objects ignore the XML position and sit at their parent's origin with z
		// set to 1.
		if (obj.tag != "location_text") {
			obj.transform.localPosition = new Vector3(x, y, z);
		}
		else {
			obj.transform.localPosition = new Vector3(0, 0, 1);
		}

		// Tags whose first underscore-separated part is "f" or "for" have their parent's local
		// position subtracted, turning the computed point into an offset from that parent.
		if (obj.tag.Split (new char[]{'_'}) [0] == "f") {
			obj.transform.localPosition = new Vector3(x, y, z) - obj.transform.parent.localPosition;
		}

		if (obj.tag.Split (new char[]{'_'}) [0] == "for") {
			obj.transform.localPosition = new Vector3(x, y, z) - obj.transform.parent.localPosition;
		}

		// Scale is reset on every call: at an aspect ratio of 1.7 or more (16:9 is about 1.78) the
		// analyzer stays full size, narrower screens get 90 percent. An object named "Camera" must
		// exist.
		if (GameObject.Find ("Camera").GetComponent<Camera>().aspect >= 1.7f) {
		 	transform.localScale = new Vector3(1f, 1f, 1f);
		}
			
		else {
		 	transform.localScale = new Vector3(.9f, .9f, 1f);
		}
	}

	/// <summary>
	/// Turns the GlowAnim child of each required-item slot on or off.
	/// </summary>
	public void GlowAnimation(bool enable) {
		foreach (GameObject fob in requiredItemsDisplay) {
			foreach (Transform child in fob.transform) {
				if(child.name == "GlowAnim") {
					child.GetComponent<UISprite>().enabled = enable;
					child.GetComponent<UISpriteAnimation>().enabled = enable;
				}
			}
		}
	}
	
	void OnEnable () {
		// Needs an active object named "Left Panel" carrying AnalyzerLeftPanel.
		this.analyzerLeftPanelScript = GameObject.Find ("Left Panel").GetComponent<AnalyzerLeftPanel> ();
		
		// Layout is recomputed on every enable.
		LoadXML ();

		CaseFilesGUI.instance.InitializeTimers ();

	 	// Appends allTimers' children in hierarchy order, which is the order the
	 	// six-per-sub-category index relies on.
	 	foreach (Transform child in this.allTimers.transform) {
	 		this.timers.Add (child.gameObject);
	 	}

		GlowAnimation (false);

		clueNotifications = new ELANNotification [5];

		timeCompleted = new System.Collections.Generic.List<float> ();
		timeCompleted.Add (0f);
		timeCompleted.Add (0f);
		timeCompleted.Add (0f);
		timeCompleted.Add (0f);
		timeCompleted.Add (0f);
		timeCompleted.Add (0f);

		// Both buttons start locked; UpdateRequiredItems and ActivatePrintButton unlock them
		// later.
		this.AnalyzeButton.GetComponent<UIButton> ().isEnabled = false;
		this.AnalyzeButton.GetComponent<UISprite> ().spriteName = "analyse_locked";
		this.AnalyzeButton.GetComponentInChildren<UILabel> ().color = analyzerGrayText;

		PrintButton.GetComponent<UIButton> ().isEnabled = false;
		PrintButton.GetComponentInChildren<UILabel> ().color = new Color (0.3f, 0.52f, 0.58f);
		PrintButton.GetComponent<UISprite> ().spriteName = "print_locked";

		// The handlers are bound by method name, so renaming changeClueState or startPrintingClue
		// breaks the Analyze and Print buttons.
		CaseFilesGUI.instance.setButtonDelegate(Buttons.Analyze, this.GetComponent<Analyzer>(), "changeClueState", null);

		CaseFilesGUI.instance.setButtonDelegate (Buttons.Print, this.GetComponent<Analyzer> (), "startPrintingClue", null);

		// The first clue is selected on the next Update instead of here.
		if (this.firstClue.activeSelf) {
			init = true;
		}

		CaseFilesGUI.instance.NoticeBoardToAnalyzer (ANALYZER_ANIM_STATE.NOTICE_BOARD_TO_ANALYZER);
	}

	void Update () {
		if(init) {
			// Runs once: shows the required items for the clue at firstNonAnalyzedClue, which must
			// be a valid index into clues.
			GenerateRequiredItems(clues[firstNonAnalyzedClue]);
			init = false;
		}
	}

	/// <summary>
	/// Completes printing: records CLUE_PRINTED for the current clue and requirement, clears
	/// isPrinting and unlocks the lever panel that startPrintingClue locked.
	/// </summary>
	public void cluePrinted(AbstractCommand command){
		CaseFilesGUI.instance.changeClueState (_clue_id, _requirements_id, ANALYZE_STATE.CLUE_PRINTED, WARRANT_STATE.NONE);
		Debug.Log ("ON cluePrinted false & ENABLING BUTTONS");
		isPrinting = false;
		CaseFilesGUI.instance._leverPanel.EnableButtons ();
	}

	public void CheckClueForPrintingState() {
		foreach(GameObject clue in clues) {
			// The clue id is the sprite name up to its first underscore, e.g. "12_active" gives
			// "12"; a name without an underscore makes Substring throw.
			string spriteName = clue.GetComponent<UIButton>().normalSprite;
			spriteName = spriteName.Substring(0, spriteName.IndexOf("_"));
			
			if (Analyzed(spriteName)) {
				// Uses requirement key "1" here rather than _requirements_id.
				CaseFilesGUI.instance.changeClueState (spriteName, "1", ANALYZE_STATE.PRINTING_CLUE, WARRANT_STATE.NONE);
			}
		}
	}

	/// <summary>
	/// Print handler: locks the lever panel until cluePrinted runs, marks the requirement
	/// PRINTING_CLUE and resets the selected timer's progress, total and required time to zero.
	/// </summary>
	void startPrintingClue(AbstractCommand command){
		Debug.Log ("ON startPrintingClue DISABLING BUTTONS");
		CaseFilesGUI.instance._leverPanel.DisableButtons ();
		CaseFilesGUI.instance.changeClueState (_clue_id, _requirements_id, ANALYZE_STATE.PRINTING_CLUE, WARRANT_STATE.NONE);
		timers [timerToShow].GetComponent<AnalyzerTimer> ().percentageDone = 0f;
		timers [timerToShow].GetComponent<AnalyzerTimer> ().totalTime = 0f;
		timers [timerToShow].GetComponent<AnalyzerTimer> ().timeRequired = 0;
		isPrinting = true;
	}

	/// <summary>
	/// Records CLUE_ANALYZED, then ActivatePrintButton picks the analyzed requirement and unlocks
	/// Print unless the clue is already printed.
	/// </summary>
	void analyzeComplete(AbstractCommand command) {
		CaseFilesGUI.instance.changeClueState (_clue_id, _requirements_id, ANALYZE_STATE.CLUE_ANALYZED, WARRANT_STATE.NONE);
		ActivatePrintButton ();
	}

	/// <summary>
	/// Analyze handler: locks Analyze, starts the result animation, marks the requirement
	/// ANALYZING_IN_PROCESS, consumes the required items, then arms the clue's timer and a delayed
	/// notification.
	/// </summary>
	void changeClueState (AbstractCommand command) {
		this.AnalyzeButton.GetComponent<UIButton> ().isEnabled = false;
		this.AnalyzeButton.GetComponent<UISprite> ().spriteName = "analyse_locked";
		this.AnalyzeButton.GetComponentInChildren<UILabel> ().color = analyzerGrayText;
		ResultAnimation.GetComponent<UISprite>().enabled = true;
		ResultAnimation.GetComponent<UISpriteAnimation>().enabled = true;
		CaseFilesGUI.instance.changeClueState (_clue_id, _requirements_id, ANALYZE_STATE.ANALYZING_IN_PROCESS, WARRANT_STATE.NONE);
		
		string requirements_id = _requirements_id;

		// Passing true makes UpdateRequiredItems remove the required items from the inventory.
		UpdateRequiredItems(int.Parse(_clue_id), true);		

		int forSubCategory = (int)GameMain.game_resource_cache.item_cache [_clue_id].item_sub_category;
		forSubCategory = forSubCategory - 4; //to convert forensic sub_cateogires in to numerical order representation between (0 to 5 (4..0))

		// Example: sub-category 5 with selectedClue 2 gives timer 2 + (5 - 4) * 6 = 8.
		timers[selectedClue + forSubCategory * 6].GetComponent<AnalyzerTimer>().timeRequired = _time_required;
		timers[selectedClue + forSubCategory * 6].GetComponent<AnalyzerTimer>().SetFrameRatio();
		timers [selectedClue + forSubCategory * 6].GetComponent<AnalyzerTimer> ().timeFloat = 0f;
		timers[selectedClue + forSubCategory * 6].GetComponent<AnalyzerTimer>().done = false;

		timers[selectedClue + forSubCategory * 6].GetComponent<AnalyzerTimer>().clue_id = _clue_id;
		timers[selectedClue + forSubCategory * 6].GetComponent<AnalyzerTimer>().requirements_id = requirements_id;
		timers[selectedClue + forSubCategory * 6].GetComponent<UISprite>().enabled = true;
		timers[selectedClue + forSubCategory * 6].GetComponent<ELANNotification>().message = GameMain.game_resource_cache.item_cache[_clue_id].label + " has been analysed";
		timers[selectedClue + forSubCategory * 6].GetComponent<ELANNotification>().title = "Crime Mystery And The Adventures";
		// The notification delay equals the remaining analysis time, the same value given to the
		// timer.
		timers[selectedClue + forSubCategory * 6].GetComponent<ELANNotification>().delay = _time_required;
		timers[selectedClue + forSubCategory * 6].GetComponent<ELANNotification>().send();
	}

	/// <summary>
	/// Restores a running timer from saved progress: totalTime is the full requirement time and
	/// time_req the remainder. The sub-category comes from _clue_id, not clueID, so both must name
	/// the same clue.
	/// </summary>
	public void SetTimer(int time_req,string clueID, string reqID, float totalTime,bool is_done = false){
		int forSubCategory = (int)GameMain.game_resource_cache.item_cache [_clue_id].item_sub_category;
		forSubCategory = forSubCategory - 4; //to convert forensic sub_cateogires in to numerical order representation between (0 to 5 (4..0))
		
		timers[selectedClue + forSubCategory * 6].GetComponent<AnalyzerTimer>().timeRequired = time_req;
		timers[selectedClue + forSubCategory * 6].GetComponent<AnalyzerTimer>().SetFrameRatioIfInAnalyzing(totalTime);
		timers [selectedClue + forSubCategory * 6].GetComponent<AnalyzerTimer> ().timeFloat = 0f;
		timers[selectedClue + forSubCategory * 6].GetComponent<AnalyzerTimer>().done = is_done;
		
		timers[selectedClue + forSubCategory * 6].GetComponent<AnalyzerTimer>().clue_id = clueID;
		timers[selectedClue + forSubCategory * 6].GetComponent<AnalyzerTimer>().requirements_id = reqID;
		timers[selectedClue + forSubCategory * 6].GetComponent<UISprite>().enabled = true;		
	}
	
	 /// <summary>
	 /// Decides whether the selected clue's timer ring is shown and sets the Analyze label. An
	 /// in-process requirement gives true. An analyzed one gives true if the clue is printed,
	 /// otherwise it is remembered. A waiting one gives false only if an analyzed one came before
	 /// it. After the loop, the result is false if an analyzed requirement was seen, else true.
	 /// </summary>
	 public bool readyToAnalyzeOrBeingAnalyzed(){
		System.Collections.Generic.Dictionary<string,ForensicRequirementConfig> list_of_requirements = current_clue_object.config.required_items_to_analyze;
		string next_req_id = string.Empty;
		
		// Example: an analyzed entry followed by a waiting one on an unprinted clue gives false,
		// while a lone waiting entry gives true.
		foreach(KeyValuePair<string,ForensicRequirementConfig> forensic_req in  list_of_requirements)
		{
			if(forensic_req.Value.clue_state.ToUpper() == ANALYZE_STATE.ANALYZING_IN_PROCESS.ToString())
			{
					analyzeButtonText.color = analyzerWhiteText;
					analyzeButtonText.text = string.Empty;
					return true;
			}

			if(forensic_req.Value.clue_state.ToUpper() == ANALYZE_STATE.CLUE_ANALYZED.ToString())
			{
				analyzeButtonText.text = string.Empty;
				if(current_clue_object.config.state == ANALYZE_STATE.CLUE_PRINTED)
				{
					return true;
				}
				next_req_id = forensic_req.Key;
			}
			
			if(forensic_req.Value.clue_state.ToUpper() == ANALYZE_STATE.WAITING_TO_BE_ANALYZED.ToString())
			{
					analyzeButtonText.color = analyzerWhiteText;
					analyzeButtonText.text = "Analyse";
					if(next_req_id != string.Empty)
					{
						return false;
					}
					else
					{
						return true;
					}
			}
		}
		
		if(next_req_id != string.Empty)
		{
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Analyze may be pressed only if no requirement is in process and, unless the clue is printed,
	/// none is already analyzed and awaiting print.
	/// </summary>
	public bool ActivateAnalyzeButton(){
		System.Collections.Generic.Dictionary<string,ForensicRequirementConfig> list_of_requirements = current_clue_object.config.required_items_to_analyze;
		string next_req_id = string.Empty;
		
		foreach(KeyValuePair<string,ForensicRequirementConfig> forensic_req in  list_of_requirements)
		{
			if(forensic_req.Value.clue_state.ToUpper() == ANALYZE_STATE.CLUE_ANALYZED.ToString()){
				next_req_id = forensic_req.Key;
			}
			
			if(forensic_req.Value.clue_state.ToUpper() == ANALYZE_STATE.ANALYZING_IN_PROCESS.ToString()){
				return false;
			}
		}
		
		if(current_clue_object.config.state == ANALYZE_STATE.CLUE_PRINTED)
		{
			next_req_id = string.Empty;
		}

		if(next_req_id != string.Empty){
			return false;
		}

		return true;

	}

	/// <summary>
	/// Print unlocks when some requirement is analyzed and the clue is not printed. As a side
	/// effect the last analyzed key becomes _requirements_id, so callers that need the earlier
	/// value must save and restore it.
	/// </summary>
	public void ActivatePrintButton(){
		bool btnState = false;
		System.Collections.Generic.Dictionary<string,ForensicRequirementConfig> list_of_requirements = current_clue_object.config.required_items_to_analyze;
		string next_req_id = string.Empty;
		foreach(KeyValuePair<string,ForensicRequirementConfig> forensic_req in  list_of_requirements)
		{
			if(forensic_req.Value.clue_state.ToUpper() == ANALYZE_STATE.CLUE_ANALYZED.ToString()){
				next_req_id = forensic_req.Key;
				btnState = true;
			}
		}

		if(btnState){
			_requirements_id = next_req_id;
		}

		if(current_clue_object.config.state == ANALYZE_STATE.CLUE_PRINTED)
		{
			next_req_id = string.Empty;
		}

		if(next_req_id != string.Empty){
			PrintButton.GetComponent<UIButton>().isEnabled = true;
			PrintButton.GetComponentInChildren<UILabel>().color = new Color(0.52f, 0.99f, 0.95f);
		}else{
			PrintButton.GetComponent<UIButton>().isEnabled = false;
			PrintButton.GetComponent<UISprite>().spriteName = "print_locked";
			PrintButton.GetComponentInChildren<UILabel>().color = new Color(0.3f, 0.52f, 0.58f);
		}		

	}

	/// <summary>
	/// Replaces each underscore with a space, e.g. "blood_sample" becomes "blood sample".
	/// </summary>
	string RemoveSpecialCharacters(string str) {
		string cleanedStr = string.Empty;
		
		for(int i = 0; i < str.Length; i++) {
			if (str[i] == '_') {
				cleanedStr += " ";
			}
			else {
				cleanedStr += str[i];
			}
		}
		
		return cleanedStr;
	}
	
	/// <summary>
	/// Marks every clue button inactive so only the one chosen next shows as active, e.g.
	/// "12_active" becomes "12_inactive".
	/// </summary>
	void resetClues(){
		for(int k = 0; k < this.clues.Count; k++){
			string clue = clues[k].GetComponent<UIButton>().normalSprite;
			clue = clue.Substring(0, clue.IndexOf("_"));
			clue += "_inactive";
			clues[k].GetComponent<UIButton>().normalSprite = clue;
		}
	}
	
	/// <summary>
	/// A call for any clue other than the selected one leaves the result text unchanged.
	/// </summary>
	public void ShowResult(string id){
		if(clickedClueID == id)
		{
			resultDesc.text = ClueResultDescription(id);			
		}
	}

	/// <summary>
	/// True when no requirement of the clue is waiting to be analyzed, including when it has none.
	/// </summary>
	bool Completed(string id){
		string req_id = string.Empty;
		int index=0;
		for (int i = 0; i < GameMain.clue_manager.clue_list.Count; i++) {
			var clue = GameMain.clue_manager.clue_list[i];
			if(int.Parse(clue.config.id) == int.Parse(id)){
				index = i;
			}
		}
		
		Clue clue_object = GameMain.clue_manager.clue_list[index];
		var requirements =clue_object.config.required_items_to_analyze;
		foreach(KeyValuePair<string,ForensicRequirementConfig> req_items in requirements)
		{
			if(req_items.Value.clue_state.ToUpper() == ANALYZE_STATE.WAITING_TO_BE_ANALYZED.ToString()){
				req_id = req_items.Key;
				break;
			}
		}
		
		if(req_id == string.Empty)
		{
			return true;
		}
		return false;		
	}

	/// <summary>
	/// Shows timer n's ring unless that timer is done, and always shows its child labels.
	/// </summary>
	public void ShowRing(int n)
	{
		if(!this.timers[n].GetComponent<AnalyzerTimer>().done)
		{
			this.timers[n].GetComponent<UISprite>().enabled = true;
		}

		foreach (Transform child in this.timers[n].transform) {
			child.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Hides every timer, then shows the selected timer's children; show chooses between a lit ring
	/// with bright labels and a hidden ring with gray labels. Each child must carry a UILabel.
	/// </summary>
	public void ShowTimer(bool show) {
		int timerIndex = this.timerToShow;
		for (int i = 0; i < this.timers.Count; i++) {
			this.timers[i].GetComponent<UISprite>().enabled = false;
			foreach (Transform child in this.timers[i].transform) {
				child.gameObject.SetActive (false);
			}
		}

		foreach (Transform child in this.timers[timerIndex].transform) {
			child.gameObject.SetActive (true);
			if (show) {
				this.timers[timerIndex].GetComponent<UISprite>().enabled = true;
				child.gameObject.GetComponent<UILabel>().color = new Color(0.396f, 0.98f, 1f);
			}
			else {
				this.timers[timerIndex].GetComponent<UISprite>().enabled = false;
				child.gameObject.GetComponent<UILabel>().color = new Color(0.3f, 0.52f, 0.58f);
			}
		}
	}
	
	/// <summary>
	/// Blanks every slot, hides the result animation and timer, grays the Analyze label and shows
	/// the blank result sprite.
	/// </summary>
	public void EmptyClue(){
		for(int i = 0; i < this.requiredItemsDisplay.Count; i++){
			foreach (Transform obj in this.requiredItemsDisplay[i].transform) {
				if(obj.gameObject.name == "Count") {
					obj.gameObject.GetComponent<UILabel>().text = string.Empty;
					obj.gameObject.GetComponent<UILabel>().color = new Color(0.396f, 0.98f, 1f);
				}

				if(obj.gameObject.name == "Label") {
					obj.gameObject.GetComponent<UILabel>().text = string.Empty;
					obj.gameObject.GetComponent<UILabel>().color = new Color(0.396f, 0.98f, 1f);
					obj.gameObject.GetComponent<UILabel>().enabled = false;
				}
			}
		}

		this.ResultAnimation.GetComponent<UISprite>().enabled = false;

		this.ResultAnimation.GetComponent<UISpriteAnimation>().enabled = false;

		this.ShowTimer(false);

		this.AnalyzeButton.GetComponent<UIButton>().enabled = false;

		this.AnalyzeButton.GetComponentInChildren<UILabel>().color = analyzerGrayText;

		Result.spriteName = "blank_result";
	}

	/// <summary>
	/// Entry point for selecting a clue: it restyles the clue buttons, picks the timer, sets the
	/// result text and then hands over to UpdateRequiredItems.
	/// </summary>
	public void GenerateRequiredItems(GameObject clue){
		previousClickedClueObjSpriteName = clue.GetComponent<UISprite> ().spriteName;

		// An inactive clue object clears the panel and stops here.
		if (!clue.activeSelf) {
			EmptyClue ();
			return;
		}

		this.AnalyzeButton.GetComponent<UIButton>().enabled = true;

		this.AnalyzeButton.GetComponentInChildren<UILabel>().color = analyzerWhiteText;


		resetClues();

		string spriteName = clue.GetComponent<UIButton>().normalSprite;
		spriteName = spriteName.Substring(0, spriteName.IndexOf("_"));
		
		string clueId = spriteName;

		clickedClueID = clueId;
		spriteName += "_active";
		clue.GetComponent<UIButton>().normalSprite = spriteName;
		
		// The clue object's name must be a one-based integer.
		selectedClue = int.Parse(clue.gameObject.name) - 1;

		int forSubCategory = (int)GameMain.game_resource_cache.item_cache [clueId].item_sub_category;
		forSubCategory = forSubCategory - 4; //to convert forensic sub_cateogires in to numerical order representation between (0 to 5 (4..0))

		// Same six-per-sub-category index that changeClueState uses.
		timerToShow = selectedClue + forSubCategory * 6;

		Result.spriteName = clueId + "_result";

		// An analyzed but unprinted clue shows its result text with no Analyze label. A printed
		// clue shows the text with a gray label. Any other clue shows "Analyse" in gray.
		if(Analyzed(clueId) == true && Printed(clueId) == false){
			resultDesc.text = ClueResultDescription(clueId);
			analyzeButtonText.color = analyzerWhiteText;
			analyzeButtonText.text = string.Empty;
		}else{
			resultDesc.text = string.Empty;
			analyzeButtonText.color = analyzerGrayText;
			analyzeButtonText.text = "Analyse";
		}
		
		if(Printed(clueId) == true){
			resultDesc.text = ClueResultDescription(clueId);
			analyzeButtonText.color = analyzerGrayText;
			analyzeButtonText.text = string.Empty;
		}

		// false: the slots are only displayed and no items are consumed.
		UpdateRequiredItems(int.Parse(clueId), false);
		
		// ActivatePrintButton overwrites _requirements_id with the last analyzed key, so the value
		// chosen by UpdateRequiredItems is saved here and put back afterwards.
		string requirements_id = _requirements_id;
		
		ActivatePrintButton();

		_requirements_id = requirements_id;

		ClueNameTitle.text = GameMain.game_resource_cache.item_cache[clueId].label;
	}

	/// <summary>
	/// Picks which requirement of clue id to show, fills the slots from the forensic inventory,
	/// restores a running timer and locks or unlocks Analyze. With useItems true it also takes the
	/// required items out of the inventory.
	/// </summary>
	void UpdateRequiredItems(int id, bool useItems) {
		_clue_id = id.ToString();
		
		int index = 0;
		bool aClueIsInWaitingToBeAnalyzedState = false;
		// Same last-match, first-clue-fallback look-up as the state helpers.
		for (int i = 0; i < GameMain.clue_manager.clue_list.Count; i++) {
			var clue = GameMain.clue_manager.clue_list[i];
			if(int.Parse(clue.config.id) == id){
				index = i;
			}
		}
		
		current_clue_object = GameMain.clue_manager.clue_list[index];
		var requirements =current_clue_object.config.required_items_to_analyze;
		string next_req_id = string.Empty;
		
		// Stops at the first requirement not yet analyzed; the result animation runs only if that
		// requirement is in process.
		foreach(KeyValuePair<string,ForensicRequirementConfig> req_items in requirements)
		{			
			CustomDebug.Log(req_items.Value.clue_state + "Entering into Analyzer TImer part ___foreachloop"+current_clue_object.config.state, true);
			if(req_items.Value.clue_state.ToUpper() != ANALYZE_STATE.CLUE_ANALYZED.ToString()){
				if(req_items.Value.clue_state.ToUpper() == ANALYZE_STATE.WAITING_TO_BE_ANALYZED.ToString())
				{
					aClueIsInWaitingToBeAnalyzedState = true;
				}

				if(req_items.Value.clue_state.ToUpper() == ANALYZE_STATE.ANALYZING_IN_PROCESS.ToString())
				{
					ResultAnimation.GetComponent<UISprite>().enabled = true;
					ResultAnimation.GetComponent<UISpriteAnimation>().enabled = true;
				}
				else
				{
					ResultAnimation.GetComponent<UISprite>().enabled = false;
					ResultAnimation.GetComponent<UISpriteAnimation>().enabled = false;
				}

				if(req_items.Value.clue_state.ToUpper() == ANALYZE_STATE.CLUE_ANALYZED.ToString())
				{
					ResultAnimation.GetComponent<UISprite>().enabled = false;
					ResultAnimation.GetComponent<UISpriteAnimation>().enabled = false;
				}

				next_req_id = req_items.Key;
				_requirements_id = next_req_id;
				break;
			}
		}
		CustomDebug.Log("requiremets id -----------> " + next_req_id, true);

		// On an unprinted clue, an analyzed requirement overrides that choice, so the panel stays
		// on work awaiting print; the last analyzed key wins.
		bool analyzedAClue = false;
		string lastAnalyzedReqId = string.Empty;
		foreach(KeyValuePair<string,ForensicRequirementConfig> req_items in requirements) {
			if (req_items.Value.clue_state.ToUpper() == ANALYZE_STATE.CLUE_ANALYZED.ToString()) {
				analyzedAClue = true;
				lastAnalyzedReqId = req_items.Key;
			}
		}

		if (analyzedAClue && current_clue_object.config.state != ANALYZE_STATE.CLUE_PRINTED) {
			next_req_id = lastAnalyzedReqId;
			_requirements_id = next_req_id;
		}

		InventoryCategory category = GameMain.player_data.player_inventory.getCategory(ITEM_CATEGORY.FORENSIC);
		int check_for_remove_glow = 0;
		// With no requirement chosen, Analyze is locked, and every slot is locked and blanked.
		if(next_req_id == string.Empty){
			this.AnalyzeButton.GetComponent<UIButton>().isEnabled = false;
			this.AnalyzeButton.GetComponent<UISprite>().spriteName = "analyse_locked";
			this.AnalyzeButton.GetComponentInChildren<UILabel>().color = analyzerGrayText;
		}
		
		if(next_req_id == string.Empty){
			for(int i = 0; i < requiredItemsDisplay.Count; i++) {
				// Appends "_lock" unless the last underscore-separated part of the sprite name is
				// already "lock".
				if(requiredItemsDisplay[i].GetComponent<UISprite>().spriteName.Split (new char[]{'_'})[requiredItemsDisplay[i].GetComponent<UISprite>().spriteName.Split (new char[]{'_'}).Length - 1] != "lock")
				requiredItemsDisplay[i].GetComponent<UISprite>().spriteName += "_lock";
	
				foreach (Transform obj in requiredItemsDisplay[i].transform) {
					if(obj.gameObject.name == "Count") {
						string spriteName = obj.gameObject.GetComponentInChildren<UISprite>().spriteName;
						obj.gameObject.GetComponentInChildren<UISprite>().alpha = 0;
						obj.gameObject.GetComponent<UILabel>().text = string.Empty;
						obj.gameObject.GetComponent<UILabel>().color = new Color(0.396f, 0.98f, 1f);
						if(obj.gameObject.GetComponent<UILabel>().text == string.Empty || obj.gameObject.GetComponent<UILabel>().text == null){
							// Count sprites whose name ends in "_r" switch to the "_r" variant of
							// the empty box.
							if(spriteName.Split (new char[]{'_'})[spriteName.Split (new char[]{'_'}).Length - 1] == "r"){
								obj.gameObject.GetComponentInChildren<UISprite>().spriteName = "f_count_none_r";
								
							}else{
								obj.gameObject.GetComponentInChildren<UISprite>().spriteName = "f_count_none";
							}
						}
					}

					if(obj.gameObject.name == "Label") {
						obj.gameObject.GetComponent<UILabel>().text = string.Empty;
						obj.gameObject.GetComponent<UILabel>().color = new Color(0.396f, 0.98f, 1f);
						obj.gameObject.GetComponent<UILabel>().enabled = false;
					}
				}
			}
			
			this.ResultAnimation.GetComponent<UISprite>().enabled = false;
			
			this.ResultAnimation.GetComponent<UISpriteAnimation>().enabled = false;
			
			this.ShowTimer(false);
		}
		
		CustomDebug.Log(next_req_id + "inventory categInventory Category", true);
		if(category != null && next_req_id != string.Empty){
			CustomDebug.Log("Entering into Analyzer TImer part", true);
			System.Collections.Generic.Dictionary<string,InventoryItem> _mInventory = category.inventory; 
			
			check_for_remove_glow = 0;
			int displayIndex = 0;
			
			//Timer Calulation
			int elsapsedTime = int.Parse(CaseFilesGUI.instance.GetElapsedTime(_clue_id));
			int parsedElapsedTime = 0;
			bool isDone =false;
			
			if(elsapsedTime != 0)
			{
				parsedElapsedTime = elsapsedTime;				
			}
			
			_time_required = int.Parse(requirements[next_req_id].time_required) - parsedElapsedTime;
			if(_time_required < 0)
			{
				_time_required = 0;
			}

			// A clue with elapsed time that is not yet analyzed gets its timer restored, with the
			// full requirement time as the total.
			if(int.Parse (CaseFilesGUI.instance.GetElapsedTime(_clue_id)) > 0 && Analyzed(_clue_id) == false) {
				SetTimer(_time_required,_clue_id,next_req_id,float.Parse(requirements[next_req_id].time_required),isDone);
			}
			
			// Each analyze_data entry fills the next slot in order, so requiredItemsDisplay needs
			// at least as many slots as there are entries.
			foreach(AnalyzeData items in requirements[next_req_id].analyze_data)
			{
				if(useItems == true)
				{
					// Items are removed before the counts below are read, so the slots show what
					// remains after use.
					GameMain.player_data.player_inventory.removeItemFromInventory(items.item_id,uint.Parse(items.count));
				}
				if(_mInventory.ContainsKey(items.item_id))
				{
					// check_for_remove_glow counts the entries whose required amount is held.
					if(_mInventory[items.item_id].count >= int.Parse(items.count))
					{
						check_for_remove_glow++;
						requiredItemsDisplay[displayIndex].GetComponent<UISprite>().spriteName = GameMain.game_resource_cache.item_cache[items.item_id].instance_name;
					}

					if(_mInventory[items.item_id].count == 0)
					{
						requiredItemsDisplay[displayIndex].GetComponent<UISprite>().spriteName = GameMain.game_resource_cache.item_cache[items.item_id].instance_name + "_lock";
						foreach (Transform obj in requiredItemsDisplay[displayIndex].transform) {
							if(obj.gameObject.name != "GlowAnim") {
								obj.gameObject.GetComponent<UILabel>().color = new Color(0.396f, 0.98f, 1f);
							}
						}
					}

					foreach (Transform obj in requiredItemsDisplay[displayIndex].transform) {
						if(obj.gameObject.name == "Count") {
							string spriteName = obj.gameObject.GetComponentInChildren<UISprite>().spriteName;
							obj.gameObject.GetComponentInChildren<UISprite>().alpha = 1;
							// Count text has the form "have /need", e.g. "3 /2"; the colour checks
							// later split it on '/', and int.TryParse accepts the trailing space
							// in "3 ".
							obj.gameObject.GetComponent<UILabel>().text = _mInventory[items.item_id].count.ToString()+" /"+items.count;
							if(int.Parse (items.count) <= (int)_mInventory[items.item_id].count) {
								if(spriteName.Split (new char[]{'_'})[spriteName.Split (new char[]{'_'}).Length - 1] == "r"){
									obj.gameObject.GetComponentInChildren<UISprite>().spriteName = "f_count_r";
								}else{
									obj.gameObject.GetComponentInChildren<UISprite>().spriteName = "f_count";
								}
							}
							else if(spriteName.Split (new char[]{'_'})[spriteName.Split (new char[]{'_'}).Length - 1] == "r"){
								obj.gameObject.GetComponentInChildren<UISprite>().spriteName = "f_count_none_r";
							}else{
								obj.gameObject.GetComponentInChildren<UISprite>().spriteName = "f_count_none";										
							}
							
							obj.gameObject.GetComponent<UILabel>().color = new Color(0.396f, 0.98f, 1f);
						}
						
						if(obj.gameObject.name == "Label") {
							obj.gameObject.GetComponent<UILabel>().text = _mInventory[items.item_id].item.label;
							obj.gameObject.GetComponent<UILabel>().color = new Color(0.396f, 0.98f, 1f);
							obj.gameObject.GetComponent<UILabel>().enabled = false;
						}
					}
					
				}else{
					// An item the player does not hold shows "0 /need" in gray with its locked
					// sprite.
					requiredItemsDisplay[displayIndex].GetComponent<UISprite>().spriteName = GameMain.game_resource_cache.item_cache[items.item_id].instance_name + "_lock";

					foreach (Transform obj in requiredItemsDisplay[displayIndex].transform) {
						if(obj.gameObject.name == "Count") {
							obj.gameObject.GetComponent<UILabel>().text = 0+" /"+items.count;
							obj.gameObject.GetComponent<UILabel>().color = new Color(0.655f, 0.655f, 0.655f);							
						}
						if(obj.gameObject.name == "Label") {
							obj.gameObject.GetComponent<UILabel>().text = GameMain.game_resource_cache.item_cache[items.item_id].label;
							obj.gameObject.GetComponent<UILabel>().color = new Color(0.655f, 0.655f, 0.655f);
							obj.gameObject.GetComponent<UILabel>().enabled = false;
						}
					}

				}

				displayIndex++;
			}

			// Analyze unlocks only when exactly five entries are satisfied, nothing is being
			// consumed and ActivateAnalyzeButton agrees; a requirement with any other number of
			// entries keeps it locked.
			if(check_for_remove_glow == 5 && useItems == false && ActivateAnalyzeButton()){
				this.AnalyzeButton.GetComponent<UISprite>().spriteName = "analyse_active";
				this.AnalyzeButton.GetComponent<UIButton>().isEnabled = true;
				this.AnalyzeButton.GetComponentInChildren<UILabel>().color = analyzerWhiteText;
			}else{
				this.AnalyzeButton.GetComponent<UIButton>().isEnabled = false;
				this.AnalyzeButton.GetComponent<UISprite>().spriteName = "analyse_locked";
				this.AnalyzeButton.GetComponentInChildren<UILabel>().color = analyzerGrayText;
			}
			
			// Shows the lit ring with bright labels while work is possible or running, and the dim
			// version otherwise.
			if(readyToAnalyzeOrBeingAnalyzed())
			{
				this.ShowTimer(true);
			}else{
				this.ShowTimer(false);
			}
		}
		
		// The three colour passes run even when no requirement was chosen; each returns at once
		// unless id is the selected clue.
		CheckForForensicLabelColor(id);
		CheckForForensicItemColor(id);
		CheckForCountBoxColor(id.ToString());
	}

	/// <summary>
	/// Restyles the count boxes by state. Printed clues have them hidden, and analyzed or
	/// in-process ones are grayed. Otherwise each box is full or empty depending on the have and
	/// need numbers in its label.
	/// </summary>
	public void CheckForCountBoxColor(string id) {
		if (clickedClueID != id) {
			return;
		}
		if(Printed(id) == true) {
			foreach (GameObject fob in requiredItemsDisplay) {
				foreach (Transform child in fob.transform) {
					if(child.name == "Count") {
						child.gameObject.GetComponentInChildren<UISprite>().alpha = 0;
						string spriteName = child.gameObject.GetComponentInChildren<UISprite>().spriteName;
						// Sprite names ending in "_r" map to the "_r" variants.
						if(spriteName.Split (new char[]{'_'})[spriteName.Split (new char[]{'_'}).Length - 1] == "r"){
							child.gameObject.GetComponentInChildren<UISprite>().spriteName = "f_count_none_r";
						}else{
							child.gameObject.GetComponentInChildren<UISprite>().spriteName = "f_count_none";
						}
					}
				}
			}
		}
		else if(Analyzed(id) == true) {
			foreach (GameObject fob in requiredItemsDisplay) {
				foreach (Transform child in fob.transform) {
					if(child.name == "Count") {
						child.gameObject.GetComponentInChildren<UISprite>().alpha = 1;
						child.gameObject.GetComponent<UILabel>().color = analyzerGrayText;
						string spriteName = child.gameObject.GetComponentInChildren<UISprite>().spriteName;
						if(spriteName.Split (new char[]{'_'})[spriteName.Split (new char[]{'_'}).Length - 1] == "r"){
							child.gameObject.GetComponentInChildren<UISprite>().spriteName = "f_count_gray_r";
						}else{
							child.gameObject.GetComponentInChildren<UISprite>().spriteName = "f_count_gray";
						}
					}
				}
			}
		}
		else if(Analyzing(id) == true) {
			foreach (GameObject fob in requiredItemsDisplay) {
				foreach (Transform child in fob.transform) {
					if(child.name == "Count") {
						child.gameObject.GetComponentInChildren<UISprite>().alpha = 1;
						child.gameObject.GetComponent<UILabel>().color = analyzerGrayText;
						string spriteName = child.gameObject.GetComponentInChildren<UISprite>().spriteName;
						if(spriteName.Split (new char[]{'_'})[spriteName.Split (new char[]{'_'}).Length - 1] == "r"){
							child.gameObject.GetComponentInChildren<UISprite>().spriteName = "f_count_gray_r";
						}else{
							child.gameObject.GetComponentInChildren<UISprite>().spriteName = "f_count_gray";
						}
					}
				}
			}
		}
		else {
			for(int i = 0; i < requiredItemsDisplay.Count; i++){
				foreach (Transform child in requiredItemsDisplay[i].transform) {
					if(Analyzed(id.ToString()) == false && child.name == "Count") {

						int count = 0;
						int countRequired = 0;
						
						// An empty count label fails to parse and ends the whole method, leaving
						// any later slots unchanged.
						bool countParsed = int.TryParse(child.GetComponent<UILabel>().text.Split('/')[0], out count);

						if(!countParsed) {
							return;
						}

						bool countRequiredParsed = int.TryParse(child.GetComponent<UILabel>().text.Split('/')[1], out countRequired);

						string spriteName = child.GetComponentInChildren<UISprite>().spriteName;

						// Example: "1 /3" gives count 1 and countRequired 3, so the empty-box
						// sprite is used.
						if(count >= countRequired){
							if(spriteName.Split (new char[]{'_'})[spriteName.Split (new char[]{'_'}).Length - 1] == "r"){
								child.gameObject.GetComponentInChildren<UISprite>().spriteName = "f_count_r";
								
							}else{
								child.gameObject.GetComponentInChildren<UISprite>().spriteName = "f_count";
							}
						}else{
							if(spriteName.Split (new char[]{'_'})[spriteName.Split (new char[]{'_'}).Length - 1] == "r"){
								child.gameObject.GetComponentInChildren<UISprite>().spriteName = "f_count_none_r";	
							}else{
								child.gameObject.GetComponentInChildren<UISprite>().spriteName = "f_count_none";										
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Acts only for an analyzed, selected clue: it stops the result animation and gives every slot
	/// its locked sprite.
	/// </summary>
	public void CheckForForensicItemColor(int id) {
		if (clickedClueID != id.ToString()) {
			return;
		}
		if(Analyzed(id.ToString()) == true) {
			
			ResultAnimation.GetComponent<UISprite>().enabled=false;
			ResultAnimation.GetComponent<UISpriteAnimation>().enabled=false;

			foreach (GameObject fob in requiredItemsDisplay) {
				string fspr = fob.GetComponent<UISprite>().spriteName;
				if(Analyzed(id.ToString()) == true)
				{
					if(fspr.Split (new char[]{'_'})[fspr.Split (new char[]{'_'}).Length - 1] != "lock")
					{
						fspr += "_lock";
						fob.GetComponent<UISprite>().spriteName = fspr;
					}
				}else{
					if(fspr.Split (new char[]{'_'})[fspr.Split (new char[]{'_'}).Length - 1] == "lock")
					{
						// Remove(Length - 5) strips the five characters of "_lock".
						fspr = fspr.Remove(fspr.Length - 5);
						fob.GetComponent<UISprite>().spriteName = fspr;
					}
				}
			}
		
		}
	}

	/// <summary>
	/// Colours forensicItemLabels[i] to match slot i, so that list must be at least as long as
	/// requiredItemsDisplay.
	/// </summary>
	public void CheckForForensicLabelColor(int id) {
		if (clickedClueID != id.ToString()) {
			return;
		}
		for(int i = 0; i < requiredItemsDisplay.Count; i++) {
			foreach (Transform child in requiredItemsDisplay[i].transform) {
				// An analyzed clue gets gray labels and locked slot sprites.
				if(Analyzed(id.ToString()) == true) {
					forensicItemLabels[i].transform.GetComponent<UILabel>().color = new Color(0.3f, 0.52f, 0.58f);
					string fspr = child.parent.GetComponent<UISprite>().spriteName;
					if(fspr.Split (new char[]{'_'})[fspr.Split (new char[]{'_'}).Length - 1] != "lock")
					{
						fspr += "_lock";
						child.parent.GetComponent<UISprite>().spriteName = fspr;
					}
					if(child.name == "Count") {
						forensicItemLabels[i].transform.GetComponent<UILabel>().color = new Color(0.3f, 0.52f, 0.58f);
					}
				}else{
					if(child.name == "Count") {
						int count = 0;
						int countRequired = 0;
						
						// Same "have /need" parse as CheckForCountBoxColor; an unparsable count
						// stops the whole method.
						bool countParsed = int.TryParse(child.GetComponent<UILabel>().text.Split('/')[0], out count);

						if(!countParsed) {
							return;
						}

						bool countRequiredParsed = int.TryParse(child.GetComponent<UILabel>().text.Split('/')[1], out countRequired);

						// A met requirement lights the label and unlocks the slot sprite, and an
						// unmet one grays the label and locks the sprite.
						if(count >= countRequired){
							forensicItemLabels[i].transform.GetComponent<UILabel>().color = new Color(0.52f, 0.99f, 0.95f);

							string fspr = child.parent.GetComponent<UISprite>().spriteName;
							if(fspr.Split (new char[]{'_'})[fspr.Split (new char[]{'_'}).Length - 1] == "lock")
							{
								fspr = fspr.Remove(fspr.Length - 5);
								child.parent.GetComponent<UISprite>().spriteName = fspr;
							}
						}else{
							forensicItemLabels[i].transform.GetComponent<UILabel>().color = new Color(0.3f, 0.52f, 0.58f);
							string fspr = child.parent.GetComponent<UISprite>().spriteName;
							if(fspr.Split (new char[]{'_'})[fspr.Split (new char[]{'_'}).Length - 1] != "lock")
							{
								fspr += "_lock";
								child.parent.GetComponent<UISprite>().spriteName = fspr;
							}
						}
					}
				}
			}
		}
	}
}
