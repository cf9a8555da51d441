/*
 * Counts down a clue's analysis time and shows it as a 30-frame sprite animation and an mm:ss
 * label. A caller sets timeRequired, calls SetFrameRatio so totalTime and frameRatio match it, and
 * clears done. FixedUpdate then counts down each physics step. At zero it marks the clue analyzed
 * with AnalyzerNotification and CaseFilesGUI and updates the Analyzer screen's result widgets.
 * When the app returns to the foreground, the time spent away is subtracted from the countdown.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Engine.Gui;
public class AnalyzerTimer : MonoBehaviour {
	
	 
	 private UISpriteAnimation timerAnimation;
	 private UISprite timerSprite;
	 private string frameNumber;
	 public string clue_id;
     public string requirements_id;
	 public int timeRequired = 0;
    private GameObject timeDisplay;
	private int seconds;
	private int minutes;
	public float timeFloat = 0;
	 private GameObject analyzer;
	 private float frameRatio;
   private float currentFrame = 0;
   public float totalTime;
	 public bool done = true;
   public float percentageDone;
   public int PlayerElapsedTimeOnGameStart = 0;
   private int app_elapsed_time = 0;

   void OnEnable() {
      // The Analyzer screen reference is kept so FixedUpdate can check whether that screen is
      // showing.
      analyzer = GameObject.Find("GUI Root").GetComponent<Transitions>().getScreen("Analyzer");
		timerAnimation = GetComponent<UISpriteAnimation>();
		timerSprite = GetComponent<UISprite>();
    // The loop leaves timeDisplay pointing at the last child, so the label must be the final
    // child.
    foreach (Transform child in transform) {
		    timeDisplay = child.gameObject;
		}
		currentFrame = 1;
      
      // Aspects of 1.7 and above (16:9 is about 1.78) get full scale. Narrower screens are shrunk
      // to 0.9.
      if (GameObject.Find("Camera").GetComponent<Camera>().aspect >= 1.7f) {
		    transform.parent.localPosition = new Vector3 (44f,-30f,0);
        transform.parent.localScale = new Vector3 (1f,1f, 1);
		}
		else   {
	      transform.parent.localPosition = new Vector3 (39f,-26.5f,0);
		transform.parent.localScale = new Vector3 (0.9f,0.9f, 1);
		}
      timeDisplay.GetComponent<UILabel>().color = new Color(0.3f,0.52f,0.58f); 
   }

   public void SetFrameRatio(){
		// Spreads the 30 frames over the full duration. For example, 60 seconds gives 0.5 frames
		// per second.
		frameRatio = 30 / (float)timeRequired;
		totalTime = timeRequired;
		
	}

   /// <summary>
   /// Takes the duration directly, so the foreground handler can pass totalTime unchanged.
   /// </summary>
   public void SetFrameRatioIfInAnalyzing(float time) {
        frameRatio = 30 / time;
        totalTime = time;
   }

	private void UpdateTimerImage() {
		// Maps elapsed time onto 30 sprite frames starting at 1. Example: totalTime 60 and 30 left
		// gives frameRatio 0.5 and frame 0.5*30+1 = 16. No time left stays on the last frame, 30.
		currentFrame = System.Math.Min(frameRatio * (totalTime - timeRequired) +1, 30f);
		if ((int)currentFrame < 10) {
        	GetComponent<UISprite>().spriteName = GetComponent<UISpriteAnimation>().namePrefix +"_0" + ((int)currentFrame).ToString();
		}
		else {
			GetComponent<UISprite>().spriteName = GetComponent<UISpriteAnimation>().namePrefix +"_" + ((int)currentFrame).ToString();
		}
   }

	/// <summary>
	/// Formats the remaining time as mm:ss, for example 75 seconds gives "01:15". It reports
	/// totalTime minus remaining minus the given elapsed seconds to CaseFilesGUI.
	/// </summary>
	public void SetTime(int elapsed) {
        seconds = timeRequired % 60;
        minutes = timeRequired / 60;
		string second = "";
		string minute = "";
		if (seconds < 10) {
			second = "0" + seconds.ToString();
		} else {
			second = seconds.ToString();
		}
		if (minutes < 10) {
			minute = "0" + minutes.ToString();
		} else {
			minute = minutes.ToString();
		}
		if(timeDisplay.activeSelf) { 
       		timeDisplay.GetComponent<UILabel>().text = minute + ":" + second;
		}
       	UpdateTimerImage();

        CaseFilesGUI.instance.SetElapsedTime(clue_id, ((int)totalTime - timeRequired - elapsed).ToString());

	}


    /// <summary>
    /// Same as SetTime(int) but reports plain elapsed time. For example, totalTime 120 with 75 left
    /// reports "45".
    /// </summary>
    private void SetTime()
    {
        seconds = timeRequired % 60;
        minutes = timeRequired / 60;
        string second = "";
        string minute = "";
        if (seconds < 10)
        {
            second = "0" + seconds.ToString();
        }
        else
        {
            second = seconds.ToString();
        }
        if (minutes < 10)
        {
            minute = "0" + minutes.ToString();
        }
        else
        {
            minute = minutes.ToString();
        }
		if(timeDisplay.activeSelf) { 
        	timeDisplay.GetComponent<UILabel>().text = minute + ":" + second;
		}
        UpdateTimerImage();

        CaseFilesGUI.instance.SetElapsedTime(clue_id, ((int)totalTime - timeRequired).ToString());
    }
	
	
   void FixedUpdate() {
      // Fraction of the analysis finished. 0/0 before any time is set gives NaN, which is reset to
      // 0.
      percentageDone = 1f - ((float)timeRequired / totalTime);
      
      if(float.IsNaN(percentageDone)) {
         percentageDone = 0; //Initial condition there is no hopefull way to fast solve this
      }

      if (!done) {
         if (timeRequired >= 0) {
                if (timeFloat == 0)
                {
                    timeFloat = timeRequired;
                }
                
                timeFloat = timeFloat - Time.deltaTime;
                // Ceil keeps the shown second until it has fully passed. For example, 4.2 shows 5,
                // and the count only reaches 0 once timeFloat is at or below 0.
                timeRequired = (int)Mathf.Ceil(timeFloat);
				if (timeRequired == 0) {
					done = true;
					// Setting done first stops this branch from running again on later ticks.
					AnalyzerNotification.instance.completed_clues.Add(clue_id);
					CaseFilesGUI.instance.changeClueState(clue_id, requirements_id, Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject.ANALYZE_STATE.CLUE_ANALYZED, Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject.WARRANT_STATE.NONE);
					
					 if(GameObject.Find("Analyzer") != null) {
						 GameObject.Find("Analyzer").GetComponent<Analyzer>().ResultAnimation.GetComponent<UISprite>().enabled = false;
						 GameObject.Find("Analyzer").GetComponent<Analyzer>().ResultAnimation.GetComponent<UISpriteAnimation>().enabled = false;

						if (analyzer.activeSelf) {
                         		GameObject.Find("Analyzer").GetComponent<Analyzer>().ActivatePrintButton();
                         		// Jumps to the final frame before hiding the sprite, so it is not
                         		// left on an intermediate frame.
                         		GetComponent<UISprite>().spriteName = GetComponent<UISpriteAnimation>().namePrefix + "_30";
                         		GetComponent<UISprite>().enabled = false;
						} 
					 }
					 timeDisplay.GetComponent<UILabel>().color = new Color(0.3f,0.52f,0.58f);
					timeDisplay.GetComponent<UILabel>().text = "Complete"; 
					if(GameObject.Find("Analyzer") != null && GameObject.Find("Analyzer").GetComponent<Analyzer>()!= null) {
						Analyzer analyzerScript = GameObject.Find("Analyzer").GetComponent<Analyzer>(); 
						// clue_id must be a numeric string here, since int.Parse throws on
						// anything else.
						analyzerScript.CheckForForensicItemColor(int.Parse(clue_id));
						analyzerScript.CheckForForensicLabelColor(int.Parse(clue_id));
						analyzerScript.CheckForCountBoxColor(clue_id);
						analyzerScript.ShowResult(clue_id);
					 }

					// Negative depth draws the finished label and sprite behind other widgets.
					timeDisplay.GetComponent<UIWidget>().depth = -1;
					timerAnimation.GetComponent<UIWidget>().depth = -1;
				} else {
             SetTime();
         }
      	}
      }  
		
	// Runs every tick whether or not a countdown is active, hiding the label while the Analyzer
	// screen is closed.
	if(!analyzer.activeSelf) {
		timeDisplay.SetActive(false);
	}
   }

    void Start(){
        // Paired with OnDestroy, which removes the same handler so it does not outlive this
        // object.
        Main.gui_manager.addEventListener(GUI_EVENT.APP_FOREGROUND.ToString(), onAppInForegroundHandler);
    }

    void OnDestroy(){
        Main.gui_manager.removeEventListener(GUI_EVENT.APP_FOREGROUND.ToString(), onAppInForegroundHandler);
    }

	//HANDLER FOR APP IN FOREGROUND
    private void onAppInForegroundHandler(BaseEvent evt, System.Collections.Hashtable values) {
        // Only a running countdown is adjusted. For example, 100 seconds left and 30 spent in the
        // background leaves 70, and values below zero are clamped to 0.
        if (timeRequired>0)
        {
			int app_time_elapsed = (int)evt.arguments["app_time_elapsed"];
			app_elapsed_time = app_time_elapsed;
			CustomDebug.Log(clue_id + "onAppInForegroundHandler timeRequired --->  " + timeRequired, true);
			timeRequired -= app_time_elapsed;
            if (timeRequired <= 0)
            {
                timeRequired = 0;
            }
			SetFrameRatioIfInAnalyzing(totalTime);
            // Forces FixedUpdate to reseed timeFloat from the reduced timeRequired. A clamped 0
            // then completes on the next tick if done is false.
            timeFloat = 0;
			SetTime();
			CustomDebug.Log(clue_id + "onAppInForegroundHandler timeRequired --->  " + timeRequired, true);
			
        }


    }

    void Update()
    {
		
		
    }

    void OnApplicationPause(bool pause) {
    }
}
