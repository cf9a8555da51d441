/*
 * Counts down the warrant timer, showing mm:ss text and a 30-frame sprite. OnEnable loads the
 * durations from ConfigConstants. FixedUpdate ticks the remaining time and calls SetTime on every
 * step until it reaches zero, then calls SetAsDone. The foreground handler registered in Start
 * subtracts the time the app spent away. SetTime also stores the remaining time in player data and
 * reports the elapsed time for clue_id.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Com.Cyvalio.Engine.Gui;
using Assets.Scripts.Com.Cyvalio.Game.Data;

public class DigitalTimer : MonoBehaviour {

	public string clue_id=string.Empty;
	int FrameCount=0;
	int seconds=0;
	int minutes=0;
	public int timeRequired=0;
	public int totalTime=0;
	GameObject timeDisplay;
	bool done;
	float timeFloat;
	float frameRatio;
	float currentFrame;
	int app_elapsed_time;
	void OnEnable(){
		GetComponent<UISpriteAnimation>().enabled = true;
		FrameCount = GetComponent<UISpriteAnimation>().frames;
		GetComponent<UISpriteAnimation>().enabled = false;
		minutes = 0;
		seconds = 0;
		timeRequired = ConfigConstants.WARRANT_TIMER;
		totalTime = ConfigConstants.WARRANT_TOTAL_TIMER;
		done = false;
		timeFloat = 0;
		currentFrame = 1;
		// Spreads the 30 sprite frames over the total duration.
		frameRatio = 30/(float)totalTime;
		foreach (Transform t in transform) {
			// Leaves timeDisplay holding the last child.
			timeDisplay = t.gameObject;
		}
	}

	public void SetTime(){
		// Formats as two-digit minutes and seconds; 75 seconds gives 01:15.
		seconds = timeRequired % 60;
		minutes = timeRequired / 60;
		string min,sec;

		if (seconds < 10)
			sec = "0" + seconds.ToString ();
		else
			sec = seconds.ToString ();

		if (minutes < 10)
			min = "0" + minutes.ToString ();
		else
			min = minutes.ToString ();
		if (timeDisplay.activeSelf) {
			timeDisplay.GetComponent<UILabel> ().text = min + ":" + sec;
		}

		UpdateTimerImage ();

		int timeCompleted = totalTime - timeRequired;

        // This works out to timeRequired, the seconds still left.
        GameMain.player_data.warrant_timer = ""+(totalTime - timeCompleted);

		if (clue_id != null) {
			CaseFilesGUI.instance.SetElapsedTime(clue_id, timeCompleted.ToString());
		}
	}

	void UpdateTimerImage(){
		// The frame grows with elapsed time; with totalTime 300 and 150 seconds left this gives
		// 0.1*150+1=16.
		currentFrame = (frameRatio * (totalTime - timeRequired)) + 1;

		GetComponent<UISprite>().spriteName = GetComponent<UISpriteAnimation>().namePrefix+string.Empty+((int)currentFrame).ToString();
	}

	void FixedUpdate(){
		if (!done && timeRequired > 0) {
			// A zero timeFloat means the timer reseeds from timeRequired, as it does after enable
			// or a foreground jump.
			if(timeFloat == 0)
				timeFloat = timeRequired;
			timeFloat -= Time.deltaTime;
			// The value is rounded up, so 4.2 seconds left counts as 5.
			timeRequired = (int)(Mathf.Ceil(timeFloat));
			if(timeRequired == 0)
				SetAsDone();
			else
			    SetTime();
		} 
	}

	#region AppController
	void onAppInForegroundHandler(BaseEvent evt, System.Collections.Hashtable values)
	{
		if (timeRequired > 0) {
			int app_time_elapsed = (int)evt.arguments["app_time_elapsed"];
			app_elapsed_time = app_time_elapsed;

			CustomDebug.Log(clue_id + "onAppInForegroundHandler timeRequired --->  " + timeRequired, true);
			timeRequired -= app_time_elapsed;
			if(timeRequired <= 0){
				timeRequired = 0;
				SetAsDone();
			}
			// Forces FixedUpdate to reseed from the reduced timeRequired.
			timeFloat = 0;
			SetTime();
			CustomDebug.Log(clue_id + "onAppInForegroundHandler timeRequired --->  " + timeRequired, true);
		}
	}
	#endregion
	public void SetAsDone(){
		GetComponent<UISprite>().spriteName =GetComponent<UISpriteAnimation>().namePrefix + "30";
		timeDisplay.GetComponent<UILabel>().text = "00:00";
		GameObject.Find ("Warrant").GetComponent<Warrant> ().CheckSuspect ();
		done = true;
	}

	void Start () {
		Main.gui_manager.addEventListener(GUI_EVENT.APP_FOREGROUND.ToString(), new EventListenerDelegate(onAppInForegroundHandler), null);
	}

	void Update () {
	}
	
}
