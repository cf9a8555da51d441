/*
 * Slides two social buttons out from this button and back using their TweenPosition components,
 * and switches this button's click handler between showing and hiding them. ShowSocialButtons and
 * SocialButtonsHide start the tweens and lock all three buttons. After the tween duration,
 * SocialButtonsShown or SocialButtonsHidden unlocks them and registers the opposite handler.
 * OnEnable must cache the tweens before any show or hide call.
 */
using System.Collections.Generic;
using UnityEngine;

public class ConnectButtonScript : MonoBehaviour
{
	public GameObject Facebook_Btn;
	public GameObject Twitter_Btn;
	public GameObject Start_Btn;

	TweenPosition tween_pos_fb;
	TweenPosition tween_pos_tw;

	TweenAlpha tween_alpha_fb;
	TweenAlpha tween_alpha_tw;

	void OnEnable()
	{
		tween_pos_fb = Facebook_Btn.GetComponent<TweenPosition>();
		tween_pos_tw = Twitter_Btn.GetComponent<TweenPosition>();


		tween_alpha_fb = Facebook_Btn.GetComponent<TweenAlpha>();
		tween_alpha_tw = Twitter_Btn.GetComponent<TweenAlpha>();


	}

	void Awake()
	{
		
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void EnableStartBtn (bool enable)
	{
		Start_Btn.GetComponent<UIButton>().enabled = enable;
	}

	void OnDisable()
	{
	}

	void enableButtons(GameObject obj, bool enable)
	{
		obj.GetComponent<UIButton>().enabled = enable;
	}

	public void ShowSocialButtons()
	{
		Main.gui_manager.playSFX ("SOUND_SHARE");

		// The finish callback waits only for the second button's tween duration, so both tweens
		// are expected to run equally long.
		Invoke ("SocialButtonsShown", tween_pos_tw.duration);
		Facebook_Btn.SetActive(true);
		Twitter_Btn.SetActive(true);

		// Clicks stay off on all three buttons until the callback runs, so nothing can be pressed
		// mid-slide.
		enableButtons(Facebook_Btn, false);
		enableButtons(Twitter_Btn, false);

		tween_pos_fb.enabled = true;
		tween_pos_tw.enabled = true;

		tween_pos_fb.PlayForward();
		tween_pos_tw.PlayForward();

		enableButtons(gameObject, false);
		GetComponent<UIButton>().onClick.Remove (new EventDelegate (this, "ShowSocialButtons"));
		UnityEngine.Debug.Log("Show");
	}
	public void SocialButtonsShown()
	{
		
		GetComponent<UIButton>().onClick.Add (new EventDelegate (this, "SocialButtonsHide"));

		enableButtons(gameObject, true);
		enableButtons(Facebook_Btn, true);
		enableButtons(Twitter_Btn, true);

		UnityEngine.Debug.Log("Shown");
	}

	public void SocialButtonsHide()
	{
		GetComponent<UIButton>().onClick.Remove (new EventDelegate (this, "SocialButtonsHide"));


		enableButtons(gameObject, false);
		enableButtons(Facebook_Btn, false);
		enableButtons(Twitter_Btn, false);

		Invoke ("SocialButtonsHidden", tween_pos_tw.duration);
		tween_pos_fb.PlayReverse();
		tween_pos_tw.PlayReverse();

		UnityEngine.Debug.Log("Hide");
	}

	public void SocialButtonsHidden()
	{
		GetComponent<UIButton>().onClick.Add (new EventDelegate (this, "ShowSocialButtons"));
		Facebook_Btn.SetActive(false);
		Twitter_Btn.SetActive(false);

		enableButtons(gameObject, true);

		// Tweens are switched off only after the reverse play has finished; ShowSocialButtons
		// re-enables them before playing forward.
		tween_pos_fb.enabled = false;
		tween_pos_tw.enabled = false;
		UnityEngine.Debug.Log("Hidden");
	}
}
