/*
 * Connects the CaseFilesGUI component, which owns the actual screens, to the rest of the game.
 * Awake adds CaseFilesGUI to the same GameObject and subscribes to its GUI events. Most handlers
 * update persisted player or clue data and then re-dispatch a game-level event through this
 * component's own EventDispatcher. Start, which Unity runs after Awake, attaches two
 * SoundManagers, wires HUD and tablet buttons, and starts the in-app store. Screen changes go
 * through showUIScreen and hideUIScreen, which hand CaseFilesGUI this component and the name of a
 * follow-up method; chains such as menu, login, back story, loading animation, scene render and
 * map are built that way.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Soomla.Store;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.Core;
using Assets.Scripts.Com.Cyvalio.Game.QuestCore;
using Assets.Scripts.Cyvalio.Engine.Core.System.Command;
using ClueObject = Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject;
using InventoryObject = Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject;

namespace Assets.Scripts.Com.Cyvalio.Engine.Gui
{
    /// <summary>
    /// Implements IEventDisptacher by forwarding each member to _event_dispatcher. Other systems
    /// can therefore listen on this component, while its own listeners are registered on the
    /// separate CaseFilesGUI dispatcher.
    /// </summary>
    public class GuiManager : MonoBehaviour,IEventDisptacher
    {
        /// <summary>
        /// Added in Awake and null before it. Every fade, popup, button-delegate and list call in
        /// this class goes through this one instance.
        /// </summary>
        private CaseFilesGUI _case_files_gui = null;
        /// <summary>
        /// Owns the outgoing events. It is constructed with this component as its owner, and each
        /// handler's re-dispatch goes through it, either directly or through dispatchEvent.
        /// </summary>
        private EventDispatcher _event_dispatcher = null;
        /// <summary>
        /// Holds the last state passed to onAnimStateChanged. It stays NONE until the first
        /// transition is dispatched.
        /// </summary>
        private ANALYZER_ANIM_STATE _saved_anim_state =  ANALYZER_ANIM_STATE.NONE;
        /// <summary>
        /// Clue ids queued for printing. addToCluesToPrint fills it without duplicates; the
        /// property returns this same list object, so callers see later additions and can change
        /// it.
        /// </summary>
        private List<string> _clues_to_print_list = null;
        public bool is_dialogue_playing = false;

        /// <summary>
        /// Both are created in Start, one on the camera object for effects and one on the player
        /// object for background audio. The play and stop wrappers below must not run before Start.
        /// </summary>
        SoundManager snd_mgr;
        SoundManager snd_mgr_bg;
        public string clue_id_in_printed_state;

        //In-App Variables
       public string discounted_item_price;

        /// <summary>
        /// Set to true by onInvokeRenderPoliceScene when it starts leaving the current scene.
        /// </summary>
        private bool _is_back_on_map;

        public List<string> clues_to_print_list
        {
            get { return _clues_to_print_list; }
        }

        /// <summary>
        /// Registration order matters only in that CaseFilesGUI and the dispatcher must exist
        /// before listeners are added or handlers can re-dispatch. Each event is keyed by the enum
        /// member's name string, so the sender must use the same ToString() key.
        /// </summary>
        void Awake ()
        {
            _case_files_gui = gameObject.AddComponent<CaseFilesGUI> ();

            _clues_to_print_list = new List<string> ();

            // Created before any listener is registered, because several handlers dispatch on it
            // as soon as they run.
            _event_dispatcher = new EventDispatcher(this);

            // Clue analysis and printing progress arrive here with the clue id, the requirement
            // id, an ANALYZE_STATE and an optional warrant state.
            _case_files_gui.addEventListener(GUI_EVENT.CHANGE_CLUE_STATE.ToString(), onInvokeChangeClueState);

            _case_files_gui.addEventListener(GUI_EVENT.DIALOGUE_COMPLETE.ToString(), onInvokeDialogueComplete);

            _case_files_gui.addEventListener(GUI_EVENT.HOTOCLUE_COMPLETE.ToString(), onInvokeHoToClueCOmplete);

            // The photo-click completion is handled as the clue-found step, which ends the
            // cut-scene and reports a CLUE_FOUND transition.
            _case_files_gui.addEventListener(GUI_EVENT.PHOTOCLICK_COMPLETE.ToString(), onInvokeClueFoundCOmplete);

            // Completes the first-run chain of login, back story and loading animation by fading
            // into the player's saved location.
            _case_files_gui.addEventListener(GUI_EVENT.LOADING_ANIMATION_COMPLETE.ToString(), onInvokeLoadingAnimComplete);

			_case_files_gui.addEventListener(GUI_EVENT.LOGIN_COMPLETE.ToString(), onInvokeLoginComplete);

			// INTRO_SCENE_STATE is treated as the end of the back story cut-scene.
			_case_files_gui.addEventListener(GUI_EVENT.INTRO_SCENE_STATE.ToString(), onInvokeBackStoryComplete);

            _case_files_gui.addEventListener(GUI_EVENT.INVESTIGATE_COMPLETE.ToString(), onInvokeInvestigateComplete);

            _case_files_gui.addEventListener(GUI_EVENT.CHANGE_CLUE_ANIM_STATE.ToString(), onInvokeClueAnimStateComplete);

            _case_files_gui.addEventListener(GUI_EVENT.LOCK_ANIMATION_COMPLETE.ToString(), onInvokeLockAnimStateComplete);

            _case_files_gui.addEventListener(GUI_EVENT.NOTICE_BOARD_CLUE_STATE.ToString(), onInvokeNoticeBoardClueStateComplete);

            _case_files_gui.addEventListener(GUI_EVENT.NOTICE_BOARD_STATE.ToString(), onInvokeNoticeBoardStateComplete);

            _case_files_gui.addEventListener(GUI_EVENT.NOTICE_BOARD_TO_ANALYZER.ToString(), onInvokegoToAnalyzerComplete);

            _case_files_gui.addEventListener(GUI_EVENT.FORENSIC_FOUND_ANIMATION_COMPLETE.ToString(), onInvokeForensicAnimComplete);

            _case_files_gui.addEventListener(GUI_EVENT.QUIT_GAME_STATUS.ToString(), onInvokeQuitGameStatusComplete);

            // The volume change is re-sent under the same event name, but on this component's
            // dispatcher rather than CaseFilesGUI's, so it does not loop back into this handler.
            _case_files_gui.addEventListener(GUI_EVENT.VOLUME_CHANGE.ToString(), onInvokeVolumeChangeComplete);

            _case_files_gui.addEventListener(GUI_EVENT.SWITCH_SCREENS.ToString(), onInvokeGotoMainMEnuScreen);

            // The Facebook button event goes to the same handler as switching screens; it carries
            // no "from", so the handler leaves the screen as it is.
            _case_files_gui.addEventListener(GUI_EVENT.FACEBOOK_BUTTON.ToString(), onInvokeGotoMainMEnuScreen);

            // Clue matching reports Started, Zoomed and Finished through this one event. The
            // handler saves the match state and forwards it as CLUES_MATCH_ZOOM.
            _case_files_gui.addEventListener(GUI_EVENT.CLUE_MATCHED_STATE.ToString(),onInvokeGotoClueMatchComplete);
        }



		/// <summary>
		/// The flag is saved as the string "1" before the loading animation is shown.
		/// onInvokeCloseMenu checks back_story_played against "0", and once saved, it skips this
		/// cut-scene on the next start.
		/// </summary>
		private void onInvokeBackStoryComplete(BaseEvent evt,Hashtable values)
		{
			GameMain.player_data.saveBackStoryComplete ("1");
			showUIScreen(Screens.LoadingAnimation,true,false);
		}


        /// <summary>
        /// Every key is read by cast. If "state" is missing, unboxing null into ClueMatchedStates
        /// throws, and if a clue id is not known to clue_manager, the later field access fails.
        /// </summary>
        private void onInvokeGotoClueMatchComplete(BaseEvent evt,Hashtable values)
        {
            string clue_instance_1 = (string)evt.arguments["clueID_1"];
            string clue_instance_2 = (string)evt.arguments["clueID_2"];
            string clue_name_1 = (string)evt.arguments["clue1"];
            string clue_name_2 = (string)evt.arguments["clue2"];
            ClueMatchedStates current_state = (ClueMatchedStates)evt.arguments["state"];

            // On Finished the lever buttons come back. Both clues are marked COMPLETE and their
            // match_id is reset to "0", and each clue is saved separately.
            if(current_state == ClueMatchedStates.Finished)
            {
                Debug.Log ("EnableFix  ENABLING BUTTONS");
                CaseFilesGUI.instance._leverPanel.EnableButtons();

                ClueObject.Clue clue_obj1 = GameMain.clue_manager.getClue (clue_instance_1);
                clue_obj1.config.match_state = ClueObject.MATCH_STATE.COMPLETE;
                clue_obj1.config.match_id = "0";
                clue_obj1.saveUserData ();

                ClueObject.Clue clue_obj2 = GameMain.clue_manager.getClue (clue_instance_2);
                clue_obj2.config.match_state = ClueObject.MATCH_STATE.COMPLETE;
                clue_obj2.config.match_id = "0";
                clue_obj2.saveUserData ();
            }

            else if(current_state == ClueMatchedStates.Zoomed)
            {
                Debug.Log ("DISABLING BUTTONS");
                onInvokeDisableLeverButtons ();
            }

            else if(current_state == ClueMatchedStates.Started)
            {
                Debug.Log ("DISABLING BUTTONS");
                onInvokeDisableLeverButtons ();

                ClueObject.Clue clue_obj1 = GameMain.clue_manager.getClue (clue_instance_1);
                clue_obj1.config.match_state = ClueObject.MATCH_STATE.MATCHING_IN_PROCESS;
                clue_obj1.config.match_id = clue_name_1;
                clue_obj1.saveUserData ();

                ClueObject.Clue clue_obj2 = GameMain.clue_manager.getClue (clue_instance_2);
                clue_obj2.config.match_state = ClueObject.MATCH_STATE.MATCHING_IN_PROCESS;
                clue_obj2.config.match_id = clue_name_2;
                clue_obj2.saveUserData ();
            }

            // The same five values are forwarded for every state, including states with no branch
            // above, so listeners can follow the whole match sequence.
            Hashtable eventInfo = new Hashtable ();
            eventInfo ["clueID_1"] = clue_instance_1;
            eventInfo ["clueID_2"] = clue_instance_2;
            eventInfo ["clue1"] = clue_name_1;
            eventInfo ["clue2"] = clue_name_2;
            eventInfo ["state"] = current_state;
            BaseEvent e = new BaseEvent (GUI_EVENT.CLUES_MATCH_ZOOM.ToString (), eventInfo);
            dispatchEvent (e);
        }

        /// <summary>
        /// Shared by SWITCH_SCREENS and FACEBOOK_BUTTON. It acts only when the event came from the
        /// end animation; in that case it fades that screen out and deletes the scene at the
        /// player's current location.
        /// </summary>
        private void onInvokeGotoMainMEnuScreen(BaseEvent evt,Hashtable values)
        {
            Screens? from_screen = evt.arguments ["from"] as Screens?;

            if (from_screen == Screens.EndAnimation) 
            {
                hideUIScreen (Screens.EndAnimation);
                Main.game_data.DeleteCurrentScene (GameMain.player_data.at_location);
            }
        }

        /// <summary>
        /// Unboxes the value as float, so the sender must box a float. A double or an int under
        /// "volume" throws InvalidCastException.
        /// </summary>
        private void onInvokeVolumeChangeComplete(BaseEvent evt,Hashtable values)
        {
            float val = (float)evt.arguments["volume"];

            Hashtable eventInfo = new Hashtable();
            eventInfo["volume"] = val;
            BaseEvent e = new BaseEvent(GUI_EVENT.VOLUME_CHANGE.ToString(), eventInfo);
            dispatchEvent(e);
        }
        /// <summary>
        /// Sends APP_FOREGROUND with the elapsed time exactly as given; this method does no unit
        /// conversion or checking.
        /// </summary>
        public void onInvokeGamePause(int time_elpased)
        {
            Hashtable eventInfo = new Hashtable();
            eventInfo["app_time_elapsed"] = time_elpased;
            BaseEvent e = new BaseEvent(GUI_EVENT.APP_FOREGROUND.ToString(), eventInfo);
            dispatchEvent(e);
        }

        /// <summary>
        /// The button sound plays first for any answer. "yes" quits the application. "no" unpauses,
        /// clears the cut-scene lock, closes the exit popup and sets Time.timeScale back to 1. Any
        /// other string only plays the sound.
        /// </summary>
        private void onInvokeQuitGameStatusComplete(BaseEvent evt,Hashtable values)
        {
            string val = (string)evt.arguments["quit_game_status"];
            Main.gui_manager.playSFX ("SOUND_YES_NO_BUTTON",false);

            switch(val)
            {
            case "yes":
                Application.Quit ();
                break;

            case "no":
                GameMain.pauseGame (false);

                Main.game_data.is_cut_scene_on = false;
                _case_files_gui.ExitScreen (false);
                Time.timeScale = 1;

                break;
            }
        }

        /// <summary>
        /// Gives back all four controller switches and clears the cut-scene lock before reporting
        /// FORENSIC_COLLECTED. Listeners reacting to that event therefore see the player already
        /// free to move.
        /// </summary>
        private void onInvokeForensicAnimComplete(BaseEvent evt,Hashtable values)
        {
            Main.main_canvas.enablePlayerController (true,true,true,true);
            Main.game_data.is_cut_scene_on = false;

            onLoadGuiInstance ("FORENSIC_COLLECTED", string.Empty);
        }

        /// <summary>
        /// Resets the notice board button and removes the arrow and spotlight markers. It then
        /// dispatches NOTICE_BOARD_TO_ANALYZER as the new animation state.
        /// </summary>
        private void onInvokegoToAnalyzerComplete(BaseEvent evt,Hashtable values)
        {
            _case_files_gui.setNoticeBoardButton();
			Main.instance.createSprite.RemoveArrow ();
			Main.instance.createSprite.RemoveSpotLight ();
			onFinishGotoAnalyzer (null);
        }

        /// <summary>
        /// Fades out both the notice board and the lever panel, then dispatches
        /// NOTICE_BOARD_TO_ZOOM_OUT through onFinishUITo3D.
        /// </summary>
        private void onInvokeNoticeBoardStateComplete(BaseEvent evt,Hashtable values)
        {
            NoticeBoardState state = (NoticeBoardState)evt.arguments["UI_to_3D"];

            hideUIScreen(Screens.NoticeBoard);
            hideUIScreen (Screens.Lever);

            onFinishUITo3D (null);
        }

        /// <summary>
        /// A Closed board also clears the guide markers. Every state is then reported as
        /// EVENT_COMPLETE under its enum name, for example "Closed".
        /// </summary>
        private void onInvokeNoticeBoardClueStateComplete(BaseEvent evt,Hashtable values)
        {
            NoticeBoardClueState state = (NoticeBoardClueState)evt.arguments["notice_board_clue_state"];

			if(state == NoticeBoardClueState.Closed){
				Main.instance.createSprite.RemoveArrow ();
				Main.instance.createSprite.RemoveSpotLight ();
			}

            onLoadGuiInstance (state.ToString());
        }

        /// <summary>
        /// Re-dispatches the unlock with the case name as "instance" and logs an analytics event
        /// named after the location button. For one specific button, once its state is Unlocked,
        /// the store balances decide the purchase flag.
        /// </summary>
        private void onInvokeLockAnimStateComplete(BaseEvent evt,Hashtable values)
        {
            LockAnimation state = (LockAnimation)evt.arguments["lock_anim_state"];
            string location_name = (string)evt.arguments["location_name"];
            CaseName case_name = (CaseName)evt.arguments["case_name"];

            Hashtable eventInfo = new Hashtable();
            eventInfo["instance"] = case_name.ToString();
            BaseEvent e = new BaseEvent(GUI_EVENT.LOCK_ANIMATION_COMPLETE.ToString(), eventInfo);
            _event_dispatcher.dispatchEvent(e);

            // The analytics event name is the raw location button name, so each location is
            // tracked separately.
            AppsFlyer.trackEvent (location_name,"Location Unlocked");

            if (location_name == "Maria's House Button" && state == LockAnimation.Unlocked) 
            {
                Debug.Log ("maria's unlocked ----- >");
            }

            if (location_name == "Elise's House Button" && state == LockAnimation.Unlocked)
            {
                // Either owned item with a balance above zero counts as the full game. With both
                // at zero the flag is saved as "0", an upsell event is tracked and the purchase
                // screen opens.
                if (StoreInventory.GetItemBalance ("coupongame") > 0 || StoreInventory.GetItemBalance ("fullgame") > 0)
                {
                    Debug.Log ("Game Already Purchased ");
                    GameMain.player_data.isPurchased = "1";
                }
                else
                {
                    Debug.Log ("Demo Game Only Sorry ----> ");
                    GameMain.player_data.isPurchased = "0";
                    AppsFlyer.trackEvent ("Upscale Initiated","yes");
                    showUIScreen (Screens.PurchaseScreen, true, false);
                }
            }


        }

        /// <summary>
        /// Forwards the clue animation state unchanged under the same event name on this
        /// component's dispatcher.
        /// </summary>
        private void onInvokeClueAnimStateComplete(BaseEvent evt,Hashtable values)
        {
            CLUE_ANIM_STATE state = (CLUE_ANIM_STATE)evt.arguments["clue_anim_state"];

            Hashtable eventInfo = new Hashtable();
            eventInfo["clue_anim_state"] = state;
            BaseEvent e = new BaseEvent(GUI_EVENT.CHANGE_CLUE_ANIM_STATE.ToString(), eventInfo);
            _event_dispatcher.dispatchEvent(e);
        }
        /// <summary>
        /// Needs Main.main_canvas with its camera and player already set up, because the two
        /// SoundManagers are added to those objects. The button delegates are wired here, and no
        /// sound can play before this method runs.
        /// </summary>
        private void Start ()
        {
            snd_mgr = Main.main_canvas.camera.gameObject.AddComponent<SoundManager> ();
            snd_mgr_bg = Main.main_canvas.player.gameObject.AddComponent<SoundManager> ();
            setUiButtonDelegate (Buttons.Level_3DCube);
            setUiButtonDelegate (Buttons.Lever_Analyzer);
            setUiButtonDelegate (Buttons.Lever_NoticeBoard);
            setUiButtonDelegate (Buttons.Hud_Tablet);
            setUiButtonDelegate (Buttons.Map_Tablet);
            setUiButtonDelegate (Buttons.Tablet_close);
            setUiButtonDelegate (Buttons.Hud_Settings);
            setUiButtonDelegate (Buttons.Hud_Settings_close);

             // Store setup runs last, after sounds and buttons are ready, so store callbacks that
             // touch the UI find it initialized.
             getSKUDetails ();
        }

        /// <summary>
        /// Handlers are attached before SoomlaStore.Initialize so that refresh and restore events
        /// raised once the store starts reach them. The billing service is then started in the
        /// background.
        /// </summary>
        private void getSKUDetails()
        {
            StoreEvents.OnMarketItemsRefreshFinished += OnMarketItemsRefreshFinished;
            StoreEvents.OnMarketItemsRefreshStarted += OnMarketItemsRefreshStarted;
            StoreEvents.OnMarketItemsRefreshFailed += OnMarketItemsRefreshFailed;
            StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
            StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
             
            SoomlaStore.Initialize (new CasefilesStore ());

            SoomlaStore.StartIabServiceInBg ();
        }
            

        public void onRestoreTransactionsStarted ()
        {
            Debug.Log ("onRestoreTransactionsStarted...");
        }

        /// <summary>
        /// There are three outcomes. A failed restore and a successful restore with no owned item
        /// both save "0". A successful restore with a "fullgame" or "coupongame" balance above zero
        /// saves "1".
        /// </summary>
        public void onRestoreTransactionsFinished (bool success)
        {
            Debug.Log ("onRestoreTransactionsFinished ---- > ");

            if (!success) 
            {
                GameMain.player_data.isPurchased = "0";
                Debug.Log ("Restoring Failed ---- GameMain.player_data.isPurchased = > " +  GameMain.player_data.isPurchased);
            }
            else if (StoreInventory.GetItemBalance ("fullgame") > 0 || StoreInventory.GetItemBalance ("coupongame") > 0) 
            {
                GameMain.player_data.isPurchased = "1";
                Debug.Log ("Restoring Successful ---- GameMain.player_data.isPurchased = > " +  GameMain.player_data.isPurchased);
            }
            else
            {
                GameMain.player_data.isPurchased = "0";
                Debug.Log ("Restoring Failed ---- GameMain.player_data.isPurchased = > " +  GameMain.player_data.isPurchased);
            }
        }

        private void OnMarketItemsRefreshFailed (string obj)
        {
            Debug.Log (" OnMarketItemsRefreshFailed...");
        }

        private void OnMarketItemsRefreshStarted () 
        {

            Debug.Log ("OnMarketItemsRefreshStarted...");
        }

        /// <summary>
        /// Only two product ids are recognized, and other market items are ignored. If the same id
        /// appears twice, the later entry's price string replaces the earlier one.
        /// </summary>
        private void OnMarketItemsRefreshFinished (List <MarketItem> obj) 
        {
            for (int i = 0; i < obj.Count; i++) 
            {
                if(obj[i].ProductId == "full_version_product_id")
                {
                    GameMain.player_data.PriceText = obj [i].MarketPriceAndCurrency;
                    Debug.Log ("Market Refresh Full item price: " + GameMain.player_data.PriceText);
                }

                if(obj[i].ProductId == "full_version_50_product_id")
                {
                    discounted_item_price = obj [i].MarketPriceAndCurrency;
                    Debug.Log ("Market Refresh Discounted item price: " + discounted_item_price);
                }
            }
        }

        /// <summary>
        /// The loop flag defaults to true, so one-shot effects such as button clicks must pass
        /// false explicitly.
        /// </summary>
        public void playSFX(string sfx,bool loop = true)
        {
            snd_mgr.playSounds (sfx,loop);
        }

        public void stopSFX(string sfx)
        {
            snd_mgr.stopSounds(sfx);
        }

        /// <summary>
        /// Plays on the player-attached manager, which is used for background music such as
        /// SOUND_MENUBG.
        /// </summary>
        public void playSFXBG(string sfx,bool loop = true)
        {
            snd_mgr_bg.playSounds (sfx,loop);
        }

        public void stopSFXBG(string sfx)
        {
            snd_mgr_bg.stopSounds(sfx);
        }
        /// <summary>
        /// Marks the case paper as investigated, then dispatches ZOOM_IN_TO_NOTICE_BOARD as the
        /// animation state.
        /// </summary>
        private void onInvokeInvestigateComplete(BaseEvent evt,Hashtable values)
        {
            Main.game_data.case_paper_investigated = true;
            onInvokeCasePaperAnimComplete ();
        }

        /// <summary>
        /// The login flag is saved before the name is read, so if "login_name" is missing the flag
        /// is still "1". The back story screen follows.
        /// </summary>
        private void onInvokeLoginComplete(BaseEvent evt,Hashtable values)
        {
			GameMain.player_data.saveloginComplete ("1");

			string login_name = (string)evt.arguments["login_name"];
			GameMain.player_data.saveUserName (login_name);
			showUIScreen(Screens.BackStory_CutScene,true,false);
        }
        /// <summary>
        /// Saves the flag, then goes through onInvokeFadeScreenToBlack and onInvokeFadeInScene.
        /// These hide the loading animation and fade to black with a RENDER_SCENE command for the
        /// saved location.
        /// </summary>
        private void onInvokeLoadingAnimComplete(BaseEvent evt,Hashtable values)
        {
            GameMain.player_data.saveLoadingComplete ("1");
            onInvokeFadeScreenToBlack ();
        }
        /// <summary>
        /// Releases the player and clears the cut-scene lock, then reports a CLUE_FOUND transition
        /// that carries the clue's instance name.
        /// </summary>
        private void onInvokeClueFoundCOmplete(BaseEvent evt,Hashtable values)
        {
            Main.main_canvas.enablePlayerController (true,true,true,true);
            Main.game_data.is_cut_scene_on = false;
            Hashtable eventInfo = new Hashtable();
            eventInfo["type"] = TRANSITION_TYPE.CLUE_FOUND_TRANSITION;
            eventInfo["instance"] = (string)evt.arguments["clue_instance_name"];
            BaseEvent e = new BaseEvent(CUSTOM_EVENT.TRANSITION_COMPLETE.ToString(), eventInfo);
            _event_dispatcher.dispatchEvent(e);
        }

        /// <summary>
        /// Unlike the clue-found transition, this one carries no instance name, only its type.
        /// </summary>
        private void onInvokeHoToClueCOmplete(BaseEvent evt,Hashtable values)
        {
            Hashtable eventInfo = new Hashtable();
            eventInfo["type"] = TRANSITION_TYPE.HO_TO_CLUE_TRANSITION;
            BaseEvent e = new BaseEvent(CUSTOM_EVENT.TRANSITION_COMPLETE.ToString(), eventInfo);
            _event_dispatcher.dispatchEvent(e);
        }

        /// <summary>
        /// Forwards the dialogue as DIALOGUE_COMPLETE and renames the key "dialogue_id" to
        /// "dialog_id" on the way. Only AUTO_HIDE and DIALOG_BOX have side effects; other types are
        /// forwarded unchanged.
        /// </summary>
        private void onInvokeDialogueComplete(BaseEvent evt,Hashtable values)
        {
			DIALOGUE_TYPE dialogue_type = (DIALOGUE_TYPE)evt.arguments ["dialogue_type"];

			string dialog_name = (string)evt.arguments ["dialogue_id"];

            Hashtable eventInfo = new Hashtable();

            if (dialogue_type == DIALOGUE_TYPE.AUTO_HIDE) {
                
                // The cut-scene lock is lifted only while no suspect is marked guilty. Once
                // suspect_guilty_id holds anything other than "NONE", the lock stays on after
                // auto-hide dialogues.
                if (GameMain.player_data.suspect_guilty_id == "NONE")
                {
                    Main.game_data.is_cut_scene_on = false;
                }

                Main.game_data.is_dialogue_playing = false;

            } 
            else if (dialogue_type == DIALOGUE_TYPE.DIALOG_BOX) 
            {
                Main.instance.createSprite.RemoveArrow ();
            }

            eventInfo["dialog_id"] = dialog_name;
			eventInfo["dialogue_type"] = dialogue_type;
            BaseEvent e = new BaseEvent(DIALOGUE_EVENT.DIALOGUE_COMPLETE.ToString(), eventInfo);
            _event_dispatcher.dispatchEvent(e);
        }
        /// <summary>
        /// Uses a linear Contains check, so a clue analyzed twice is queued once. For example,
        /// adding "c1", "c2" and then "c1" leaves ["c1", "c2"].
        /// </summary>
        private void addToCluesToPrint(string clue_id)
        {
            if(!_clues_to_print_list.Contains(clue_id))
            {
                _clues_to_print_list.Add (clue_id);
            }
        }

        /// <summary>
        /// Applies an optional warrant update first, then the analyze-state branch. It ends by
        /// reporting the state name as EVENT_COMPLETE for every state, including NONE.
        /// </summary>
        private void onInvokeChangeClueState(BaseEvent evt,Hashtable values)
        {
            string clue_id = (string)evt.arguments["clue_id"];
            string requirement_id = (string)evt.arguments["requirement_id"];
            ClueObject.ANALYZE_STATE clue_state = (ClueObject.ANALYZE_STATE)evt.arguments["clue_state"];

            // The null check matters because unboxing a missing "warrant_state" into the enum
            // would throw.
            if(evt.arguments["warrant_state"] != null)
            {
                ClueObject.WARRANT_STATE warrant_state = (ClueObject.WARRANT_STATE)evt.arguments["warrant_state"];
                updateWarrantstate(clue_id,warrant_state);
            }

            switch(clue_state)
            {
            case ClueObject.ANALYZE_STATE.WAITING_TO_BE_ANALYZED:
                updateRequiredItemState (clue_id,requirement_id,clue_state);
                break;
            case ClueObject.ANALYZE_STATE.ANALYZING_IN_PROCESS:
                Main.instance.createSprite.RemoveSpotLight ();
                Main.instance.createSprite.RemoveArrow ();
                updateRequiredItemState (clue_id,requirement_id,clue_state);
                break;

            // The requirement is marked CLUE_ANALYZED, but the clue's own state is reset to NONE.
            // The clue is also queued for printing, and the completion sound plays once.
            case ClueObject.ANALYZE_STATE.CLUE_ANALYZED:
                Main.gui_manager.playSFX ("SOUND_ANALYZE_COMPLETE",false);
                addToCluesToPrint (clue_id);
                updateRequiredItemState (clue_id,requirement_id,clue_state);
                updateClueItemState(clue_id,requirement_id,ClueObject.ANALYZE_STATE.NONE);

                break;
            // The print order is saved before the lever buttons lock. ON_ANALYZE_STATE then
            // announces that printing began.
            case ClueObject.ANALYZE_STATE.PRINTING_CLUE:

                GameMain.player_data.saveCLuePrintOrder (clue_id);
                
                Debug.Log ("DISABLING BUTTONS");
                onInvokeDisableLeverButtons ();
                
                onAnalyzeStateComplete (clue_id,requirement_id);


                break;

            // The clue state update must come first, because it increments analyzed_count before
            // ANALYZE_COMPLETE is dispatched to listeners.
            case ClueObject.ANALYZE_STATE.CLUE_PRINTED:
                updateClueItemState (clue_id,requirement_id,clue_state);
                onAnalyzeComplete (clue_id,requirement_id);
                break;

            case ClueObject.ANALYZE_STATE.NONE:
                break;

            }
            onLoadGuiInstance (clue_state.ToString());
        }

        /// <summary>
        /// Looks up the requirement by id; a missing id throws KeyNotFoundException before anything
        /// is saved. The requirement stores the state's name as text, for example
        /// "ANALYZING_IN_PROCESS", and then the whole clue is saved.
        /// </summary>
        private void updateRequiredItemState (string clue_id, string reqd_id,ClueObject.ANALYZE_STATE state)
        {
            ClueObject.Clue clue = GameMain.clue_manager.getClue (clue_id);
            Dictionary<string,ClueObject.ForensicRequirementConfig> reqd_items = clue.config.required_items_to_analyze;
            ClueObject.ForensicRequirementConfig reqd_item = reqd_items [reqd_id];
            reqd_item.clue_state = state.ToString ();
            clue.saveUserData ();
        }


        /// <summary>
        /// Only SUSPECT_AND_VICTIM clues take a warrant state. For any other category nothing is
        /// changed or saved.
        /// </summary>
        private void updateWarrantstate(string clue_id, ClueObject.WARRANT_STATE state)
        {
            ClueObject.Clue clue = GameMain.clue_manager.getClue (clue_id);

            if (clue.config.category == ClueObject.CLUE_CATEGORY.SUSPECT_AND_VICTIM) 
            {
                clue.config.warrant_state = state;

                if(state == ClueObject.WARRANT_STATE.SUSPECT_GUILTY)
                {
                    // Unity's Invoke calls AutoMoveTo3D one second later, which lets the guilty
                    // verdict show before the warrant screen leaves.
                    Invoke ("AutoMoveTo3D", 1);
                }

                clue.saveUserData ();
            }
        }

        /// <summary>
        /// CancelInvoke() without arguments drops every pending Invoke on this component, not just
        /// this one. A scheduled showTutorial or temp would also be cancelled.
        /// </summary>
        private void AutoMoveTo3D()
        {
            CancelInvoke ();
            hideUIScreen (Screens.Warrant);
            onInvokeUITo3D (null);
        }

        /// <summary>
        /// Sets the clue's overall state and saves it. Only CLUE_PRINTED also increments the stored
        /// print counter.
        /// </summary>
        public void updateClueItemState(string clue_id,string reqd_id,ClueObject.ANALYZE_STATE state)
        {
            Debug.Log ("updateClueItemState " + state);

            ClueObject.Clue clue = GameMain.clue_manager.getClue (clue_id);
            clue.config.state = state;

            if (state == ClueObject.ANALYZE_STATE.CLUE_PRINTED) {

                int _printing_count = 0;

                // analyzed_count is kept as text. TryParse turns "2" into 2, so the stored value
                // becomes "3". An empty or unparsable value gives 0, so the result is "1".
                int.TryParse (clue.config.analyzed_count, out _printing_count);

                _printing_count++;

                clue.config.analyzed_count = _printing_count.ToString ();
            }

            clue.saveUserData ();
        }
		/// <summary>
		/// Public so that other systems can report a finished analysis. It dispatches through
		/// dispatchEvent, which uses the same dispatcher as the private handlers.
		/// </summary>
		public void onAnalyzeComplete(string clue_id,string reqd_id)
		{
			Debug.Log ("onAnalyzeComplete--> gui manager");
			Hashtable eventInfo = new Hashtable();
			eventInfo["clue_id"] = clue_id;
			eventInfo["requirement_id"] = reqd_id;
			BaseEvent e = new BaseEvent(GUI_EVENT.ANALYZE_COMPLETE.ToString(), eventInfo);
			dispatchEvent(e);
		}
        private void onAnalyzeStateComplete(string clue_id,string reqd_id)
        {
            Hashtable eventInfo = new Hashtable();
            eventInfo["clue_id"] = clue_id;
            eventInfo["requirement_id"] = reqd_id;
            BaseEvent e = new BaseEvent(GUI_EVENT.ON_ANALYZE_STATE.ToString(), eventInfo);
            _event_dispatcher.dispatchEvent(e);
        }
        /// <summary>
        /// An empty method_name is passed when no follow-up is given. Callers such as
        /// onInvokeCloseMenu use the name to continue the screen chain.
        /// </summary>
        public void hideUIScreen(Screens screen_name, string method_name = "")
        {
            _case_files_gui.fadeoutScreen (screen_name, GetComponent<GuiManager>(), method_name);
        }

        /// <summary>
        /// When enable_player is false, the player and camera are reset even if the game is paused.
        /// While GameMain.GAME_PAUSED is set, no screen is faded in, and a screen with no case
        /// below is not faded in either.
        /// </summary>
        public void showUIScreen(Screens screen_name, bool fade_to_black = true, bool enable_player = false)
        {
            if (enable_player == false) 
            {
                Main.main_canvas.resetPlayer ();
                Main.main_canvas.resetCamera ();
            }
            

            if (!GameMain.GAME_PAUSED) 
            {
                switch (screen_name)
                {
                // Menu music loops on the background manager. The player object is enabled but
                // every controller switch is off, and the follow-up wires the Start button.
                case Screens.MainMenu:
                    snd_mgr_bg.playSounds ("SOUND_MENUBG",true);
                    Main.main_canvas.enablePlayer (true);
                    Main.main_canvas.enablePlayerController (false,false,false,false);
                    _case_files_gui.fadeinScreen(screen_name,GetComponent<GuiManager>(),"onInvokeActivateTitleScreen", null);
                    break;
                // auto walk is set to -1 here. checkLocationStatus runs right after the fade-in
                // call, so the location buttons are set up in the same step.
                case Screens.Map:
                    Main.main_canvas.enablePlayer (true);
                    Main.main_canvas.enablePlayerController (false,false,false,false);
                    Main.game_data.play_auto_walk = -1;

                    //Ads between scenes STARTS
                    if (GameMain.player_data.is_tutorial_location_on == "false" && GameMain.player_data.isPurchased != "1" && PlayerPrefs.GetInt ("PURCHASED") == 0) 
                    {
                        Debug.Log ("SUPERSONIC ADS CALLED BEFORE");
                        if (Supersonic.Agent.isRewardedVideoAvailable()) 
                        {
                            Supersonic.Agent.showRewardedVideo();
                        }
                        Debug.Log ("SUPERSONIC ADS CALLED AFTER ");

                    }
                    //Ads between scenes ENDS

                    _case_files_gui.fadeinScreen(screen_name,GetComponent<GuiManager>(),"onInvokeActivateMapScreen", null);
                    checkLocationStatus ();
                    break;
                    
                case Screens.HUD:
                    _case_files_gui.fadeinScreen(screen_name,GetComponent<GuiManager>(),string.Empty, null);
                    break;
                    
                // The progress bar is refreshed before the fade so the board shows current values
                // as it appears.
                case Screens.NoticeBoard:
                    _case_files_gui._notice_board.GetComponent<NoticeBoard>().ProgressBar();
                    _case_files_gui.fadeinScreen(screen_name,GetComponent<GuiManager>(),string.Empty, null);
                    break;
                    
                case Screens.Lever:
                    _case_files_gui.setAnalyzerButton();
                    _case_files_gui.fadeinScreen(screen_name,GetComponent<GuiManager>(),string.Empty, null);
                    break;

                // Guide markers are removed before the tablet fades in. The follow-up reports
                // TABLET_OPENED only when GameMain.call_tablet_open is set.
                case Screens.Tablet:
                    Main.instance.createSprite.RemoveArrow ();
                    Main.instance.createSprite.RemoveSpotLight ();
                    _case_files_gui.fadeinScreen(screen_name,GetComponent<GuiManager>(),"onInvokeTabletOpened", null);
                    break;

                case Screens.Warrant:
                    _case_files_gui.fadeinScreen(screen_name,GetComponent<GuiManager>(),string.Empty, null);
                    break;

                case Screens.Analyzer:

                    //Ads between scenes STARTS
                    if (GameMain.player_data.is_tutorial_location_on == "false" && GameMain.player_data.isPurchased != "1" && PlayerPrefs.GetInt ("PURCHASED") == 0) 
                    {
                        Debug.Log ("SUPERSONIC ADS CALLED BEFORE");
                        if (Supersonic.Agent.isRewardedVideoAvailable()) 
                        {
                            Supersonic.Agent.showRewardedVideo();
                        }
                        Debug.Log ("SUPERSONIC ADS CALLED AFTER ");

                    }
                    //Ads between scenes ENDS

                    _case_files_gui.fadeinScreen(screen_name,GetComponent<GuiManager>(),string.Empty, null);
                    break;

                // GameObject.Find returns only an active object with this exact name; if there is
                // none, the GetComponent call throws. The 3D case paper is hidden while its UI
                // copy is shown.
                case Screens.CasePaper:
                    GameObject case_paper1 = GameObject.Find ("PL_CasePaper");
                    case_paper1.GetComponent<Renderer> ().enabled = false;
                    snd_mgr.playSounds ("SOUND_CAMERA",false);
                    _case_files_gui.fadeinScreen(screen_name,GetComponent<GuiManager>(),string.Empty, null);
                    break;

                case Screens.Profile:
                    _case_files_gui.fadeinScreen(screen_name,GetComponent<GuiManager>(),string.Empty, null);
                    break;

				case Screens.BackStory_CutScene:
					_case_files_gui.fadeinScreen(screen_name,GetComponent<GuiManager>(),string.Empty, null);
					break;

				case Screens.LoadingAnimation:
					_case_files_gui.fadeinScreen(screen_name,GetComponent<GuiManager>(),string.Empty, null);
					break;
                    
                case Screens.Settings:
                    _case_files_gui.fadeinScreen(screen_name,GetComponent<GuiManager>(),string.Empty, null);
                    break;
                    
                // Control is locked and the cut-scene flag is set first. If the HUD is visible, it
                // fades out with onInvokeShowDialogue as the follow-up; otherwise the dialogue is
                // shown directly.
                case Screens.Dialogue:
                    
                    Main.main_canvas.enablePlayerController (false,false,false,false);
                    Main.game_data.is_cut_scene_on = true;

                    if (_case_files_gui.isScreenActive(Screens.HUD)) 
                    {
                        hideUIScreen(Screens.HUD,"onInvokeShowDialogue");
                    } 
                    else 
                    {
                        onInvokeShowDialogue (null);
                    }
                    break;
                
                case Screens.PurchaseScreen:
                    _case_files_gui.fadeinScreen(screen_name,GetComponent<GuiManager>(),string.Empty, null);
                    break;

                case Screens.AdsBuyScreen:
                    _case_files_gui.fadeinScreen(screen_name,GetComponent<GuiManager>(),string.Empty, null);
                    break;
                }
            }
        }

        public void onInvokeHideAnalyzerUI()
        {
            if (_saved_anim_state == ANALYZER_ANIM_STATE.ANALYZER_TO_NOTICE_BOARD) 
            {
            }
        }



        /// <summary>
        /// Used as the tablet fade-in follow-up. It reports TABLET_OPENED only while
        /// GameMain.call_tablet_open is true.
        /// </summary>
        public void onInvokeTabletOpened()
        {
            Debug.Log ("GameMain.call_tablet_open ----> " + GameMain.call_tablet_open);
            if (GameMain.call_tablet_open) 
            {
                onLoadGuiInstance ("TABLET_OPENED",string.Empty);
            }
        }

        public void onInvokWarrantEnabled()
        {
            onLoadGuiInstance ("WARRANT_ISSUED",string.Empty);
        }
        /// <summary>
        /// Called after the case paper is investigated; it moves the camera state toward the notice
        /// board.
        /// </summary>
        public void onInvokeCasePaperAnimComplete ()
        {
            onAnimStateChanged (ANALYZER_ANIM_STATE.ZOOM_IN_TO_NOTICE_BOARD);
        }

        /// <summary>
        /// is_dialogue_playing is raised here and lowered in onInvokeDialogueComplete for AUTO_HIDE
        /// dialogues. The null command comes from the direct call in showUIScreen.
        /// </summary>
        public void onInvokeShowDialogue(AbstractCommand _command)
        {
            Main.game_data.is_dialogue_playing = true;
			_case_files_gui.fadeinScreen (Screens.Dialogue, GetComponent<GuiManager>(), string.Empty);
        }

        /// <summary>
        /// Starts the store again and asks it to restore transactions. The result arrives in
        /// onRestoreTransactionsFinished, which sets isPurchased.
        /// </summary>
        void InitiatePurchase()
        {
            
            StoreEventHandler storeEventHandler = new StoreEventHandler();
         
            SoomlaStore.Initialize (new CasefilesStore ());

            SoomlaStore.StartIabServiceInBg ();

            SoomlaStore.RestoreTransactions ();
        }

        /// <summary>
        /// Each cached scene's instance_name is parsed into CaseName, which throws if the name is
        /// not a member. A location that is absent from the saved list or saved as "LOCKED" is
        /// drawn locked; any other saved value gets its click delegate.
        /// </summary>
        private void checkLocationStatus()
        {
            Dictionary<int,SceneConfig> scene_list = Main.scene_manager.scene_cache;
            Dictionary<string,string> unlocked_location_list = GameMain.player_data.unlocked_location_id;

            //check which locations are unlocked already

            foreach(KeyValuePair<int, SceneConfig> entry in scene_list)
            {
                string location_id = entry.Value.id.ToString();
                CaseName instance_name = (CaseName)System.Enum.Parse (typeof(CaseName), entry.Value.instance_name);

                if(unlocked_location_list.ContainsKey(location_id))
                {
                    if (unlocked_location_list [location_id] == "LOCKED")
                    {
                        // While the CaseName.elises_house location is still locked, a transaction
                        // restore starts so the purchase flag is up to date before it can be
                        // entered.
                        if (instance_name == CaseName.elises_house) 
                        {
                            InitiatePurchase ();
                        }

                        _case_files_gui.unlockCase(false,instance_name);
                    }
                    else 
                    {
                        setButtonState ((entry.Value.instance_name));
                    }
                }
                else
                {
                    _case_files_gui.unlockCase(false,instance_name);
                }
            }
        }

        private void unlockLocation()
        {
        }

        /// <summary>
        /// Does nothing while the game is paused, so buttons wired then keep their old delegates.
        /// Map_Tablet and Hud_Tablet share onInvokeOpenTablet, and a button with no case gets no
        /// delegate.
        /// </summary>
        public void setUiButtonDelegate(Buttons button_name)
        {
            if (!GameMain.GAME_PAUSED) {
                switch (button_name) {
                case Buttons.Level_3DCube:
                    _case_files_gui.setButtonDelegate (button_name, GetComponent<GuiManager> (), "onInvokeUITo3D");
                    break;

                case Buttons.Lever_NoticeBoard:
                    _case_files_gui.setButtonDelegate (button_name, GetComponent<GuiManager> (), "onInvokegoToNoticeBoard");
                    break;

                case Buttons.Lever_Analyzer:
                    break;
                    
                case Buttons.Menu_Start:
                    _case_files_gui.setButtonDelegate (button_name, GetComponent<GuiManager> (), "onInvokeCloseMenu");
                    break;

                case Buttons.Map_Tablet:
                case Buttons.Hud_Tablet:
                    _case_files_gui.setButtonDelegate (button_name, GetComponent<GuiManager> (), "onInvokeOpenTablet");
                    break;
                    
                case Buttons.Tablet_close:
                    _case_files_gui.setButtonDelegate (button_name, GetComponent<GuiManager> (), "onInvokeCloseTablet");
                    break;

                case Buttons.Hud_Settings:
                    _case_files_gui.setButtonDelegate (button_name, GetComponent<GuiManager> (), "onInvokeOpenSettings");
                    break;

                case Buttons.Hud_Settings_close:
                    _case_files_gui.setButtonDelegate (button_name, GetComponent<GuiManager> (), "onInvokeCloseSettings");
                    break;

                }
            }
        }

        /// <summary>
        /// Locks the controller and sets the cut-scene flag before opening the popup;
        /// onInvokeCloseSettings undoes both.
        /// </summary>
        public void onInvokeOpenSettings (AbstractCommand _command)
        {
            Main.main_canvas.enablePlayerController (false,false,false,false);
            Main.game_data.is_cut_scene_on = true;
            _case_files_gui.openPopup (Popup.Settings);
        }

        public void onInvokeCloseSettings (AbstractCommand _command)
        {
            Main.main_canvas.enablePlayerController (true,true,true,true);
            Main.game_data.is_cut_scene_on = false;
            _case_files_gui.retractScreen ();
        }

        /// <summary>
        /// Handles the Start button. It announces ENTERED_GAME, disables buttons on the active
        /// screen and locks input. It then picks the next screen from the first saved flag still
        /// "0", in the order login, back story and loading animation. After that, warrant_ui "1"
        /// leads to the police station and anything else to the map. For example, logged in with no
        /// back story played leads to the back story.
        /// </summary>
        public void onInvokeCloseMenu (AbstractCommand _command)
        {
            Hashtable eventInfo = new Hashtable ();
            BaseEvent e = new BaseEvent (ROOM_STATE.ENTERED_GAME.ToString (), eventInfo);
            _event_dispatcher.dispatchEvent (e);
            // The Log Book tab is filled from the saved log list as the game is entered.
            _case_files_gui.setLogBookDictionary ();
            
            CaseFilesGUI.instance.disableButtons (CaseFilesGUI.instance.activeScreen ());
            Main.game_data.is_cut_scene_on = true;

            if (GameMain.player_data.has_logged_in == "0") 
            {
                hideUIScreen (Screens.MainMenu, "onInvokeLoginScreen");
            } 
            else if(GameMain.player_data.back_story_played == "0")
            {
                hideUIScreen (Screens.MainMenu, "onInvokeBackStoryScreen");
            }
			else if(GameMain.player_data.loading_anim_complete == "0")
			{
				hideUIScreen (Screens.MainMenu, "onInvokeShowLoadingAnimation");
			}
            else if(GameMain.player_data.warrant_ui == "1")
            {
                hideUIScreen (Screens.MainMenu, "onInvokeLoadPoliceStation");
            }
            else
            {
                hideUIScreen (Screens.MainMenu, "onInvokeMapScreen");
            }

          
        }

        /// <summary>
        /// The command names "police_station", but onInvokeFadeToBlackComplete renders
        /// GameMain.player_data.at_location, not the name carried in the command.
        /// </summary>
        public void onInvokeLoadPoliceStation(AbstractCommand _command)
        {
            onInvokeFadeToBlack (CommandFactory.generateCommand (COMMAND.RENDER_SCENE, "police_station", null));
        }

        /// <summary>
        /// Sends EVENT_COMPLETE with the instance name only; item_name is not added to the event.
        /// This is the shared progress signal used across this class.
        /// </summary>
        public void onLoadGuiInstance(string instance_name,string item_name = "")
        {
            Hashtable eventInfo = new Hashtable();
            eventInfo["instance"] = instance_name;
            BaseEvent e = new BaseEvent(GUI_EVENT.EVENT_COMPLETE.ToString(), eventInfo);
            _event_dispatcher.dispatchEvent(e);
        }

        /// <summary>
        /// Appends to ForensicFound's name list without any duplicate check; the default call adds
        /// an empty string.
        /// </summary>
        public void onInvokeShowForesicFoundAnim(string item_name = "")
        {
            ForensicFound.instance.forensicItemNames.Add (item_name);
        }

        /// <summary>
        /// Used as a hideUIScreen follow-up from onInvokeCloseMenu; the command argument is not
        /// read.
        /// </summary>
        public void onInvokeMapScreen (AbstractCommand _command)
        {
            showUIScreen (Screens.Map, true, false);
        }

        public void onInvokeBackStoryScreen (AbstractCommand _command)
        {
            showUIScreen (Screens.BackStory_CutScene, true, false);
        }

		public void onInvokeLoginScreen (AbstractCommand _command)
		{
			showUIScreen (Screens.Profile, true, false);
		}
        
		public void onInvokeShowLoadingAnimation (AbstractCommand _command)
		{
			showUIScreen (Screens.LoadingAnimation, true, false);
		}
        
		/// <summary>
		/// Passes enable_player as true so the tablet opens without resetting the player's position
		/// or camera.
		/// </summary>
		public void onInvokeOpenTablet(AbstractCommand _command)
        {
            Main.main_canvas.enablePlayerController (false,false,false,false);
            Main.game_data.is_cut_scene_on = true;
            showUIScreen (Screens.Tablet,true,true);
        }

        /// <summary>
        /// TABLET_CLOSED is reported before the fade-out starts, with control already restored and
        /// the markers removed.
        /// </summary>
        public void onInvokeCloseTablet(AbstractCommand _command)
        {
            Main.gui_manager.playSFX ("SOUND_CLOSE_BUTTON",false);
            Main.main_canvas.enablePlayerController (true,true,true,true);
            Main.game_data.is_cut_scene_on = false;
            Main.instance.createSprite.RemoveArrow ();
            Main.instance.createSprite.RemoveSpotLight ();
            onLoadGuiInstance ("TABLET_CLOSED",string.Empty);
            hideUIScreen(Screens.Tablet);
        }

        /// <summary>
        /// The board slides down, the ANALYZER_TO_NOTICE_BOARD state is dispatched and the analyzer
        /// button is reset, in that order.
        /// </summary>
        public void onInvokegoToNoticeBoard(AbstractCommand _command)
        {
            _case_files_gui._notice_board.GetComponent<NoticeBoard> ().NoticeBoardSlideDown ();
            onFinishGotoNoticeBoard (null);
        
            _case_files_gui.setAnalyzerButton ();
       }

        public void onInvokegoToNoticeBoardToPrintClue()
        {
            _case_files_gui.addToPrinting ();
        }

        public void onFinishGotoNoticeBoard(AbstractCommand _command)
        {
            onAnimStateChanged (ANALYZER_ANIM_STATE.ANALYZER_TO_NOTICE_BOARD);
        }

		/// <summary>
		/// Re-enables the lever buttons before fading out the board, so the lever panel is usable
		/// as soon as the board leaves.
		/// </summary>
		public void HideNoticeBoard()
		{
			Debug.Log ("ON HIDE NOTICE BOARD ANALYSER ENABLING BUTTONS");
			CaseFilesGUI.instance._leverPanel.EnableButtons();
			hideUIScreen (Screens.NoticeBoard);
		}

		public void HideAnalyzer()
		{
			Debug.Log ("ON HIDE ANALYSER ENABLING BUTTONS");
			CaseFilesGUI.instance._leverPanel.EnableButtons();
			hideUIScreen (Screens.Analyzer);
		}
        /// <summary>
        /// Only clears the arrow and spotlight; the analyzer animation state is sent separately by
        /// onFinishGotoAnalyzer.
        /// </summary>
        public void onInvokegoToAnalyzer(AbstractCommand _command)
        {
			Main.instance.createSprite.RemoveArrow ();
			Main.instance.createSprite.RemoveSpotLight ();
        }

        public void onFinishGotoAnalyzer(AbstractCommand _command)
        {
            onAnimStateChanged (ANALYZER_ANIM_STATE.NOTICE_BOARD_TO_ANALYZER);
        }

        /// <summary>
        /// Locks the lever buttons and plays the cube sound. While no suspect is guilty, the board
        /// is first slid down if it is inactive and then sent back toward the UI. Otherwise the
        /// method goes straight to NOTICE_BOARD_TO_ZOOM_OUT.
        /// </summary>
        public void onInvokeUITo3D(AbstractCommand _command)
        {
            Main.gui_manager.playSFX ("SOUND_CUBE_BUTTON",false);
            Debug.Log ("ON onInvokeUITo3D DISABLING BUTTONS");
            CaseFilesGUI.instance._leverPanel.DisableButtons();

            if (GameMain.player_data.suspect_guilty_id == "NONE") {
                if (!_case_files_gui._notice_board.activeSelf) {
                    _case_files_gui._notice_board.GetComponent<NoticeBoard> ().NoticeBoardSlideDown ();
                }
                _case_files_gui._notice_board.GetComponent<NoticeBoard> ().NoticeBoardToUI ();
            } else {
                onFinishUITo3D (null);
            }
            Main.instance.createSprite.RemoveArrow ();
            Main.instance.createSprite.RemoveSpotLight ();
        }

        public void onFinishUITo3D(AbstractCommand _command)
        {
            onAnimStateChanged (ANALYZER_ANIM_STATE.NOTICE_BOARD_TO_ZOOM_OUT);
        }

        /// <summary>
        /// The state is stored before dispatch, so a listener that reads it during the event sees
        /// the new value.
        /// </summary>
        public void onAnimStateChanged(ANALYZER_ANIM_STATE anim_state_name)
        {
            Hashtable eventInfo = new Hashtable();
            eventInfo["anim_name"] = anim_state_name;
            _saved_anim_state = anim_state_name;
            BaseEvent e = new BaseEvent(GUI_EVENT.ANIM_STATE_CHANGED.ToString(), eventInfo);
            _event_dispatcher.dispatchEvent(e);
        }

        /// <summary>
        /// The command is passed through untouched to onInvokeFadeToBlackComplete, which decides
        /// what to do from its name.
        /// </summary>
        public void onInvokeFadeToBlack(AbstractCommand _command)
        {
            _case_files_gui.fadetoBlack(true,GetComponent<GuiManager>(),"onInvokeFadeToBlackComplete",_command);
        }

        /// <summary>
        /// The command name must match a COMMAND member, or Enum.Parse throws ArgumentException.
        /// Only RENDER_SCENE and DELETE_SCENE act, and both use the saved location rather than the
        /// command's own parameter.
        /// </summary>
        public void onInvokeFadeToBlackComplete(AbstractCommand _command)
        {
            string command_name = _command.name;
            COMMAND command = (COMMAND)Enum.Parse(typeof(COMMAND), command_name);

            switch (command)
            {
            case COMMAND.RENDER_SCENE:
                Main.game_data.RenderNewScene (GameMain.player_data.at_location);
                break;
            case COMMAND.DELETE_SCENE:
                Main.game_data.DeleteCurrentScene (GameMain.player_data.at_location);
                break;

            }
        }

        /// <summary>
        /// This is the mirror of onInvokeFadeToBlack; the follow-up closes the black screen before
        /// acting on the command.
        /// </summary>
        public void onInvokeFadeToClear(AbstractCommand _command)
        {
            _case_files_gui.fadetoBlack(false,GetComponent<GuiManager>(),"onInvokeFadeToClearComplete",_command);
        }

        /// <summary>
        /// The black overlay closes first. LOAD_MAP starts the menu music and shows the map.
        /// LOAD_MAIN_MENU recursively deletes the whole persistent data folder, which wipes all
        /// saved progress, and then reloads "GameScene".
        /// </summary>
        public void onInvokeFadeToClearComplete(AbstractCommand _command)
        {
            closeUIScreen (Screens.Black);
            string command_name = _command.name;
            COMMAND command = (COMMAND)Enum.Parse(typeof(COMMAND), command_name);

            switch(command)
            {
            case COMMAND.LOAD_MAP:
                    playSFXBG("SOUND_MENUBG",true);
                    showUIScreen (Screens.Map,true,false);
                break;

            case COMMAND.LOAD_MAIN_MENU:
                System.IO.Directory.Delete(Application.persistentDataPath, true);

                Application.LoadLevel ("GameScene");
                break;
            }
        }

        public void closeUIScreen(Screens screen_name)
        {
            _case_files_gui.closeScreen (screen_name);
        }

        /// <summary>
        /// This is the main menu fade-in follow-up; the Start button is wired only once the menu is
        /// shown.
        /// </summary>
        public void onInvokeActivateTitleScreen()
        {
            setUiButtonDelegate (Buttons.Menu_Start);
        }

        public void onInvokeFadeScreenToBlack()
        {
            onInvokeFadeInScene ();
        }

        /// <summary>
        /// Clears the markers. Every saved location entry then gets its click delegate, and entries
        /// missing from the saved list are skipped. An entry still saved as "LOCKED" plays its
        /// unlock animation and sound and is saved as "UNLOCKED", while checkLocationStatus draws
        /// the same entry as locked.
        /// </summary>
        public void onInvokeActivateMapScreen()
        {
            Main.instance.createSprite.RemoveArrow ();
            Main.instance.createSprite.RemoveSpotLight ();
            Dictionary<int,SceneConfig> scene_list = Main.scene_manager.scene_cache;
            Dictionary<string,string> unlocked_location_list = GameMain.player_data.unlocked_location_id;
            Debug.Log ("******* onInvokeActivateMapScreen  GameMain.player_data.is_tutorial_location_on--> -- " + GameMain.player_data.is_tutorial_location_on);
            foreach(KeyValuePair<int, SceneConfig> entry in scene_list)
            {
                string location_id = entry.Value.id.ToString();
                CaseName location_instance_name = (CaseName)System.Enum.Parse (typeof(CaseName), entry.Value.instance_name);

                if(unlocked_location_list.ContainsKey(location_id))
                {
                    if (unlocked_location_list [location_id] == "LOCKED") 
                    {
                        _case_files_gui.unlockCase(true,location_instance_name);
                        playSFX ("SOUND_LOC_UNLOCK",false);
                        GameMain.player_data.changeState (location_id,"UNLOCKED");
                        LocationConfig	unlocked_config = new LocationConfig (entry.Value.id.ToString (), ROOM_STATE.ROOM_UNLOCKED.ToString (), entry.Value.instance_name);
                        GameMain.player_data.saveLocationState (entry.Value.instance_name, unlocked_config);
                    }    

                        setButtonState ((entry.Value.instance_name));
                }
            }

            // The tutorial step is reported 0.1 seconds later through Unity's Invoke.
            Invoke ("showTutorial", 0.1f);
        }

        /// <summary>
        /// Reports next_tutorial_location as EVENT_COMPLETE. The CancelInvoke() call afterwards
        /// clears every pending Invoke on this component.
        /// </summary>
        private void showTutorial()
        {
                onLoadGuiInstance (GameMain.player_data.next_tutorial_location,string.Empty);

                CancelInvoke ();
        }

        /// <summary>
        /// The scene instance name must also be a Buttons member or Enum.Parse throws. The same
        /// name becomes the LOAD_SCENE parameter that onInvokeGoToScene reads back.
        /// </summary>
        private void setButtonState(string scene_instance_name)
        {
            Buttons button_key = (Buttons)Enum.Parse(typeof(Buttons),scene_instance_name);
            AbstractCommand load_scene_command = CommandFactory.generateCommand(COMMAND.LOAD_SCENE,scene_instance_name,null);
            _case_files_gui.setButtonDelegate(button_key,GetComponent<GuiManager>(),"onInvokeGoToScene",load_scene_command);
        }

        /// <summary>
        /// The siren uses the default loop flag, so it keeps playing until onInvokeLoadScene stops
        /// it.
        /// </summary>
        public void onInvokeGoToScene(AbstractCommand _command)
        {
                snd_mgr.playSounds ("SOUND_SIREN");


            CaseName location = (CaseName)Enum.Parse (typeof(CaseName), _command.response_params);

            //to check if the player has purchased. otherwise dont go further
            if (location == CaseName.elises_house) 
            {
                Debug.Log ("GUIManager GameMain.player_data.isPurchased = " + GameMain.player_data.isPurchased);
                // Either flag is enough to enter. For example, isPurchased "0" with PURCHASED set
                // to 1 passes, while "0" with 0 opens the purchase screen and returns without
                // moving.
                if (GameMain.player_data.isPurchased != "1" && PlayerPrefs.GetInt ("PURCHASED") == 0) 
                {
                    showUIScreen (Screens.PurchaseScreen, true, false);

                    return;
                }
                else
                {
                    CaseFilesGUI.instance.purchase_screen.SetActive (false);
                }

            }

            // at_location must be set before moveToCase, because the follow-up
            // onInvokeClearMapScreen leads to onInvokeLoadScene, which renders this saved
            // location.
            GameMain.player_data.at_location = _command.response_params;
			_case_files_gui.moveToCase (location, GetComponent<GuiManager>(), "onInvokeClearMapScreen", null);
			onInvokeSetPercentageMoved (40);

			Main.instance.createSprite.RemoveArrow ();
			Main.instance.createSprite.RemoveSpotLight ();
        }
        private void callLoadScene()
        {
            onInvokeLoadScene (null);
            CancelInvoke ();
        }

        private void onInvokeClearMapScreen()
        {
            onInvokeLoadScene (null);
        }

        public void onInvokeLoadingBar(bool val)
        {
            _case_files_gui.LoadingSceneAnimation (val);
        }
        /// <summary>
        /// Shows the loading bar and stops the siren and menu music. It then hides the map and
        /// fades to black, and RenderNewScene runs on the saved location.
        /// </summary>
        public void onInvokeLoadScene(AbstractCommand _command)
        {
            onInvokeLoadingBar(true);


                snd_mgr.stopSounds ("SOUND_SIREN");
                snd_mgr_bg.stopSounds("SOUND_MENUBG");


            AbstractCommand at_location_command = CommandFactory.generateCommand (COMMAND.RENDER_SCENE,GameMain.player_data.at_location,null);
            hideUIScreen (Screens.Map);
            onInvokeFadeToBlack (CommandFactory.generateCommand (COMMAND.RENDER_SCENE, GameMain.player_data.at_location, null));
        }

        /// <summary>
        /// Runs the same RENDER_SCENE and DELETE_SCENE switch as the fade completion, but without a
        /// fade. An unknown command name throws here too.
        /// </summary>
        public void onInvokeScene(AbstractCommand _command)
        {
            string command_name = _command.name;
            COMMAND command = (COMMAND)Enum.Parse(typeof(COMMAND), command_name);

            switch (command)
            {
            case COMMAND.RENDER_SCENE:
                Main.game_data.RenderNewScene (GameMain.player_data.at_location);
                break;
            case COMMAND.DELETE_SCENE:
                Main.game_data.DeleteCurrentScene (GameMain.player_data.at_location);
                break;

            }
        }

        /// <summary>
        /// Reached at the end of the loading animation. It hides that screen and fades into the
        /// saved location.
        /// </summary>
        public void onInvokeFadeInScene()
        {
            hideUIScreen (Screens.LoadingAnimation);
            onInvokeFadeToBlack (CommandFactory.generateCommand (COMMAND.RENDER_SCENE, GameMain.player_data.at_location, null));
        }

        public void onInvokeSetHoItemList(Dictionary<string,string> ho_items)
        {
            _case_files_gui.setItemList (ho_items);
        }

        public void onInvokeFoundHiddenObject(string instance_name)
        {
            _case_files_gui.updateItemList (instance_name);
        }

        public void onInvokeSetPercentageMoved(float val)
        {
        }

        /// <summary>
        /// AUTO_HIDE dialogues straighten the view outside the police scene, then show the Dialogue
        /// screen before loading the list. Other types load the list first, lock the controller and
        /// request the Tutorial screen.
        /// </summary>
        public void onInvokeSetDialoguesList(List<DialogueConfig> dialogue_list, string dialogue_id,DIALOGUE_TYPE dialogue_type)
        {
			if (dialogue_type == DIALOGUE_TYPE.AUTO_HIDE) 
			{
				if (!Main.game_data.is_police_scene_on)
				{
					Main.main_canvas.lookUPStraight ();
				}

                showUIScreen (Screens.Dialogue, true, true);
				_case_files_gui.setDialogueList (dialogue_list, dialogue_id, dialogue_type);
			} 
			else 
			{
				_case_files_gui.setDialogueList (dialogue_list, dialogue_id, dialogue_type);
                Main.main_canvas.enablePlayerController (false,false,false,false);
                showUIScreen (Screens.Tutorial, true, true);
			}
        }

        /// <summary>
        /// Locks control, hides the HUD and sets the cut-scene flag before the transition.
        /// onInvokeHoToClueCOmplete reports its end.
        /// </summary>
        public void onInvokeShowHoToClueTransition()
        {
            Main.main_canvas.enablePlayerController (false,false,false,false);
            Main.gui_manager.hideUIScreen (Screens.HUD);
            Main.game_data.is_cut_scene_on = true;
            _case_files_gui.HOtoClue ();
        }

        /// <summary>
        /// The matching release of control happens in onInvokeClueFoundCOmplete when
        /// PHOTOCLICK_COMPLETE comes back.
        /// </summary>
        public void onInvokeShowClueFoundAnim(string instance_name)
        {
            Main.main_canvas.enablePlayerController (false,false,false,false);
            Main.game_data.is_cut_scene_on = true;
            _case_files_gui.PhotoClick (instance_name);
        }

        /// <summary>
        /// The id is saved before the text lookup, so an id missing from log_cache is still saved
        /// even though the indexer then throws.
        /// </summary>
        public void onInvokeAddToLogBook(string log_id)
        {
            GameMain.player_data.saveLogId (log_id);
            _case_files_gui.setLogBookList (GameMain.game_resource_cache.log_cache [log_id].text);
        }

        public void onInvokeShowCluesMatchedUI(string clue_id_1, string analyzed_state_1, string clue_id_2, string analyzed_state_2)
        {
            _case_files_gui.ClueMatch (clue_id_1, analyzed_state_1, clue_id_2, analyzed_state_2);
        }

        public void onInvokeShowClues3D()
        {
             _case_files_gui.ShowClues ();
        }

        public void onInvokeHideClues3D()
        {
            _case_files_gui.HideClues ();
        }

        public void onInvokeEnableLeverButtons()
        {
            _case_files_gui.EnableLeverButtons ();
        }

        public void onInvokeDisableLeverButtons()
        {
            Debug.Log ("onInvokeDisableLeverButtons ");
            _case_files_gui.DisableLeverButtons ();
        }

        /// <summary>
        /// Returns the string from CaseFilesGUI unchanged; no parsing happens here.
        /// </summary>
        public string onInvokeElapsedTimer(string clue_id)
        {
            string remaining_time = _case_files_gui.GetElapsedTime (clue_id);
            return remaining_time;
        }

        /// <summary>
        /// Saving warrant_ui as "1" makes onInvokeCloseMenu open the police station on later
        /// starts. The lever buttons lock and the clues fade before WARRANT_ISSUED is reported.
        /// </summary>
        public void onInvokeShowWarrantUI()
        {
            GameMain.player_data.saveWarrantUIComplete ("1");
            Debug.Log ("DISABLING BUTTONS");
            onInvokeDisableLeverButtons ();
            _case_files_gui.FadeOutClues ();
            onInvokWarrantEnabled ();
        }

        /// <summary>
        /// temp runs one second after the clue end animation starts.
        /// </summary>
        public void onInvokeShowEndAnimation()
        {
            Invoke ("temp", 1f);
            _case_files_gui.clueEndAnimation ();
        }

        /// <summary>
        /// Sets the cut-scene lock and the GameMain.GAME_END flag before the end animation plays.
        /// </summary>
        public void onInvokeShowGameEndAnimation()
        {
            Main.game_data.is_cut_scene_on = true;
            GameMain.GAME_END = true;
            _case_files_gui.ShowEndAnimation ();
        }
        public void onInvokeItemPickedCategory(InventoryTab tab)
        {
            _case_files_gui.PickedItems (tab);
        }

        /// <summary>
        /// The DELETE_SCENE command carries the current scene's name, but the fade completion
        /// deletes the scene at the saved location.
        /// </summary>
        public void onInvokeRenderPoliceScene()
        {
            _is_back_on_map = true;
            onInvokeFadeToBlack (CommandFactory.generateCommand (COMMAND.DELETE_SCENE, Main.scene_manager.current_scene.scene_config.instance_name, null));
        }

        /// <summary>
        /// The player's answer comes back as QUIT_GAME_STATUS to onInvokeQuitGameStatusComplete.
        /// </summary>
        public void onInvokeShowQuitPopup()
        {
            Main.game_data.is_cut_scene_on = true;

            _case_files_gui.ExitScreen (true);
        }
        /// <summary>
        /// Reports CLUE_COLLECTED. Then, when the tutorial clue flag is "true", every requirement
        /// of each inventory clue gets time_required "5", and the clue is saved once per
        /// requirement. The final CancelInvoke() clears all pending Invokes.
        /// </summary>
        private void temp()
        {
			onLoadGuiInstance ("CLUE_COLLECTED",string.Empty);

			for (int count = 0; count < GameMain.clue_manager.clue_list.Count; count++) 
            {
                ClueObject.Clue clue_obj = GameMain.clue_manager.clue_list [count];

                string clue_key = clue_obj.config.id;

                if (GameMain.player_data.player_inventory.hasItem (clue_key,InventoryObject.ITEM_CATEGORY.CLUE)) 
                {
                    Dictionary<string,ClueObject.ForensicRequirementConfig> reqd_items = clue_obj.config.required_items_to_analyze;

                    foreach (KeyValuePair<string, ClueObject.ForensicRequirementConfig> entry in reqd_items)
                    {
                        if (GameMain.player_data.is_tutorial_clue_collected == "true") 
                        {
                            entry.Value.time_required = "5";
                            clue_obj.saveUserData ();
                        }
                    }
                }
            }
			
			CancelInvoke ();
        }

        /// <summary>
        /// Renders the police station scene directly without a fade, then cancels every pending
        /// Invoke on this component.
        /// </summary>
        private void temp1()
        {	
			Main.game_data.RenderNewScene ("police_station");
			CancelInvoke ();
        }

        public void onInvokeResumeClueMatchAnim()
        {
            _case_files_gui.EndClueMatchAnimation ();
        }

        public void onInvokeSetAdsBuypopupText(string text)
        {
            _case_files_gui.setAdsBuypopupText (text);
        }

        #region Event_Dispatcher_API
        /// <summary>
        /// Listeners added here hear the events this component dispatches, not the CaseFilesGUI
        /// events it listens to itself.
        /// </summary>
        public void addEventListener(string type, EventListenerDelegate listener,Hashtable values = null)
        {
            _event_dispatcher.addEventListener (type, listener,values);
        }

        public void dispatchEvent(BaseEvent evt)
        {
            _event_dispatcher.dispatchEvent (evt);
        }

        /// <summary>
        /// Removes every listener registered on this component's dispatcher, including those added
        /// by other systems.
        /// </summary>
        public void clearListeners()
        {
            _event_dispatcher.clearListeners ();
        }

        public void removeEventListener(string type, EventListenerDelegate listener)
        {
            _event_dispatcher.removeEventListener (type, listener);
        }
        #endregion

        /// <summary>
        /// Turns off interaction for the given objects; onInvokeEnableUi turns it back on.
        /// </summary>
        public void onInvokeDisableUi(List<GameObject> list)
        {
            _case_files_gui.InteractGameObjects (list,false);
        }

        public void onInvokeEnableUi(List<GameObject> list)
        {
            for (int count = 0; count < list.Count; count++) {
            }
           _case_files_gui.InteractGameObjects (list,true);
        }

        /// <summary>
        /// The show flag is passed through unchanged to CaseFilesGUI for the tablet's forensic
        /// glow.
        /// </summary>
        public void onInvokeGlowTabletForensicAnimation(bool show)
        {
            _case_files_gui.GlowTabletForensicAnimation (show);
        }

        public void onInvokeAnalyzerForensicAnimation(bool show)
        {
            _case_files_gui.GlowAnalyzerForensicAnimation (show);
        }
    }
}
