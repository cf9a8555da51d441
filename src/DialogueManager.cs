using UnityEngine;

// On "Doilogue Screen": the cinematic dialogue box. CaseFilesGUI hands it each line (speaker, text, portrait);
// start shows the box and strips with the first line and fades the screen in, after which the Next button
// works; end hides them, fades the screen out and then reports CaseFilesGUI.DialogCompleted. Like
// GuiManager.showUIScreen(Screens.Dialogue), it holds the cut-scene flag while the lines show, so room taps wait.
public class DialogueManager : MonoBehaviour
{
	public static DialogueManager instance;

	public int dialogCount;

	GameObject _dialogue_box;
	GameObject _portrait;
	GameObject _black_strip_top;
	GameObject _black_strip_bottom;
	GameObject _next_button;

	void Awake()
	{
		instance = this;
		Transitions transitions = GameObject.Find("GUI Root").GetComponent<Transitions>();
		_dialogue_box = transitions.getDoilogue("Character Doilogue");
		_portrait = transitions.getDoilogue("Character");
		_black_strip_top = transitions.getDoilogue("Black Strip Top");
		_black_strip_bottom = transitions.getDoilogue("Black Strip Bottom");
		_next_button = transitions.getButton(gameObject, "Next Button");
	}

	// A phone caller (showPortrait false) is heard without a portrait.
	public void SetDialogue(string characterName, string text, bool showPortrait)
	{
		_dialogue_box.transform.Find("Name").GetComponent<UILabel>().text = characterName;
		_dialogue_box.transform.Find("Text").GetComponent<UILabel>().text = text;
		_portrait.SetActive(showPortrait);
	}

	public void ShowImage(string characterInstanceName)
	{
		_portrait.GetComponent<UISprite>().spriteName = characterInstanceName;
	}

	public void EnableNextButton(bool enable)
	{
		_next_button.GetComponent<UIButton>().isEnabled = enable;
	}

	public void OnDialogueStart()
	{
		Main.game_data.is_cut_scene_on = true;
		showParts(true);
		// displayDoilogue is CaseFilesGUI's own (private) way to show the line at its count, here line 0.
		CaseFilesGUI.instance.SendMessage("displayDoilogue");
		CaseFilesGUI.instance.fadeinScreen(Screens.Dialogue, this, "onDialogueShown", null);
	}

	public void onDialogueShown()
	{
		EnableNextButton(true);
	}

	public void OnDialogueEnd(string dialogueId)
	{
		EnableNextButton(false);
		showParts(false);
		CaseFilesGUI.instance.fadeoutScreen(Screens.Dialogue, this, "onDialogueHidden", null);
	}

	public void onDialogueHidden()
	{
		Main.game_data.is_cut_scene_on = false;
		CaseFilesGUI.instance.DialogCompleted();
	}

	void showParts(bool show)
	{
		_dialogue_box.SetActive(show);
		_black_strip_top.SetActive(show);
		_black_strip_bottom.SetActive(show);
		_next_button.SetActive(show);
		if (!show)
			_portrait.SetActive(false);
	}
}
