/*
 * Plays intro cut scenes read from the Resources text asset "CutScene". Each scene element's id is
 * a sprite name and its text is the dialogue. OnEnable loads the scenes and fades in the first
 * one. fadeOut advances the counter, clears the dialogue and reverses the alpha tween; when that
 * finishes, fadeIn shows the next scene or, after the last, reports Finished and deactivates. The
 * Next button is disabled while fading out and re-enabled when a fade-in completes.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class IntroScript : MonoBehaviour
{
	private TweenAlpha tweenAlpha;

	public GameObject Image;

	public GameObject Dialogue;

	public GameObject NextButton;

	public Dictionary<string, string> cutSceneList;

	public List<string> imageList;

	private int sceneCount;

	public float durationOfFade = 3f;

	private void OnEnable()
	{
		cutSceneList = new Dictionary<string, string>();
		XmlDocument xmlDocument = new XmlDocument();
		// A null resolver stops the XML load from fetching any external resources.
		xmlDocument.XmlResolver = null;
		TextAsset textAsset = (TextAsset)Resources.Load("CutScene", typeof(TextAsset));
		xmlDocument.LoadXml(textAsset.text);
		XmlNodeList xmlNodeList = xmlDocument.SelectNodes("CutScene/scene");
		foreach (XmlElement item in xmlNodeList)
		{
			// Dictionary.Add throws if two scenes share an id.
			cutSceneList.Add(item.GetAttribute("id"), item.GetAttribute("text"));
		}
		// imageList holds the ids in a list so sceneCount can index them.
		imageList = new List<string>(cutSceneList.Keys);
		tweenAlpha = Image.GetComponent<TweenAlpha>();
		tweenAlpha.duration = durationOfFade;
		sceneCount = 0;
		fadeIn();
	}

	public void fadeIn()
	{
		Debug.Log("fadeIn");
		if (sceneCount < cutSceneList.Count)
		{
			ShowCutScene(imageList[sceneCount], cutSceneList[imageList[sceneCount]]);
		}
		else
		{
			CaseFilesGUI.instance.IntroSceneState(IntroSceneState.Finished);
			base.gameObject.SetActive(false);
		}
		tweenAlpha.from = 0f;
		tweenAlpha.to = 1f;
		// Swaps the finish callbacks so the end of a fade-in enables the button instead of
		// starting another fade; a new EventDelegate with the same target and method is used to
		// remove the earlier one.
		tweenAlpha.RemoveOnFinished(new EventDelegate(this, "fadeOutCompletes"));
		tweenAlpha.AddOnFinished(new EventDelegate(this, "fadeInCompletes"));
		tweenAlpha.duration = durationOfFade;
		tweenAlpha.enabled = true;
		tweenAlpha.PlayForward();
	}

	public void fadeOut()
	{
		Debug.Log("fadeOut");
		// The counter advances before the fade, so the fadeIn that runs when the fade-out finishes
		// shows the next scene.
		sceneCount++;
		Dialogue.GetComponent<UILabel>().text = string.Empty;
		tweenAlpha.duration = durationOfFade;
		// This is the reverse of the swap in fadeIn, so the end of the fade-out chains into
		// fadeIn.
		tweenAlpha.AddOnFinished(new EventDelegate(this, "fadeOutCompletes"));
		tweenAlpha.RemoveOnFinished(new EventDelegate(this, "fadeInCompletes"));
		tweenAlpha.enabled = true;
		tweenAlpha.PlayReverse();
		NextButton.GetComponent<UIButton>().enabled = false;
	}

	public void fadeOutCompletes()
	{
		fadeIn();
	}

	public void fadeInCompletes()
	{
		NextButton.GetComponent<UIButton>().enabled = true;
	}

	public void fadeCompletes()
	{
		if (tweenAlpha.from == 0f)
		{
			Debug.Log(Image.GetComponent<UISprite>().alpha);
		}
		tweenAlpha.enabled = false;
	}

	public void ShowCutScene(string imageName, string dialogueText)
	{
		Image.GetComponent<UISprite>().spriteName = imageName;
		Dialogue.GetComponent<UILabel>().text = dialogueText;
	}
}
