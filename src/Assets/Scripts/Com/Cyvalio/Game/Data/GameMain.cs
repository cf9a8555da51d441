/*
 * Boots the game: Awake attaches a resource cache, clue manager and dialogue scene to this
 * GameObject and starts resource loading. Events then chain onward: resources loaded creates the
 * player and the quest manager, and quests loaded activates quest "3" and opens the main menu.
 * These services sit in static fields behind read-only static properties, so other classes reach
 * them through GameMain, and each instance's Awake replaces them. Dialogue display and scene
 * render or delete requests do not finish here; they come back through the dialogue scene's loaded
 * event or run later from the command queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Assets.Scripts.Com.Cyvalio.Game.Core;
using Assets.Scripts.Com.Cyvalio.Game.QuestCore;
using Assets.Scripts.Com.Cyvalio.Game.Data.PlayerObjects;
using Assets.Scripts.Cyvalio.Engine.Core.System.Command;

namespace Assets.Scripts.Com.Cyvalio.Game.Data
{
	public class GameMain : MonoBehaviour
	{
		/// <summary>
		/// Public static, so every instance shares it; Awake resets it to false each time a
		/// GameMain wakes.
		/// </summary>
		public static bool 						call_tablet_open = false;
		private static DialogueScene 			_dialogue_scene;
		private static QuestManager 			_quest_manager;
		private bool							_is_inited;
		private bool 							_is_cut_scene_on;
		private bool							_is_police_scene_on;
		private bool 							_is_touch_moved;
		private bool							_is_scene_loaded;
		private bool							_locking_camera;
		private bool							_is_dialogue_playing;
		private bool							_is_tutorial_on = true;
		private bool							_case_paper_investigated = false;
		private static bool 					 _GAME_PAUSED;
		private static bool 					 _GAME_END;
		private string							 _saved_paused_time;
		private int								 _play_auto_walk=-1;
		private static Player 					_player_data = null;
		private static GameResourceCache		_game_resource_cache;
		private static ClueManager 				_clue_manager;

		public bool is_dialogue_playing
		{
			get {return _is_dialogue_playing;}
			set {_is_dialogue_playing = value;}
		}

		public bool is_tutorial_on
		{
			get {return _is_tutorial_on;}
			set {_is_tutorial_on = value;}
		}

		public bool case_paper_investigated
		{
			get {return _case_paper_investigated;}
			set {_case_paper_investigated = value;}
		}
		public bool locking_camera
		{
			get {return _locking_camera;}
			set {_locking_camera = value;}
		}
		public bool is_cut_scene_on
		{
			get {return _is_cut_scene_on;}
			set {_is_cut_scene_on = value;}
		}

		public bool is_police_scene_on
		{
			get {return _is_police_scene_on;}
			set {_is_police_scene_on = value;}
		}

		public bool is_touch_moved
		{
			get {return _is_touch_moved;}
			set{_is_touch_moved = value;}
		}
		
		public int play_auto_walk
		{
			get {return _play_auto_walk;}
			set {_play_auto_walk = value;}
		}

		public bool is_scene_loaded
		{
			get {return _is_scene_loaded;}
			set {_is_scene_loaded = value;}
		}

		public string saved_paused_time
		{
			get {return _saved_paused_time;}
			set {_saved_paused_time = value;}
		}

		public static Player player_data
		{
			get {return _player_data;}
		}

		public static DialogueScene dialogue_scene
		{
			get {return _dialogue_scene;}
		}	

		public static QuestManager quest_manager
		{
			get {return _quest_manager;}
		}

		public bool isInited
		{
			get{return _is_inited;}
		}
		
		public static GameResourceCache game_resource_cache
		{
			get{return _game_resource_cache;}
		}
		
		public static ClueManager clue_manager
		{
			get{return _clue_manager;}
		}

		public static bool GAME_PAUSED
		{
			get {return _GAME_PAUSED;}
		}

		public static bool GAME_END
		{
			get {return _GAME_END;}
			set{_GAME_END = value;}
		}
		void Awake()
		{
			_game_resource_cache = gameObject.AddComponent<GameResourceCache>();
			// The listener is registered before loadResources is called, so a COMPLETE dispatched
			// during that call is still received.
			_game_resource_cache.addEventListener(CUSTOM_EVENT.COMPLETE.ToString(), onGameResourceLoaded);
			_game_resource_cache.loadResources();

			_clue_manager	= gameObject.AddComponent<ClueManager>();
			_clue_manager.addEventListener(CLUEMANAGER_EVENT.ALL_CLUES_LOADED.ToString(), onAllCluesLoaded);

			_dialogue_scene 				= 	gameObject.AddComponent<DialogueScene>();
			_is_scene_loaded				= 	false;
			_play_auto_walk					= 	-1;
			_GAME_END						=   false;
			call_tablet_open				=   false;
			Debug.Log("GameMain.call_tablet_open ----> " + call_tablet_open);
		}
		
		void onAllCluesLoaded(BaseEvent evt, Hashtable values)
		{
		}

		void onAllQuestsLoaded(BaseEvent evt, Hashtable values)
		{
			if (Config.isInTestingMode())
			{
			}
			// Runs only after both resources and quests have loaded, because the quest manager
			// that raises this event is created in onGameResourceLoaded.
			_quest_manager.activateQuest("3");
			Main.gui_manager.showUIScreen(Screens.MainMenu, true, false);
		}
		
		void onGameResourceLoaded(BaseEvent evt, Hashtable values)
		{
			init();
			// quest_manager and player_data stay null until resources finish loading; init runs
			// first, so player_data exists before the QuestManager component is added.
			_quest_manager = gameObject.AddComponent<QuestManager>();
			_quest_manager.addEventListener (QUESTMANAGER_EVENT.ALL_QUESTS_LOADED.ToString(), onAllQuestsLoaded);
		}
		
		private void init()
		{
			_player_data = new Player();
		}

		/// <summary>
		/// The result comes back through DIALOGUE_LOADED rather than a return value; the listener
		/// is added before renderDialogues so a load that finishes within that call is still
		/// caught.
		/// </summary>
		public void showDialogue( string dialog_id)
		{
			_dialogue_scene.enabled = true;
			_dialogue_scene.addEventListener(DIALOGUE_EVENT.DIALOGUE_LOADED.ToString(), onDialogueLoaded);
			_dialogue_scene.renderDialogues(dialog_id);
		}
		
		void onDialogueLoaded(BaseEvent evt, Hashtable values)
		{
			// Removed on first delivery, so each showDialogue call is paired with one loaded
			// event.
			_dialogue_scene.removeEventListener(DIALOGUE_EVENT.DIALOGUE_LOADED.ToString(), onDialogueLoaded);
			List<DialogueConfig> _dlg_list = evt.arguments["dialogue_list"] as List<DialogueConfig>;
			string _dialog_id = evt.arguments["dialog_id"] as string;
			string _dlg_type = evt.arguments["dialogue_type"] as string;
			// Enum.Parse throws if dialogue_type is null or not a DIALOGUE_TYPE member name, and
			// the GUI is then never updated.
			DIALOGUE_TYPE _dialogue_type = (DIALOGUE_TYPE)System.Enum.Parse(typeof(DIALOGUE_TYPE), _dlg_type);
			Main.gui_manager.onInvokeSetDialoguesList(_dlg_list, _dialog_id, _dialogue_type);
		}

		public static void pauseGame(bool value)
		{
			// Passing true sets the flag and opens the quit popup; passing false only clears the
			// flag and closes nothing.
			_GAME_PAUSED = value;
			if (_GAME_PAUSED == true)
			{
				Main.gui_manager.onInvokeShowQuitPopup();
			}
		}

		public void RenderNewScene( string scene_instance_name )
		{
			// The scene is not built here: a RENDER_SCENE command is queued for
			// Main.command_manager, and onInvokeSetPercentageMoved is called with 45 before that
			// command has run.
			AbstractCommand _commad = CommandFactory.generateCommand (
				COMMAND.RENDER_SCENE, scene_instance_name, null);
			Main.command_manager.Enqueue(_commad);
			Main.gui_manager.onInvokeSetPercentageMoved(45f);
		}
		
		public void DeleteCurrentScene( string scene_instance_name )
		{
			// Only queues a DELETE_SCENE command with the given name; unlike RenderNewScene, no
			// GUI call follows.
			AbstractCommand _commad = CommandFactory.generateCommand (
				COMMAND.DELETE_SCENE, scene_instance_name, null);
			Main.command_manager.Enqueue(_commad);
		}
	}
}
