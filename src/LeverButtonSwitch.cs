/*
 * Switches a pair of map-screen buttons between an analyzer state and a notice board state, and
 * keeps a badge showing how many clues are still in the analysis pipeline. setAnalyzerButton and
 * setNoticeBoardButton each activate one button and disable its UIButton. On first use each also
 * attaches a notice board slide callback, then uses Invoke to re-enable the button one second
 * later. The badge is recomputed whenever the component is enabled and whenever the analyzer
 * button is set.
 */
using UnityEngine;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using ClueObject = Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject;

public class LeverButtonSwitch : MonoBehaviour
{

	/// <summary>
	/// AnalyzerButton and NoticeBoardButton are swapped by the set methods, while CubeButton is
	/// only enabled or disabled together with them; AnalyzerCountSprite must carry a UISprite and
	/// AnalyzerCount a UILabel.
	/// </summary>
	public GameObject AnalyzerButton;
	public GameObject NoticeBoardButton;
	public GameObject CubeButton;
	public GameObject  AnalyzerCountSprite;
	public GameObject AnalyzerCount;

	/// <summary>
	/// Only the UIButton components are turned off, so the objects stay active and visible.
	/// </summary>
	public void DisableButtons()
	{

		AnalyzerButton.GetComponent<UIButton>().enabled = false;	
		NoticeBoardButton.GetComponent<UIButton>().enabled = false;
		CubeButton.GetComponent<UIButton> ().enabled = false;
	}
	/// <summary>
	/// Refreshing here lets the badge catch clue state changes that happened while this object was
	/// inactive.
	/// </summary>
	void OnEnable()
	{
			AnalyzerNotificationCount();
	}
	/// <summary>
	/// Buttons stay disabled after re-enabling, because OnEnable only refreshes the count;
	/// EnableButtons or the delayed enable methods must turn them back on.
	/// </summary>
	void OnDisable()
	{
		Debug.Log ("Disabling  Buttons");
		AnalyzerButton.GetComponent<UIButton>().enabled = false;	
		NoticeBoardButton.GetComponent<UIButton>().enabled = false;
		CubeButton.GetComponent<UIButton> ().enabled = false;

	}
	public void EnableButtons()
	{
		
		 AnalyzerButton.GetComponent<UIButton>().enabled=true;		
		 NoticeBoardButton.GetComponent<UIButton>().enabled = true;
		 CubeButton.GetComponent<UIButton> ().enabled = true;

	}
	public void setAnalyzerButton()
	{
		AnalyzerButton.SetActive(true);
		Debug.Log ("EnableAnalyserNotificationButton Disabling AnalyzerButton");
		// The button ignores clicks until EnableAnalyserNotificationButton runs one second later.
		AnalyzerButton.GetComponent<UIButton>().enabled = false;
		// Adding only to an empty onClick list keeps repeated calls from stacking duplicate
		// slide-up callbacks.
		if (AnalyzerButton.GetComponent<UIButton> ().onClick.Count == 0) {
			EventDelegate.Callback SlideUp = CaseFilesGUI.instance._notice_board.GetComponent<NoticeBoard> ().NoticeBoardSlideUp;
			AnalyzerButton.GetComponent<UIButton> ().onClick.Add (new EventDelegate (SlideUp));
		}
		
		AnalyzerNotificationCount ();
		NoticeBoardButton.SetActive (false);
	    // Invoke looks the method up by name, so this string must match the method declared below.
	    Invoke ("EnableAnalyserNotificationButton", 1f);

	}
	public void AnalyzerNotificationCount()
	{
		// Example: 2 waiting + 1 analyzing + 3 analyzed - 1 printed gives 5, so the badge reads
		// "5"; clues in PRINTING_CLUE are logged but not counted.
		int count = GameMain.clue_manager.getToBeAanalyzedCount(ClueObject.ANALYZE_STATE.WAITING_TO_BE_ANALYZED)+
					GameMain.clue_manager.getToBeAanalyzedCount(ClueObject.ANALYZE_STATE.ANALYZING_IN_PROCESS)+
					GameMain.clue_manager.getToBeAanalyzedCount(ClueObject.ANALYZE_STATE.CLUE_ANALYZED) - 
					GameMain.clue_manager.getToBeAanalyzedCount(ClueObject.ANALYZE_STATE.CLUE_PRINTED);

		CustomDebug.Log(count+"  ......Clue Count PRINTING_CLUE... "+GameMain.clue_manager.getToBeAanalyzedCount(ClueObject.ANALYZE_STATE.PRINTING_CLUE));
		CustomDebug.Log(count+"  ......Clue Count WAITING_TO_BE_ANALYZED... "+GameMain.clue_manager.getToBeAanalyzedCount(ClueObject.ANALYZE_STATE.WAITING_TO_BE_ANALYZED));
		CustomDebug.Log(count+"  ......Clue Count ANALYZING_IN_PROCESS... "+GameMain.clue_manager.getToBeAanalyzedCount(ClueObject.ANALYZE_STATE.ANALYZING_IN_PROCESS));
		CustomDebug.Log(count+"  ......Clue Count CLUE_ANALYZED... "+GameMain.clue_manager.getToBeAanalyzedCount(ClueObject.ANALYZE_STATE.CLUE_ANALYZED));
		CustomDebug.Log(count+"  ......Clue Count CLUE_PRINTED... "+GameMain.clue_manager.getToBeAanalyzedCount(ClueObject.ANALYZE_STATE.CLUE_PRINTED));

		// A count of zero or below hides both the sprite and the label.
		if (count > 0) {
			AnalyzerCountSprite.GetComponent<UISprite> ().enabled = true;
			AnalyzerCountSprite.GetComponent<UISprite> ().alpha = 1;

			AnalyzerCount.GetComponent<UILabel> ().alpha = 1;
			AnalyzerCount.GetComponent<UILabel> ().text = "" + count;
		} else {
			AnalyzerCountSprite.GetComponent<UISprite> ().enabled = false;
			AnalyzerCountSprite.GetComponent<UISprite> ().alpha = 0;

			AnalyzerCount.GetComponent<UILabel> ().alpha = 0;
		}
	}
	public void setNoticeBoardButton()
	{
		// Mirror of setAnalyzerButton, except that the analyzer button is deactivated here and the
		// count is not refreshed.
		AnalyzerButton.SetActive(false);
		NoticeBoardButton.SetActive(true);
		Debug.Log ("EnableNoticeBoardButton Disabling AnalyzerButton");
		NoticeBoardButton.GetComponent<UIButton>().enabled = false;
		if(NoticeBoardButton.GetComponent<UIButton>().onClick.Count == 0)
		{
			EventDelegate.Callback SlideDown = CaseFilesGUI.instance._notice_board.GetComponent<NoticeBoard>().NoticeBoardSlideDown;
			NoticeBoardButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(SlideDown));
		}
		Invoke ("EnableNoticeBoardButton", 1f);
	}
	/// <summary>
	/// Target of the delayed Invoke in setAnalyzerButton.
	/// </summary>
	void EnableAnalyserNotificationButton()
	{
		Debug.Log ("EnableAnalyserNotificationButton Enabling AnalyzerButton");
		AnalyzerButton.GetComponent<UIButton>().enabled = true;
	}
	void EnableNoticeBoardButton()
	{
		Debug.Log ("EnableAnalyserNotificationButton Enabling NoticeBoardButton");
		NoticeBoardButton.GetComponent<UIButton>().enabled = true;
	}
}
