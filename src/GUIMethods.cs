/*
 * Button and input handlers for the menus, most of which forward to CaseFilesGUI.instance or
 * Main.gui_manager. Login checks the name field and shows the warning when it is empty or still
 * reads "Enter your Name". Otherwise it fades to the Profile screen and passes the name
 * "LoginComplete", whose method sends the entered name on. watchAds closes the ads screen and
 * shows a rewarded video for players who have not purchased.
 */
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Supersonic;
using UnityEngine;

public class GUIMethods : MonoBehaviour
{
	public UILabel LoginName;

	public UILabel warningText;

	private string user_name;

	private void OnEnable()
	{
		warningText.gameObject.SetActive(false);
	}

	public void UserNameInput_OnChange()
	{
		if (LoginName.text == string.Empty || LoginName.text.Length <= 0)
		{
			warningText.gameObject.SetActive(true);
		}
		else
		{
			warningText.gameObject.SetActive(false);
		}
	}

	public void Login()
	{
		Main.gui_manager.playSFX("SOUND_GAME_START", false);
		// The warning covers the empty and placeholder cases; the fade below runs only when the
		// name is neither of them.
		if (LoginName.text == string.Empty || LoginName.text.Length <= 0 || LoginName.text == "Enter your Name")
		{
			warningText.gameObject.SetActive(true);
		}
		else
		{
			warningText.gameObject.SetActive(false);
		}
		if (LoginName.text != string.Empty && LoginName.text != "Enter your Name")
		{
			// The callback is passed as the string "LoginComplete", so renaming that method is not
			// checked by the compiler.
			CaseFilesGUI.instance.fadeoutScreen(Screens.Profile, GetComponent<GUIMethods>(), "LoginComplete", null);
		}
	}

	public void fadeoutclues()
	{
		CaseFilesGUI.instance.FadeOutClues();
	}

	public void LoginComplete()
	{
		CaseFilesGUI.instance.LoginComplete(LoginName.text);
	}

	public void CloseScreens()
	{
		CaseFilesGUI.instance.closeScreens();
	}

	public void openPurchaseScreen()
	{
		closeScreen(Screens.AdsBuyScreen);
		Main.gui_manager.showUIScreen(Screens.PurchaseScreen, true, true);
	}

	public void watchAds()
	{
		// In scenes with config id 2 or 3, player control is restored and the cut-scene flag is
		// cleared before the ad screen closes.
		if (Main.scene_manager.current_scene != null && (Main.scene_manager.current_scene.scene_config.id == 2 || Main.scene_manager.current_scene.scene_config.id == 3))
		{
			Main.main_canvas.enablePlayerController(true, true, true, true);
			Main.game_data.is_cut_scene_on = false;
		}
		closeScreen(Screens.AdsBuyScreen);
		// A video is shown only when player data isPurchased is not "1", PlayerPrefs "PURCHASED"
		// is 0, and a rewarded video is available.
		if (GameMain.player_data.isPurchased != "1" && PlayerPrefs.GetInt("PURCHASED") == 0)
		{
			Debug.Log("SUPERSONIC ADS CALLED BEFORE");
			if (Agent.isRewardedVideoAvailable())
			{
				Agent.showRewardedVideo();
			}
			Debug.Log("SUPERSONIC ADS CALLED AFTER ");
		}
	}

	public void CloseCredits()
	{
		Main.gui_manager.playSFX("SOUND_CLOSE_BUTTON", false);
		CaseFilesGUI.instance.retractScreen();
	}

	public void OpenCredits()
	{
		Main.gui_manager.playSFX("SOUND_CREDITS", false);
		CaseFilesGUI.instance.openPopup(Popup.Credits);
	}

	public void CloseSettings()
	{
		CaseFilesGUI.instance.retractScreen();
	}

	public void OpenSettings()
	{
		Main.gui_manager.playSFX("SOUND_SETTINGS", false);
		CaseFilesGUI.instance.openPopup(Popup.Settings);
	}

	public void PlayLoadingAnimation()
	{
	}

	public void nextDoilogue()
	{
		CaseFilesGUI.instance.nextDoilogue();
	}

	public void nextDialogueForTutorial()
	{
		CaseFilesGUI.instance.nextDialogueForTutorial();
	}

	public void closeLever()
	{
		Debug.Log("Closed Lever");
		CaseFilesGUI.instance.closeScreen(Screens.Lever);
	}

	public void closeAnalyzer()
	{
		CaseFilesGUI.instance.closeScreen(Screens.Analyzer);
	}

	public void closeScreen(Screens screen)
	{
		CaseFilesGUI.instance.closeScreen(screen);
	}

	public void HO()
	{
		CaseFilesGUI.instance.HOtoClue();
	}

	public void SnapShot()
	{
		// Always sends the fixed clue id "DT_chewing_gum".
		CaseFilesGUI.instance.PhotoClick("DT_chewing_gum");
	}
}
