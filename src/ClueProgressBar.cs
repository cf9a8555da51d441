/*
 * Drives a progress slider for one clue slot in the analyzer. OnEnable reads the slot number from
 * the parent object's name and gathers the timers and the left panel. Each FixedUpdate then shows
 * full progress once the clue counts as analysed, or else copies the progress of the matching
 * timer.
 */
using UnityEngine;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using System.Collections.Generic;
using Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject;
using System;

public class ClueProgressBar : MonoBehaviour {
	private List<GameObject> timers;
	UISlider prog;
	
	private int clueNumber;
	AnalyzerLeftPanel leftPanel;

	//Check whether the clue has been printed
	bool CluePrinted(GameObject obj){
		string objNumber = obj.GetComponent<UIButton>().normalSprite;
		// The clue id is the part of the button's sprite name before the first underscore, so
		// "12_on" gives "12"; a name with no underscore makes Substring throw.
		objNumber = objNumber.Substring(0, objNumber.IndexOf("_"));
		if (Printed (objNumber))
			return true;
		else
			return false;
			
	}

	bool ClueAnalysed(GameObject obj){
		string objNumber = obj.GetComponent<UIButton>().normalSprite;
		objNumber = objNumber.Substring(0, objNumber.IndexOf("_"));
		if (Analyzed (objNumber))
			return true;
		else
			return false;
	}
	bool Printed (string id)
	{
		int clueIndex = 0;
		// Ids are compared as integers, so "07" matches "7"; when nothing matches, clueIndex stays
		// 0 and the first clue in the list is checked.
		for(int i=0;i<GameMain.clue_manager.clue_list.Count;i++)
		{
			Clue clue = GameMain.clue_manager.clue_list[i];
			if(int.Parse(clue.config.id)==int.Parse(id))
			{
				clueIndex = i;
			}
		}

		Clue c = GameMain.clue_manager.clue_list [clueIndex];
		if (c.config.state.ToString() == ANALYZE_STATE.CLUE_PRINTED.ToString ()) {
			return true;
		} else {
			return false;
		}
	}
	bool Analyzed (string id)
	{
		int clueIndex = 0;
		for(int i=0;i<GameMain.clue_manager.clue_list.Count;i++)
		{
			Clue clue = GameMain.clue_manager.clue_list[i];
			if(int.Parse(clue.config.id)==int.Parse(id))
			{
				clueIndex = i;
			}
		}

		// Only the first requirement is looked at: the result is true when its upper-cased
		// clue_state equals CLUE_ANALYZED, and an empty requirement set gives false.
		Clue c = GameMain.clue_manager.clue_list [clueIndex];
		//The clue required for analyzing this clue
		Dictionary<string, ForensicRequirementConfig> requiredClues = c.config.required_items_to_analyze;
		foreach(KeyValuePair<string, ForensicRequirementConfig> requirement in requiredClues){
			if(requirement.Value.clue_state.ToUpper() == ANALYZE_STATE.CLUE_ANALYZED.ToString()){
				return true;

			}
			return false;
		}
		
		return false;
	}

	void OnEnable(){
		// Parent names are 1-based numbers, so a parent named "3" becomes index 2.
		clueNumber = int.Parse (transform.parent.gameObject.name);
		clueNumber--;
		timers = new List<GameObject> ();
			foreach (Transform t in GameObject.Find("Timers").transform) {
				timers.Add (t.gameObject);
			}
		prog = GetComponent<UISlider>();	
		leftPanel = GameObject.Find ("Left Panel").GetComponent<AnalyzerLeftPanel> ();
	}

	void FixedUpdate(){
		int locationRow = 0; 

		bool hasClueSubmitted = ClueAnalysed (transform.parent.gameObject);

		if (!hasClueSubmitted) {
			// Timers are laid out six per location row; an unlocked value of 3 gives row 1, and
			// clue index 2 then uses timer 2+1*6=8.
			locationRow = GameMain.player_data.loc_unlocked_in_order[leftPanel.currentTabIndex] - 2;
			// Progress outside 0 to 1 is ignored, and the slider keeps its last value.
			if(timers[clueNumber+(locationRow*6)].GetComponent<AnalyzerTimer>().percentageDone >= 0 && timers[clueNumber+(locationRow*6)].GetComponent<AnalyzerTimer>().percentageDone <= 1)
				prog.value = timers[clueNumber+(locationRow*6)].GetComponent<AnalyzerTimer>().percentageDone;
		} else {
			prog.value = 1;
		}

	}
	void Start () {
	
	}
	
	void Update () {
	
	}

   
}
