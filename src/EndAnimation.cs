/*
 * Runs the end-of-case screen: a fade on this object, a newspaper sprite animation, and then the
 * share, no and solved-text elements. OnEnable hides those elements and the newspaper.
 * NewsPaperAnimation plays the newspaper and reveals the elements once its tween finishes.
 */
using UnityEngine;

public class EndAnimation : MonoBehaviour {

	public GameObject NewspaperAnim;
	TweenAlpha tweenAlpha;
	public GameObject Share;
	public GameObject No_Button;
	public GameObject SolvedText;
	public GameObject Credits;
	float AnimationDuration;

	void Awake()
	{
		tweenAlpha = gameObject.GetComponent<TweenAlpha>();
		AnimationDuration = 3.0f;
	}



	void OnEnable(){
		HideButtons ();
	}

	// Use this for initialization
	void Start () {
	
	}
	public void NewsPaperAnimation()
	{
		NewspaperAnim.SetActive (true);

		NewspaperAnim.GetComponent<UISprite>().spriteName = NewspaperAnim.GetComponent<UISpriteAnimation>().namePrefix + "_0001";
        NewspaperAnim.GetComponent<UISpriteAnimation>().enabled = true;
        NewspaperAnim.GetComponent<UISpriteAnimation>().Play();

		// A new TweenAlpha is added on each call; its two-second fade from 0.9 to 1 sets when
		// ShowSocialButtons is called.
		TweenAlpha animTween = NewspaperAnim.AddComponent<TweenAlpha>();
		animTween.from = 0.9f;
		animTween.to = 1.0f;
		animTween.duration = 2.0f;
		animTween.AddOnFinished (new EventDelegate (this, "ShowSocialButtons"));
		animTween.enabled = true;
		animTween.PlayForward ();
	}
	public void SlideBoard()
	{
		// Reuses the TweenAlpha cached in Awake, with the three-second duration.
		tweenAlpha.duration = AnimationDuration;
		tweenAlpha.enabled = true;
		tweenAlpha.PlayForward();
	}

	public void ShowSocialButtons()
	{
		Share.SetActive(true);
		No_Button.SetActive(true);
		SolvedText.SetActive(true);
	}

	public void HideButtons()
	{
		Share.SetActive (false);
		No_Button.SetActive (false);
		SolvedText.SetActive (false);
		NewspaperAnim.SetActive (false);
	}

	public void CloseCredits()
	{
		// Switches to the main menu only while this screen is active.
		if (gameObject.activeSelf) {
			CaseFilesGUI.instance.ChangeScreen(Screens.EndAnimation,Screens.MainMenu);
		}
	}
	
	public void ShowCredits()
	{

	}

	public void ShareButtonPressed(){
		CaseFilesGUI.instance.ShareButtonPressed (true);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
