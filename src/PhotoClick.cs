/*
 * Runs the clue photo popup and reports each step to CaseFilesGUI. The first FadeOut call stops
 * the photo in place, shows its clue label, hides the HUD and fades the popup out. ClueEndAnim
 * sends the photo off-screen and brings the HUD back. ClosePhoto passes the stored clue instance
 * name back to CaseFilesGUI and hides the popup.
 */
using UnityEngine;
using Assets.Scripts.Com.Cyvalio.Game.Data;

public class PhotoClick : MonoBehaviour {
	private static PhotoClick _instance;
	private Transitions _transitions;
	private GameObject _hud;

	public GameObject photo, Text;
	
	bool click = false;
	string clueInstanceName;
	public float polaroidDelay;
	public UILabel clueLabel;	
	
	public static PhotoClick instance{
		get{
			if(_instance == null){
				// Cached after the first lookup of the object named "Photo Click"; the search
				// includes its children.
				_instance = GameObject.Find("Photo Click").GetComponentInChildren<PhotoClick>();
			}
			return _instance; 
		}
	}

	private void OnEnable(){
		// Reset on every opening so that FadeOut acts again.
		click = false;
		clueLabel.text = string.Empty;
	}
	
	public void setClueInstanceName(string clueName){
		clueInstanceName = clueName;
	}
	
	public void ClosePhoto(){
		CaseFilesGUI.instance.HudSplatter();
		CaseFilesGUI.instance.PhotoClickComplete(clueInstanceName);
		// Alpha is set back to 1 before the parent is hidden, so the next opening does not start
		// faded.
		transform.GetComponent<UISprite>().alpha = 1;
		transform.parent.gameObject.SetActive(false);
	}
	
	public void FadeOut(){
		// Cancels any pending scheduled FadeOut. Once the photo has been clicked, a later call
		// only disables the alpha tween.
		CancelInvoke("FadeOut");
		if(click){
			GetComponent<TweenAlpha>().enabled = false;
			return;
		}

		// Stop Polaroid moving to NB
		click = true;

		// Display the polaroid
		photo.GetComponent<UISprite>().enabled = true;
		ClueStay ();
		
		// Fades the popup from fully visible to transparent.
		GetComponent<TweenAlpha>().from = 1;
		GetComponent<TweenAlpha>().to = 0;
		GetComponent<TweenAlpha>().PlayForward();
	}
	
	public void ClueStay(){
		for(int i=0; i<GameMain.clue_manager.clue_list.Count; i++){
			// Matches clues by comparing the sprite name with each instance name; if several
			// match, the last label found is kept.
			if(photo.GetComponent<UISprite>().spriteName == GameMain.clue_manager.clue_list[i].config.instance_name){
				Debug.Log (GameMain.clue_manager.clue_list[i].config.label);
				clueLabel.text = GameMain.clue_manager.clue_list[i].config.label;
			}
		}
		// A zero-to-zero position tween with no delay holds the photo in place.
		photo.GetComponent<TweenPosition>().from = new Vector3(0f,0f,0f);
		photo.GetComponent<TweenPosition>().to = new Vector3(0f,0f,0f);
		photo.GetComponent<TweenPosition>().delay = 0f;
		photo.GetComponent<TweenPosition>().enabled = true;
		

		photo.GetComponent<TweenScale>().from = new Vector3(1f,1f,1f);
		photo.GetComponent<TweenScale>().to = new Vector3(0.9f,0.9f,1f);
		
		photo.GetComponent<TweenPosition>().ResetToBeginning();
		photo.GetComponent<TweenScale>().ResetToBeginning();

		photo.GetComponent<TweenPosition>().PlayForward();
		// The scale is set straight to the tween's end value, so the photo is already shrunk.
		photo.transform.localScale = new Vector3 (0.9f, 0.9f, 1.0f);
		

		// ClueEndAnim shows the HUD again.
		if(_hud.activeSelf){
			_hud.SetActive(false);
		}

		CaseFilesGUI.instance.ClueState(CLUE_ANIM_STATE.CLUE_STAY);
	}

	public void ShowText(){
		Text.SetActive(true);
		Text.GetComponent<TweenAlpha>().enabled = true;
		Text.GetComponent<TweenAlpha>().PlayForward();
	}
	
	public void ClueEndAnim(){
		photo.transform.localScale = new Vector3 (1, 1, 1);
		// Moves the photo from (0,178) to (600,-400) while the scale tween plays.
		photo.GetComponent<TweenPosition>().from = new Vector3(0f,178f,0f);
		photo.GetComponent<TweenPosition>().to = new Vector3(600f,-400f,0f);
		photo.GetComponent<TweenPosition>().ResetToBeginning();
		
		

		photo.GetComponent<TweenPosition>().enabled = true;
		photo.GetComponent<TweenScale>().enabled = true;

		photo.GetComponent<TweenPosition>().PlayForward();
		photo.GetComponent<TweenScale>().PlayForward();
		if(!_hud.activeSelf){
			_hud.SetActive(true);
		}
		CaseFilesGUI.instance.ClueState(CLUE_ANIM_STATE.CLUE_END);
	}

	// Use this for initialization
	void Awake () {
		_transitions = GameObject.Find("GUI Root").GetComponent<Transitions>();
	}

	void Start(){
		// _transitions must come from Awake first, and _hud must be set before ClueStay or
		// ClueEndAnim run.
		_hud = _transitions.getScreen("Hud");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
