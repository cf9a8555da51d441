/*
 * Runs the warrant screen. On enable it hides the notice board and analyzer, lays out its children
 * from an XML coordinate file, and restores each suspect polaroid from the clue states in
 * GameMain.clue_manager. Pressing a polaroid raises it; releasing it selects it if DraggedOver
 * marked it selected, and otherwise tweens it back. StartTimer records the chosen clue as
 * WARRANT_IN_PROCESS. CheckSuspect compares the chosen id with a fixed id and records a guilty or
 * invalid result through CaseFilesGUI. suspectID, SuspectSelected and timestamp carry the state
 * between these calls.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Warrant : MonoBehaviour
{
    public GameObject SelectedSuspect;
    public GameObject Timer;
    public GameObject GenerateButton;
    public GameObject ResetButton;
    public GameObject AskFriend;

    private GameObject ClickedSuspect;
    private float timestamp = 0f;
    private bool SuspectSelected = false;
    public List<GameObject> suspects;

    public GameObject invalid;
    public GameObject invalidGrey;
    public GameObject bars;
    public GameObject guilty;
    public GameObject valid;

    private string suspectID;
    public DigitalTimer digitalTimer;
    public List<GameObject> WarrantGameObjects;

    /// <summary>
    /// ResetTweenPosition runs after LoadXML so the tween ends match the new layout. The loop then
    /// fills the labels under each suspect's "Result Text" child: label j gets the entry keyed j+1
    /// from the clue_result of the clue whose config.id equals the suspect's name, so the second
    /// label reads key "2". A missing key leaves the label unchanged.
    /// </summary>
    private void OnEnable()
    {
		CaseFilesGUI.instance._notice_board.SetActive(false);
		CaseFilesGUI.instance._analyzer.SetActive(false);
        LoadXML();
		CaseFilesGUI.instance.InitializeTimers();
        SuspectSelected = false;
        timestamp = 0f;
        ResetSuspects();
        ResetTweenPosition();
		for(int i=0;i<suspects.Count;i++)
		{
			foreach(Transform child in suspects[i].transform)
			{
				if(child.gameObject.name=="Result Text") 
				{
					for(int j =0; j< child.childCount;j++)
					{
						for(int k=0;k<Assets.Scripts.Com.Cyvalio.Game.Data.GameMain.clue_manager.clue_list.Count;k++)
						{
							Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject.Clue clue_object = Assets.Scripts.Com.Cyvalio.Game.Data.GameMain.clue_manager.clue_list[k];
							if(child.parent.name == clue_object.config.id)
							{
								Dictionary<string, string> Description =  clue_object.config.clue_result;
								string Description_message;
								if(Description.TryGetValue((j+1).ToString(), out Description_message))
								{
									child.GetChild(j).GetComponent<UILabel>().text = Description_message;
									Debug.Log(Description_message);
								}
							}
						}
					}
					
				}
			}
		}
    }

    /// <summary>
    /// Collects objects up to three levels below this one, then applies each "other/sp" node to
    /// every collected object whose tag, not name, equals the node's objPath. Deeper objects are
    /// never laid out, and objects that share a tag all receive the same node.
    /// </summary>
    private void LoadXML()
    {
        WarrantGameObjects = new List<GameObject>();
        //For getting prefab related objects only
        foreach (Transform child in this.transform)
        {
            WarrantGameObjects.Add(child.gameObject);
            foreach (Transform subChild in child)
            {
                WarrantGameObjects.Add(subChild.gameObject);
                foreach (Transform subSubChild in subChild)
                    WarrantGameObjects.Add(subSubChild.gameObject);
            }
        }
        System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
        xmlDoc.XmlResolver = null;
        TextAsset text = (TextAsset)Resources.Load("NGUI/Warrant/warrant_cordinates", typeof(TextAsset));
        xmlDoc.LoadXml(text.text);
        System.Xml.XmlNodeList nodes = xmlDoc.SelectNodes("other/sp");
        foreach (System.Xml.XmlElement node in nodes)
        {
            string objectName = node.GetAttribute("objPath");
            foreach (GameObject obj in WarrantGameObjects)
            {
                if (obj.tag == objectName)
                    SetGameObjectProperties(node, obj);
            }
        }
    }

    /// <summary>
    /// Each of w, h, rot, x and y must be present and parse as a float, or float.Parse throws. x
    /// and y are on a 100-by-100 grid, scaled by 16 and 9 onto a 1600×900 area centred on the
    /// origin with y flipped. Objects other than wall_bg and analyser_bg are then scaled by 1.2.
    /// For example, x=50, y=25 gives (0, 225), or (0, 270) after the 1.2 scale.
    /// </summary>
    private void SetGameObjectProperties(System.Xml.XmlElement node, GameObject obj)
    {
        float width = float.Parse(node.GetAttribute("w"));
        float height = float.Parse(node.GetAttribute("h"));
        float rotation = float.Parse(node.GetAttribute("rot"));
        float xOffset = float.Parse(node.GetAttribute("x"));
        float yOffset = float.Parse(node.GetAttribute("y"));
        float z = 0;

        Vector2 resolution = new Vector2(16, 9);
        float prefferedWidth = 1600;
        float prefferedHeight = 900;

		if(obj.name == "wall_bg" || obj.name == "analyser_bg")
		{
			xOffset = resolution.x * xOffset - prefferedWidth / 2;
	        yOffset = prefferedHeight / 2 - resolution.y * yOffset;
		
		}
		else
		{
			xOffset = resolution.x * xOffset - prefferedWidth / 2 ;
	        yOffset = prefferedHeight / 2 - resolution.y * yOffset ;
			xOffset *= 1.2f;
			yOffset *= 1.2f;
		}
		
        // Tags are split on '_', so every matched tag needs an underscore, or index [1] throws. A
        // second part of "no" keeps the widget's size, subtracts the parent's localPosition and
        // sets scale 0.6. A first part of "pin" also subtracts the parent's localPosition.
        if (obj.tag.Split('_')[1] != "no")
            obj.GetComponent<UIWidget>().SetDimensions((int)width, (int)height);
        obj.transform.localEulerAngles = new Vector3(0, 0, -rotation);
        obj.transform.localPosition = new Vector3(xOffset, yOffset, z);
        if (obj.tag.Split('_')[1] == "no")
        {
            obj.transform.localPosition = new Vector3(xOffset, yOffset, z) - obj.transform.parent.localPosition;
            obj.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
        }
		if(obj.tag.Split('_')[0] == "pin")
		{
			obj.transform.localPosition = new Vector3(xOffset, yOffset, z)- obj.transform.parent.localPosition;
		}
        // Runs once per matched node and scales the whole warrant to 1 when the aspect ratio is at
        // least 1.7 (16:9 is about 1.78) and to 0.9 otherwise (4:3 is about 1.33). It needs an
        // object named "Camera".
        if (GameObject.Find("Camera").GetComponent<Camera>().aspect >= 1.7f)
            this.transform.localScale = new Vector3(1, 1, 1);
        else this.transform.localScale = new Vector3(0.9f, 0.9f, 1);
    }

    /// <summary>
    /// Sets both tween ends of each direct "char_" child, except "_no" ones, to its laid-out
    /// position. PolaroidRelease uses TweenPosition.from as that home position.
    /// </summary>
    public void ResetTweenPosition()
    {
        foreach (Transform child in this.gameObject.transform)
        {
            if (child.tag.Split('_')[0] == "char" && child.tag.Split('_')[1] != "no")
            {
                child.gameObject.GetComponent<TweenPosition>().from = child.transform.localPosition;
                child.gameObject.GetComponent<TweenPosition>().to = child.transform.localPosition;
            }
        }
    }

    /// <summary>
    /// Shifts the polaroid's depth by 4, along with every child sprite and the labels under "Result
    /// Text". Every child, "Result Text" included, needs a UISprite. Lower and Raise must be paired
    /// so depths return to their start.
    /// </summary>
    public void LowerPolaroid(GameObject polaroid)
    {
        polaroid.gameObject.GetComponent<UISprite>().depth -= 4;
        foreach (Transform child in polaroid.gameObject.transform)
        {
            child.gameObject.GetComponent<UISprite>().depth -= 4;
			if(child.gameObject.name == "Result Text") 
			{
				foreach(Transform subChild in child)
				{
					subChild.gameObject.GetComponent<UILabel>().depth -= 4;
				}
					
			}	
        }
    }

    /// <summary>
    /// Reverses LowerPolaroid's depth shift.
    /// </summary>
    public void RaisePolaroid(GameObject polaroid)
    {
        polaroid.gameObject.GetComponent<UISprite>().depth += 4;
        foreach (Transform child in polaroid.transform)
        {
            child.gameObject.GetComponent<UISprite>().depth += 4;
			if(child.gameObject.name == "Result Text") 
			{
				foreach(Transform subChild in child)
				{
					subChild.gameObject.GetComponent<UILabel>().depth += 4;
				}
					
			}	
        }
    }

    /// <summary>
    /// Only the literal id counts as guilty; any other suspectID, including null when nothing was
    /// selected, goes to Reset.
    /// </summary>
    public void CheckSuspect()
    {
		Timer.SetActive(false);
		
        if ("102" == suspectID)
        {
            Guilty();
        }
        else
        {
            Reset();
        }

    }

    /// <summary>
    /// Records SUSPECT_GUILTY for the selected clue through CaseFilesGUI.
    /// </summary>
    public void Guilty()
    {
		AskFriend.SetActive(false);
		Timer.SetActive(false);
        bars.SetActive(true);
        guilty.SetActive(true);
        valid.SetActive(true);

        Main.gui_manager.playSFX("SOUND_CORRECT_SUSPECT_FOUND", false);
        CaseFilesGUI.instance.changeClueState(suspectID, string.Empty, Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject.ANALYZE_STATE.NONE, Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject.WARRANT_STATE.SUSPECT_GUILTY);
    }

    /// <summary>
    /// Records SUSPECT_INVALID, which ResetSuspects reads on the next enable to grey out this
    /// suspect and disable its collider.
    /// </summary>
    public void Reset()
    {
		AskFriend.SetActive(false);
        valid.SetActive(false);
        invalid.SetActive(true);
        ResetButton.SetActive(true);

        Main.gui_manager.playSFX("SOUND_INVALID_SUSPECT_FOUND", false);
        CaseFilesGUI.instance.changeClueState(suspectID, string.Empty, Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject.ANALYZE_STATE.NONE, Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject.WARRANT_STATE.SUSPECT_INVALID);
    }

    /// <summary>
    /// First makes every suspect active and clickable, then greys out and disables suspects whose
    /// clue is SUSPECT_INVALID. Both suspect names and clue ids must parse as integers, or
    /// Int32.Parse throws; because the comparison is numeric, "0102" matches "102".
    /// </summary>
    public void ResetSuspects()
    {
        invalid.SetActive(false);
        if (GenerateButton.activeSelf)
        {
            GenerateButton.SetActive(false);
        }
        valid.SetActive(false);
        ResetButton.SetActive(false);
        Timer.SetActive(false);

        activateSuspects();
        enableSuspects();
        SuspectSelected = false;
        SelectedSuspect.GetComponent<UISprite>().enabled = false;
		
		for (int i = 0; i < suspects.Count; i++)
		{				
			string suspect_id = suspects[i].gameObject.name;
			for(int j=0; j<Assets.Scripts.Com.Cyvalio.Game.Data.GameMain.clue_manager.clue_list.Count; j++)
			{
				Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject.Clue clue_object = Assets.Scripts.Com.Cyvalio.Game.Data.GameMain.clue_manager.clue_list[j];
				if(Int32.Parse(clue_object.config.id) == Int32.Parse(suspect_id))
				{
					if(clue_object.config.warrant_state == Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject.WARRANT_STATE.SUSPECT_INVALID)
					{
						suspects[i].gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 0.75f);
						suspects[i].gameObject.GetComponent<BoxCollider>().enabled = false;
						foreach (Transform child in suspects[i].transform) 
						{
							if (child.gameObject.name == "invalid") 
							{
								child.gameObject.GetComponent<UISprite> ().enabled = true;
							}
						}
						suspects[i].gameObject.GetComponent<BoxCollider>().enabled = false;
					}
				}
			}
		}

		// Runs after the pass above, so restartTimer's disableSuspects overrides the colliders
		// enabled earlier. If several clues were in process, the last one found sets suspectID and
		// the timer.
		for(int i = 0; i<suspects.Count; i++)
		{
			string suspect_id = suspects[i].gameObject.name;
			for(int j=0; j<Assets.Scripts.Com.Cyvalio.Game.Data.GameMain.clue_manager.clue_list.Count; j++)
			{
				Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject.Clue clue_object = Assets.Scripts.Com.Cyvalio.Game.Data.GameMain.clue_manager.clue_list[j];
				if(Int32.Parse(clue_object.config.id) == Int32.Parse(suspect_id))
				{
					if(clue_object.config.warrant_state == Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject.WARRANT_STATE.WARRANT_IN_PROCESS)
					{
						restartTimer(suspect_id ,clue_object, suspects[i]);
					}
				}
			}						
		}
	}

	private void activateSuspects()
    {
        for (int i = 0; i < suspects.Count; i++)
        {
            suspects[i].SetActive(true);
        }
    }

    private void enableSuspects()
    {
        for (int i = 0; i < suspects.Count; i++)
        {
            suspects[i].GetComponent<BoxCollider>().enabled = true;
        }
    }
	
	private void disableSuspects()
    {
        for (int i = 0; i < suspects.Count; i++)
        {
            suspects[i].GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// Remaining time is warrant_timer parsed as an int minus player_data.time_elapsed. For
    /// example, 3600 and 4000 give -400, so the timer is marked done at once. The suspect is hidden
    /// because its picture moves into the SelectedSuspect slot.
    /// </summary>
    private void restartTimer(string clue_id, Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject.Clue clue_object ,GameObject suspect)
    {
        GenerateButton.SetActive(false);
        Timer.SetActive(true);
        AskFriend.SetActive(true);
		disableSuspects();
        suspectID = clue_id;
        digitalTimer.timeRequired = Int32.Parse(Assets.Scripts.Com.Cyvalio.Game.Data.GameMain.player_data.warrant_timer) - Assets.Scripts.Com.Cyvalio.Game.Data.GameMain.player_data.time_elapsed;
		digitalTimer.clue_id = clue_id;
		if(digitalTimer.timeRequired <= 0)
		{
			digitalTimer.SetAsDone();
		}
		
		suspect.SetActive(false);
        SelectedSuspect.GetComponent<UISprite>().spriteName = suspect.GetComponent<UISprite>().spriteName;
        guilty.GetComponent<UISprite>().spriteName = suspect.GetComponent<UISprite>().spriteName;
        SelectedSuspect.GetComponent<UISprite>().enabled = true;
		
    }
    
	/// <summary>
	/// Uses the suspectID set by PolaroidRelease. Recording WARRANT_IN_PROCESS lets ResetSuspects
	/// resume the timer the next time the screen is enabled.
	/// </summary>
	public void StartTimer()
    {
        Main.gui_manager.playSFX("SOUND_GENERATE_WARRANT", false);
        GenerateButton.SetActive(false);
		ResetButton.SetActive(false);
        Timer.SetActive(true);
        AskFriend.SetActive(true);
        disableSuspects();
		digitalTimer.clue_id = suspectID;
        CaseFilesGUI.instance.changeClueState(suspectID, string.Empty, Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject.ANALYZE_STATE.NONE, Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject.WARRANT_STATE.WARRANT_IN_PROCESS);
    }

    /// <summary>
    /// Ignored while SuspectSelected is true, so the polaroid being dragged stays the clicked one.
    /// </summary>
    public void UpdateClickedSuspect(GameObject clickedSuspect)
    {
        if (SuspectSelected == false)
        {
            ClickedSuspect = clickedSuspect;
            RaisePolaroid(ClickedSuspect);
        }
    }

    /// <summary>
    /// Must follow UpdateClickedSuspect, or ClickedSuspect is unset. A zero touchDuration means
    /// DraggedOver or DraggedOut ran in this same frame, since Time.time does not change within a
    /// frame. A selected polaroid returns under this object at its home position and is hidden
    /// while its picture fills the SelectedSuspect and guilty sprites. Otherwise it tweens from
    /// where it was released back to the "to" set by ResetTweenPosition.
    /// </summary>
    public void PolaroidRelease()
    {
        LowerPolaroid(ClickedSuspect);

        float touchDuration = Time.time - timestamp;

        if (SuspectSelected || touchDuration == 0f)
        {
            suspectID = ClickedSuspect.gameObject.name;
            GenerateButton.SetActive(true);
            ResetButton.SetActive(true);
            activateSuspects();
            ClickedSuspect.SetActive(false);
            ClickedSuspect.transform.parent = this.transform;
            ClickedSuspect.transform.localPosition = ClickedSuspect.GetComponent<TweenPosition>().from;
            SelectedSuspect.GetComponent<UISprite>().spriteName = ClickedSuspect.GetComponent<UISprite>().spriteName;
            guilty.GetComponent<UISprite>().spriteName = ClickedSuspect.GetComponent<UISprite>().spriteName;
            SelectedSuspect.GetComponent<UISprite>().enabled = true;
        }
        else
        {
            ClickedSuspect.GetComponent<TweenPosition>().ResetToBeginning();
            ClickedSuspect.GetComponent<TweenPosition>().from = ClickedSuspect.transform.localPosition;
            ClickedSuspect.GetComponent<TweenPosition>().enabled = true;
            ClickedSuspect.GetComponent<TweenPosition>().PlayForward();
        }
    }

    /// <summary>
    /// The time and flag read by PolaroidRelease.
    /// </summary>
    public void DraggedOver()
    {
        timestamp = Time.time;
        SuspectSelected = true;
    }

    /// <summary>
    /// Clears the selection flag, so the next release tweens the polaroid back unless it happens in
    /// this same frame.
    /// </summary>
    public void DraggedOut()
    {
        timestamp = Time.time;
        SuspectSelected = false;
    }

    void Start()
    {

    }

    /// <summary>
    /// Ends the countdown at once by marking the digital timer done.
    /// </summary>
    public void EndTimer()
    {
        digitalTimer.SetAsDone();
    }
    void Update()
    {
        // In testing mode, pressing Space ends the warrant timer at once.
        if (Config.isInTestingMode() && Input.GetKeyDown(KeyCode.Space))
        {
            digitalTimer.SetAsDone();
        }
    }
}
