/*
 * Runs one quest through an ordered set of QUEST_STATE values and announces every accepted change
 * as a STATE_CHANGED event through its own dispatcher. After construction a caller invokes start,
 * which either subscribes the configured trigger listeners on the GUI, scene, quest and player
 * managers or, with no triggers, goes straight to hooking tasks. A matching trigger accepts the
 * quest and hooks listeners for its tasks, and each matching task event marks its task completed
 * and lowers the open count until the quest reaches TASKS_COMPLETED. A caller then invokes
 * executeAction, which runs the configured actions in order, unsubscribes the task listeners and
 * either completes the quest or sends it back to STARTED. _saved_state is a floor that setState
 * never goes below, so a restored quest resumes without stepping backwards.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Com.Cyvalio.Game.Core;
using Assets.Scripts.Com.Cyvalio.Engine.Gui;
using Assets.Scripts.Com.Cyvalio.Game.Data;
using Assets.Scripts.Com.Cyvalio.Game.Data.ClueObject;

namespace Assets.Scripts.Com.Cyvalio.Game.QuestCore
{
	public class Quest
	{
		/// <summary>
		/// Every listener that workTask subscribes is recorded here together with its dispatcher,
		/// so clearTaskEvents can remove them after the actions have run. Trigger listeners from
		/// workOpenTask are not recorded; each trigger handler removes itself when it matches.
		/// </summary>
		private List<EventListenerData> _task_event_hooks = new List<EventListenerData>();
		private QuestConfig _config;
		private bool _is_entry_node;
		/// <summary>
		/// Only setState writes this. When the constructor's INIT request is refused for a restored
		/// quest, current_state keeps the enum's default value until the next accepted setState.
		/// </summary>
		private QUEST_STATE _quest_state;
		/// <summary>
		/// Highest state reached so far, seeded from the constructor argument. setState refuses
		/// anything below it and gotoState climbs up to it; onExecuteAction is the one place that
		/// lowers it directly.
		/// </summary>
		private QUEST_STATE _saved_state;
		/// <summary>
		/// Created in the constructor with this quest as owner; the IEventDispatcher methods at the
		/// end forward to it, and onStateChanged publishes through it.
		/// </summary>
		private EventDispatcher _event_dispatcher;
		private string _quest_pack_id;
		/// <summary>
		/// Set by a DO_NOT_SELF_COMPLETE action while executeAction runs its loop and read by
		/// onExecuteAction straight afterwards; nothing in this class sets it back to false.
		/// </summary>
		private bool _do_not_complete;
		private string _quest_state_for_do_no_complete;
		/// <summary>
		/// Number of tasks still open. hookTasks sets it to the count of tasks not completed and
		/// onTaskComplete lowers it by one. Reaching zero moves the quest to TASKS_COMPLETED.
		/// </summary>
		private int _task_total;
		private DialogueScene dialog_scene;
		#region Public API

		/// <summary>
		/// quest_state is the saved progress. Storing it in _saved_state before onInit runs means
		/// the INIT request is refused whenever the saved state is higher, so loading a quest never
		/// announces a backward change.
		/// </summary>
		public Quest(QuestConfig qConfig, bool is_entry_node, QUEST_STATE quest_state = QUEST_STATE.INIT, string quest_pack_id = "")
		{
			_config = qConfig;
			_is_entry_node = is_entry_node;
			_saved_state = quest_state;
			_quest_pack_id = quest_pack_id;
			// Must exist before onInit, because setState dispatches STATE_CHANGED through it even
			// during construction.
			_event_dispatcher = new EventDispatcher(this);
			_task_total = 0;
			onInit();
		}

		public QUEST_STATE current_state
		{
			get{ return _quest_state; }
		}

		public QUEST_STATE saved_state
		{
			get{ return _saved_state; }
		}

		public QuestConfig config
		{
			get{ return _config; }
		}

		public bool is_entry_node
		{
			get{ return _is_entry_node;}
		}

		public string quest_pack_id
		{
			get{ return _quest_pack_id; }
		}

		public bool do_not_complete
		{
			get{ return _do_not_complete; }
		}

		public string quest_state_for_do_no_complete
		{
			get{ return _quest_state_for_do_no_complete;}
		}

		#endregion

		#region Private & Protected Methods

		private void onInit()
		{
			setState(QUEST_STATE.INIT);
		}

		void Start()
		{
		
		}
		
		void Update()
		{
		
		}

		/// <summary>
		/// On a fresh quest this reaches checkOpenTask. On a quest restored at a higher state,
		/// gotoState lifts the request up to the saved state; for example a saved IN_PROGRESS goes
		/// straight to hooking the tasks without subscribing any trigger.
		/// </summary>
		public void start(bool recheck)
		{
			gotoState(QUEST_STATE.STARTED, recheck);
		}

		/// <summary>
		/// Goes through gotoState so the WAITIING_FOR_GETTING_ACCEPTED case runs triggerActivated,
		/// which only records and announces that state; every trigger handler except the dialogue
		/// one calls this and then acceptQuest.
		/// </summary>
		private void gotoActivateState()
		{
			gotoState(QUEST_STATE.WAITIING_FOR_GETTING_ACCEPTED);
		}

		private void triggerActivated()
		{
			setState(QUEST_STATE.WAITIING_FOR_GETTING_ACCEPTED);
		}

		/// <summary>
		/// Re-runs hookTasks: the open count is rebuilt from each task's stored task_state and
		/// every task is subscribed again, whatever state the quest is in.
		/// </summary>
		public void recheckTasks()
		{
			hookTasks(true);
		}

		/// <summary>
		/// Reaching IN_PROGRESS hooks the tasks. If the quest is still below the waiting state,
		/// gotoState climbs through the lower states first. A quest already in progress or beyond
		/// is left as it is.
		/// </summary>
		public void acceptQuest()
		{
			gotoState(QUEST_STATE.IN_PROGRESS);
		}

		/// <summary>
		/// Used by the START_QUEST_PACK action; the quest manager does the work for the given pack
		/// id.
		/// </summary>
		private void startQuestPack(string id)
		{
			GameMain.quest_manager.processQuestPack(id);
		}

		public void setState(QUEST_STATE state)
		{
			// Enum comparison. A request below the saved state is dropped without any event; an
			// equal state passes, so asking for the same state again re-announces it.
			if(_saved_state > state)
			{
				return;
			}
			// The state changed
			_quest_state = state;
			// Both fields move together, so after any accepted call current_state equals
			// saved_state.
			_saved_state = state;
			
			onStateChanged();
		}

		private void onStateChanged()
		{
			// Listeners read the new state from the "state" key of the arguments; the event type
			// is the name string of QUEST_EVENT.STATE_CHANGED.
			Hashtable arguments = new Hashtable();
			arguments["state"] = _quest_state;
			BaseEvent evt = new BaseEvent(QUEST_EVENT.STATE_CHANGED.ToString(), arguments);
			dispatchEvent(evt);
		}

		private void gotoState(QUEST_STATE state, bool recheck = false)
		{

			// Steps the requested state up one enum value at a time until it is no lower than the
			// saved state, then runs only that state's case. For example, asking for STARTED when
			// the saved state is IN_PROGRESS recurses twice and ends in the IN_PROGRESS case; the
			// cases in between are not run.
			if(state < _saved_state)
			{
				gotoState( (QUEST_STATE) ( (int) state + 1) , recheck);
				return;
			}
			
			switch (state)
			{
			case QUEST_STATE.INIT:
				break;
			case QUEST_STATE.STARTED:
				checkOpenTask();
				break;
			case QUEST_STATE.WAITIING_FOR_GETTING_ACCEPTED:
				triggerActivated();
				break;
			case QUEST_STATE.IN_PROGRESS:
				// Guards against hooking twice: a second acceptQuest on a quest already in
				// progress falls through without subscribing the task listeners again.
				if(_quest_state < QUEST_STATE.IN_PROGRESS)
				{
					hookTasks();
				}
				break;
			// Reached from hookTasks when no task is open and from onTaskComplete when the last
			// one closes.
			case QUEST_STATE.TASKS_COMPLETED:
				onTasksCompleted();
				break;
			// Nothing happens here; QUEST_COMPLETED is set through setState by onExecuteAction or
			// by another quest's SET_QUEST_COMPLETE action.
			case QUEST_STATE.QUEST_COMPLETED:
				break;
			default:
				break;
			}
		}

		private void checkOpenTask()
		{
			QUEST_STATE state = QUEST_STATE.STARTED;
			// The STARTED case of gotoState is only reached when the saved state is not above
			// STARTED, so this call is accepted and announced.
			setState(state);
			// Every trigger in the table is subscribed. Any one of them that fires accepts the
			// quest, and it removes only its own listener; a later one finds the quest accepted.
			if (_config.trigger_command_table.Count > 0)
			{
				foreach (KeyValuePair<TRIGGER_EVENTS,Dictionary<string,string>> entry in _config.trigger_command_table) {
					TRIGGER_EVENTS command = entry.Key;
					Dictionary<string,string> parameter = entry.Value;
					workOpenTask(command,parameter);
				}
			}
			else
			{
				// Without triggers the quest skips the waiting state: hookTasks moves it straight
				// to IN_PROGRESS, or to TASKS_COMPLETED when every task is already done.
				hookTasks();
			}
		}

		/// <summary>
		/// Throws KeyNotFoundException if the configured trigger lacks the parameter key its case
		/// reads. ON_ENTER_ROOM subscribes nothing here, so that trigger never fires.
		/// </summary>
		private void workOpenTask(TRIGGER_EVENTS command, Dictionary<string, string> param)
		{
			// The hashtable given to addEventListener comes back to the handler as its values
			// argument, which is how each handler knows which dialog, quest, room or instance it
			// waits for.
			Hashtable local = new Hashtable();
			switch (command)
			{
			case TRIGGER_EVENTS.ON_DIALOG_COMPLETE:
				string dialog_id = param["dialog_id"];
				local["dialog_id"] = dialog_id;
				Main.gui_manager.addEventListener(DIALOGUE_EVENT.DIALOGUE_COMPLETE.ToString(), onDialogueCompletetTrigger, local);
				break;
			case TRIGGER_EVENTS.ON_ENTER_ROOM:
				break;
			case TRIGGER_EVENTS.ON_EVENT_COMPLETE:
				string instance = param["instance"];
				Hashtable eEvent = new Hashtable();
				eEvent["instance"] = instance;
				Main.gui_manager.addEventListener(GUI_EVENT.EVENT_COMPLETE.ToString(), onLoadInstanceTriggerHandler, eEvent);
				break;
			case TRIGGER_EVENTS.ON_QUEST_COMPLETE:
				string id = param["id"];
				local["id"] = id;
				GameMain.quest_manager.addEventListener(QUEST_EVENT.COMPLETE.ToString(), onQuestClosedOpTk, local);
				break;
			case TRIGGER_EVENTS.ON_ENTERED_ROOM:
				string room_id = param["room_id"];
				local["room_id"] = room_id;
				Main.scene_manager.addEventListener(ROOM_STATE.ENTERED_ROOM.ToString(), onRoomEnteredConpleteTrigger, local);
				break;
			case TRIGGER_EVENTS.ON_LOCATION_UNLOCKED:
				string room = param["room_id"];
				Hashtable roomData = new Hashtable();
				roomData["room_id"] = room;
				GameMain.player_data.addEventListener(ROOM_STATE.ROOM_UNLOCKED.ToString(), onRoomUnlockedTriggerHandler, roomData);
				break;
			default:
				break;
			}
		}

		private void onLoadInstanceTriggerHandler(BaseEvent evt, Hashtable values)
		{	
			// Matches the instance carried by the event against the configured one; only on a
			// match does the quest pass through the waiting state into IN_PROGRESS, after which
			// this listener is removed.
			string _command_instance = (string)evt.arguments["instance"];
			string instance = (string)values["instance"];
			if(_command_instance == instance)
			{
				gotoActivateState();
				acceptQuest();
				Main.gui_manager.removeEventListener(GUI_EVENT.EVENT_COMPLETE.ToString(), onLoadInstanceTriggerHandler);
			}
		}

		private void onRoomEnteredConpleteTrigger(BaseEvent evt, Hashtable values)
		{
			string room_id = (string)values["room_id"];
			// The event arguments are not read: any ENTERED_ROOM event re-checks whether the
			// current scene id equals the configured room id parsed as an integer, and Int32.Parse
			// throws FormatException on a non-numeric id.
			if(Int32.Parse(room_id) == Main.scene_manager.current_scene.id)
			{
				// Unsubscribed before activation, so this listener is already gone by the time
				// acceptQuest hooks the tasks.
				Main.scene_manager.removeEventListener(ROOM_STATE.ENTERED_ROOM.ToString(), onRoomEnteredConpleteTrigger);
				gotoActivateState();
				acceptQuest();
			}
		}

		private void onQuestClosedOpTk(BaseEvent evt, Hashtable values)
		{
			string id = (string)evt.arguments["id"];
			// Completion events from entry-node quests never fire this trigger; the unboxing cast
			// throws if the event carries no "entry_node" value.
			bool entry_node = (bool)evt.arguments["entry_node"];
			if(!entry_node)
			{
				string quest_id = (string)values["id"];
				if(id == quest_id)
				{
					gotoActivateState();
					acceptQuest();
					GameMain.quest_manager.removeEventListener(QUEST_EVENT.COMPLETE.ToString(),onQuestClosedOpTk);
				}
			}
		}

		private void onRoomUnlockedTriggerHandler(BaseEvent evt, Hashtable value)
		{
			string room_id = (string) value["room_id"];
			// Tests the player's unlocked set rather than the event, so any ROOM_UNLOCKED event
			// fires this once the configured room is among the unlocked ids, even when the event
			// was raised for another room.
			if(GameMain.player_data.unlocked_location_id.ContainsKey(room_id))
			{
				GameMain.player_data.removeEventListener(ROOM_STATE.ROOM_UNLOCKED.ToString(), onRoomUnlockedTriggerHandler);
				gotoActivateState();
				acceptQuest();
			}
		}

		private void onRoomUnlockedTaskHandler(BaseEvent evt, Hashtable values)
		{
			string room_id = (string)values["room_id"];
			TaskEventData task = (TaskEventData)values["task"];
			// Same test as the trigger version, but this listener stays subscribed; later unlock
			// events reach onTaskComplete again and its completed-state guard keeps them from
			// counting twice.
			if(GameMain.player_data.unlocked_location_id.ContainsKey(room_id))
			{
				onTaskComplete(task);
			}
		}

		/// <summary>
		/// The counter is set to the number of tasks not yet completed on every call. With none
		/// open the quest goes to TASKS_COMPLETED before the loop.
		/// </summary>
		private void hookTasks(bool recheck = false)
		{
			// Example: four tasks of which one is already COMPLETED give a count of 3. Completed
			// tasks still get listeners in the loop below, but onTaskComplete ignores them.
			_task_total = _config.task_command_table.FindAll(t => t.task_state != TASK_STATE.COMPLETED).Count;
			if(_task_total == 0)
			{
				gotoTasksCompletedState();
			}
			else
			{
				QUEST_STATE state = QUEST_STATE.IN_PROGRESS;
				setState(state);
			}
			// Runs for every task. A TUTORIAL_MODE task with state 1 completes inside this loop,
			// and if it was the last open one the quest reaches TASKS_COMPLETED before the loop
			// ends.
			foreach (TaskEventData task in _config.task_command_table) {
				TASK_EVENT command = task.command;
				workTask(task, recheck);
			}
		}

		/// <summary>
		/// Keeps the event type, callback and dispatcher together because removeEventListener needs
		/// the same type and callback on the same dispatcher that was subscribed.
		/// </summary>
		private void storeEvent(string event_type, EventListenerDelegate listener, IEventDisptacher parent)
		{
			EventListenerData eventData;
			eventData = new EventListenerData();
			eventData._callback = listener;
			eventData._parent = parent;
			eventData._event_type = event_type;
			_task_event_hooks.Add(eventData);
		}

		private void clearTaskEvents()
		{
			// Unsubscribes each recorded pair on its own dispatcher. Several tasks with the same
			// command share one callback, so the same pair can appear more than once.
			foreach (EventListenerData td in _task_event_hooks) {
				IEventDisptacher  taskParent = td._parent;
				taskParent.removeEventListener(td._event_type, td._callback);
			}
		}

		private void workTask(TaskEventData task, bool recheck = false)
		{
			TASK_EVENT command = task.command;
			// Only NOT_STARTED moves to started; a task that is already started or completed keeps
			// its state, so hooking again does not reset progress.
			if(task.task_state == TASK_STATE.NOT_STARTED)
			{
				task.setStarted();
			}
			// Attributes are read by key, so a configured task lacking a key that its case needs
			// throws KeyNotFoundException at hook time.
			Dictionary<string,CommandAttributes> parameter = task.attributes;
			CommandAttributes commandAttributes;
			switch (command)
			{
				///FORENSIC ANALYZER TASK
				#region "ANALYZE_COMPLETE"
				case TASK_EVENT.ANALYZE_COMPLETE:
					commandAttributes = parameter["clue_item_id"];
					string clue_item_id = commandAttributes.value;	
					commandAttributes = parameter["analyze_state"];
					string analyze_state = commandAttributes.value;
					string clue_state = parameter["clue_state"].value;
					string for_warrant = parameter["for_warrant"].value;
					Hashtable analyzCompleteData = new Hashtable();
					analyzCompleteData["clue_item_id"] = clue_item_id;
					analyzCompleteData["analyze_state"] = analyze_state;
					analyzCompleteData["clue_state"] = clue_state;
					analyzCompleteData["for_warrant"] = for_warrant;
					analyzCompleteData["task"] = task;
					// Recorded before subscribing so clearTaskEvents can remove it later; every
					// subscribing case below follows the same store-then-subscribe pair.
					storeEvent(GUI_EVENT.ANALYZE_COMPLETE.ToString(), onAnalyzeCompleteHandler, Main.gui_manager);
					// case ANALYZE_COMPLETE		
					Main.gui_manager.addEventListener(GUI_EVENT.ANALYZE_COMPLETE.ToString(), onAnalyzeCompleteHandler, analyzCompleteData);
					break;
				#endregion
				#region "CLUES_MATCHED"
				case TASK_EVENT.CLUES_MATCHED:
				// Here clue_item_id and analyze_state each hold a comma separated pair;
				// onClueMatchCompleteHandler splits them and compares them in order.
				commandAttributes = parameter["clue_item_id"];
				string clue_item_id1 = commandAttributes.value;
				commandAttributes = parameter["analyze_state"];
				string analyze_state1 = commandAttributes.value;
				commandAttributes = parameter["state"];
				string state = commandAttributes.value;
				Hashtable hoClueData = new Hashtable();
				hoClueData["clue_item_id"] = clue_item_id1;
				hoClueData["analyze_state"] = analyze_state1;
				hoClueData["state"] = state;
				hoClueData["task"] = task;
				storeEvent(GUI_EVENT.CLUES_MATCH_ZOOM.ToString(), onClueMatchCompleteHandler, Main.gui_manager);
				Main.gui_manager.addEventListener(GUI_EVENT.CLUES_MATCH_ZOOM.ToString(), onClueMatchCompleteHandler, hoClueData);
				break;
				#endregion
				///POLICE HQ TASK
				#region "ENTER_ROOM"
				case TASK_EVENT.ENTER_ROOM:
				break;
				#endregion
				#region "ON_LOCATION_UNLOCKED"
				case TASK_EVENT.ON_LOCATION_UNLOCKED:
				string room_id = parameter["room_id"].value;
				Hashtable room_data = new Hashtable();
				room_data["room_id"] = room_id;
				room_data["task"] = task;
				storeEvent(ROOM_STATE.ROOM_UNLOCKED.ToString(), onRoomUnlockedTaskHandler, GameMain.player_data);
				GameMain.player_data.addEventListener(ROOM_STATE.ROOM_UNLOCKED.ToString(), onRoomUnlockedTaskHandler, room_data);
				break;
				#endregion
				///ALL GAME TASK
				#region "GAME_COMPLETE"
				case TASK_EVENT.GAME_COMPLETE:
				commandAttributes = parameter["game_id"];
				string game_id = commandAttributes.value;
				// Reuses the room_id local declared in the ON_LOCATION_UNLOCKED case; the handler
				// matches the current scene id and the game id from the event.
				room_id = parameter["room_id"].value;
				Hashtable taskData = new Hashtable();
				taskData["game_id"] = game_id;
				taskData["room_id"] = room_id;
				taskData["task"] = task;				
				storeEvent(ROOM_STATE.GAME_COMPLETE.ToString(), onGameWinTaskHandler, Main.scene_manager);
				Main.scene_manager.addEventListener(ROOM_STATE.GAME_COMPLETE.ToString(), onGameWinTaskHandler, taskData);
				break;
				#endregion
				#region "ON_ANALYZE_STATE"
				case TASK_EVENT.ON_ANALYZE_STATE:
				commandAttributes = parameter["clue_item_id"];
				string clue_item_id2 = commandAttributes.value;
				commandAttributes = parameter["analyze_state"];
				string analyze_state2 = commandAttributes.value;
				// requirement_id is matched later against the requirement that the event names,
				// looked up in the clue's own configuration.
				commandAttributes = parameter["requirement_id"];
				string requirement_id = commandAttributes.value;
				Hashtable analyze_state2Data = new Hashtable();
				analyze_state2Data["clue_item_id"] = clue_item_id2;
				analyze_state2Data["analyze_state"] = analyze_state2;
				analyze_state2Data["requirement_id"] = requirement_id;
				analyze_state2Data["task"] = task;
				storeEvent(GUI_EVENT.ON_ANALYZE_STATE.ToString(), onAnalyzeStateHandler, Main.gui_manager);
				Main.gui_manager.addEventListener(GUI_EVENT.ON_ANALYZE_STATE.ToString(), onAnalyzeStateHandler, analyze_state2Data);
				break;
				#endregion
				case TASK_EVENT.ON_ROOM_STATE:
				break;
				///GAME TASK
				#region "ON_DIALOG_COMPLETE"
				case TASK_EVENT.ON_DIALOG_COMPLETE:
				commandAttributes = parameter["dialog_id"];
				string dialog_id = commandAttributes.value;
				Hashtable on_dialog_complete_data = new Hashtable();
				on_dialog_complete_data["dialog_id"] = dialog_id;
				on_dialog_complete_data["task"] = task;
				storeEvent(DIALOGUE_EVENT.DIALOGUE_COMPLETE.ToString(), onDialogueComplete, Main.gui_manager);
				Main.gui_manager.addEventListener(DIALOGUE_EVENT.DIALOGUE_COMPLETE.ToString(), onDialogueComplete, on_dialog_complete_data);
				break;
				#endregion
				#region "ON_CUTSCENE_ANIM_PAUSE"
				case TASK_EVENT.ON_CUTSCENE_ANIM_PAUSE:
				commandAttributes = parameter["scene"];
				string scene = commandAttributes.value;
				Hashtable on_cinematic_paused_data = new Hashtable();
				on_cinematic_paused_data["scene"] = scene;
				on_cinematic_paused_data["task"] = task;
				storeEvent(SCENE_EVENT.SCENE_CINEMATIC_PAUSED.ToString(), onCinematicPaused, Main.scene_manager);
				Main.scene_manager.addEventListener(SCENE_EVENT.SCENE_CINEMATIC_PAUSED.ToString(), onCinematicPaused, on_cinematic_paused_data);
				break;
				#endregion
				#region TRANSITION_COMPLETE
				case TASK_EVENT.TRANSITION_COMPLETE:
				commandAttributes = parameter["type"];
				string type = commandAttributes.value;
				Hashtable transition_complete_data = new Hashtable();
				transition_complete_data["type"] = type;
				transition_complete_data["task"] = task;
				// onHoClueAnimComplete compares the event's TRANSITION_TYPE by name with this
				// "type" value, the same name SHOW_TRANSITION stores in the room's current_game.
				storeEvent(CUSTOM_EVENT.TRANSITION_COMPLETE.ToString(), onHoClueAnimComplete, Main.gui_manager);
				Main.gui_manager.addEventListener(CUSTOM_EVENT.TRANSITION_COMPLETE.ToString(), onHoClueAnimComplete, transition_complete_data);
				break;
				#endregion
				#region ON_ANALYZER_ANIM_STATE
				case TASK_EVENT.ON_ANALYZER_ANIM_STATE:
				commandAttributes = parameter["state"];
				string anim_state = commandAttributes.value;
				Hashtable anim_complete_task_data = new Hashtable();
				anim_complete_task_data["anim_state"] = anim_state;
				anim_complete_task_data["task"] = task;
				storeEvent(CUSTOM_EVENT.ANIM_COMPLETE.ToString(), onAnimCompleteTaskHandler, Main.scene_manager);
				Main.scene_manager.addEventListener(CUSTOM_EVENT.ANIM_COMPLETE.ToString(), onAnimCompleteTaskHandler, anim_complete_task_data);
				break;
				#endregion
				#region "ENTERED_ROOM"
				case TASK_EVENT.ENTERED_ROOM:
				commandAttributes = parameter["room_id"];
				room_id = commandAttributes.value;
				Hashtable entered_room_task_data = new Hashtable();
				entered_room_task_data["room_id"] = room_id;
				entered_room_task_data["task"] = task;
				storeEvent(ROOM_STATE.ENTERED_ROOM.ToString(), onEnteredRoomTaskHandler, Main.scene_manager);
				Main.scene_manager.addEventListener(ROOM_STATE.ENTERED_ROOM.ToString(), onEnteredRoomTaskHandler, entered_room_task_data);
				break;
				#endregion
				#region "ENTER_GAME"
			case TASK_EVENT.ENTER_GAME:
				Hashtable enter_game_task_data = new Hashtable();
				enter_game_task_data["task"] = task;
				// No filter is stored: the first ENTERED_GAME event raised by gui_manager
				// completes this task.
				storeEvent(ROOM_STATE.ENTERED_GAME.ToString(), onGameEnteretTaskHandler, Main.gui_manager);
				Main.gui_manager.addEventListener(ROOM_STATE.ENTERED_GAME.ToString(), onGameEnteretTaskHandler, enter_game_task_data);
				break;
				#endregion
			case TASK_EVENT.TUTORIAL_MODE:
				commandAttributes = parameter["state"];
				string game_state = commandAttributes.value;
				// Completes at once while hooking when the state is 1; any other number leaves the
				// task open, and a non-numeric value throws FormatException.
				if (Int32.Parse(game_state) == 1)
				{
					onTaskComplete(task);
				}
				break;
				#region "ON_CLICK"
				case TASK_EVENT.ON_CLICK:
				commandAttributes = parameter["instance"];
				string instance = commandAttributes.value;
				Hashtable on_click_task_data = new Hashtable();
				on_click_task_data["instance"] = instance;
				on_click_task_data["task"] = task;
				storeEvent(SCENE_EVENT.SCENE_ITEM_CLICKED.ToString(), onSceneItemClicked, Main.scene_manager);
				Main.scene_manager.addEventListener(SCENE_EVENT.SCENE_ITEM_CLICKED.ToString(), onSceneItemClicked, on_click_task_data);
				break;
				#endregion
				#region "ON_EVENT_COMPLETE"
				case TASK_EVENT.ON_EVENT_COMPLETE:
				commandAttributes = parameter["instance"];
				instance = commandAttributes.value;
				Hashtable event_complete_hashtable = new Hashtable();
				event_complete_hashtable["instance"] = instance;
				event_complete_hashtable["task"] = task;
				storeEvent(GUI_EVENT.EVENT_COMPLETE.ToString(), onLoadInstanceTaskHandler, Main.gui_manager);
				Main.gui_manager.addEventListener(GUI_EVENT.EVENT_COMPLETE.ToString(), onLoadInstanceTaskHandler, event_complete_hashtable);
				break;
				#endregion
				#region "LOCK_ANIM_COMPLETE"
				case TASK_EVENT.LOCK_ANIM_COMPLETE:
				commandAttributes = parameter["instance"];
				instance = commandAttributes.value;
				Hashtable lockAnimCompleteHashtable = new Hashtable();
				lockAnimCompleteHashtable["instance"] = instance;
				lockAnimCompleteHashtable["task"] = task;
				storeEvent(GUI_EVENT.LOCK_ANIMATION_COMPLETE.ToString(), onLockAnimCompleteTaskHandler, Main.gui_manager);
				Main.gui_manager.addEventListener(GUI_EVENT.LOCK_ANIMATION_COMPLETE.ToString(), onLockAnimCompleteTaskHandler, lockAnimCompleteHashtable);
				break;
				#endregion
				#region "ON_INTERACTIVE_CLICK"
				case TASK_EVENT.ON_INTERACTIVE_CLICK:
				commandAttributes = parameter["instance"];
				instance = commandAttributes.value;
				Hashtable door_open_task_data = new Hashtable();
				door_open_task_data["instance"] = instance;
				door_open_task_data["task"] = task;
				// Listens for SCENE_EVENT.ON_CLICK; the handler completes the task only when the
				// clicked instance name equals the configured one.
				storeEvent(SCENE_EVENT.ON_CLICK.ToString(), onDoorOpenedInstanceTaskHandler, Main.scene_manager);
				Main.scene_manager.addEventListener(SCENE_EVENT.ON_CLICK.ToString(), onDoorOpenedInstanceTaskHandler, door_open_task_data);
				break;
				#endregion
				#region "ON_EXIT_CLICKED"
				case TASK_EVENT.ON_EXIT_CLICKED:
				commandAttributes = parameter["room_state"];
				string room_state = commandAttributes.value;
				Hashtable on_exit_room_data = new Hashtable();
				on_exit_room_data["room_state"] = room_state;
				on_exit_room_data["task"] = task;
				storeEvent(ROOM_STATE.EXIT_DOOR_CLICKED.ToString(), onExitRoomTaskHandler, Main.scene_manager);
				Main.scene_manager.addEventListener(ROOM_STATE.EXIT_DOOR_CLICKED.ToString(), onExitRoomTaskHandler, on_exit_room_data);
				break;
				#endregion
				#region "PLAY_CUT_SCENE"
				case TASK_EVENT.PLAY_CUT_SCENE:
				Hashtable play_cut_scene_hashtable = new Hashtable();
				play_cut_scene_hashtable["task"] = task;
				// No filter is stored: any SCENE_CINEMATIC_COMPLETE event from scene_manager
				// completes this task.
				storeEvent(SCENE_EVENT.SCENE_CINEMATIC_COMPLETE.ToString(), onScenePlayedCinematic, Main.scene_manager);
				Main.scene_manager.addEventListener(SCENE_EVENT.SCENE_CINEMATIC_COMPLETE.ToString(), onScenePlayedCinematic, play_cut_scene_hashtable);
				break;
				#endregion
			default:
				break;
			}
	
		}

		private void onLockAnimCompleteTaskHandler(BaseEvent evt, Hashtable values)
		{	
			string item_value = (string)values["instance"];
			string _command_instance = (string)evt.arguments["instance"];
			TaskEventData task = (TaskEventData)values["task"];
			if(item_value == _command_instance)
			{
				onTaskComplete(task);
			}
		}

		private void onClueMatchCompleteHandler(BaseEvent evt, Hashtable values)
		{
			string hoValue = (string)values["clue_item_id"];
			// Example: clue_item_id "12,15" and analyze_state "2,3" match only an event with
			// clueID_1 "12", clueID_2 "15", clue1 "2" and clue2 "3". A value with fewer than two
			// parts throws IndexOutOfRangeException here.
			string[] hoValues = hoValue.Split(',');
			string analyzevalue = (string)values["analyze_state"];
			string[] analyzevalues = analyzevalue.Split(',');
			string clue_state = (string)values["state"];
			string instance1 = (string)evt.arguments["clueID_1"];
			string instance2 = (string)evt.arguments["clueID_2"];
			string clue1 = (string)evt.arguments["clue1"];
			string clue2 = (string)evt.arguments["clue2"];
			ClueMatchedStates state = (ClueMatchedStates)evt.arguments["state"];
			TaskEventData task = (TaskEventData)values["task"];
			// The order matters: the same two clues reported in reverse order do not match, and
			// the event's ClueMatchedStates must also have the configured name.
			if(hoValues[0] == instance1 && hoValues[1] == instance2&&analyzevalues[0]==clue1&&analyzevalues[1]==clue2&&clue_state== state.ToString())
			{
				onTaskComplete(task);
			}
		}

		private void onDoorOpenedInstanceTaskHandler(BaseEvent evt, Hashtable values)
		{	
			string value = (string)values["instance"];
			string _command_instance = (string)evt.arguments["instance"];
			TaskEventData task = (TaskEventData)values["task"];
			if(value == _command_instance)
			{
				onTaskComplete(task);
			}
		}

		private void onLoadInstanceTaskHandler(BaseEvent evt, Hashtable values)
		{	
			string value = (string)values["instance"];
			string _command_instance = (string)evt.arguments["instance"];
			TaskEventData task = (TaskEventData)values["task"];
			if(value == _command_instance)
			{
				onTaskComplete(task);
			}
		}

		private void onGameEnteretTaskHandler(BaseEvent evt, Hashtable values)
		{
			TaskEventData task = (TaskEventData)values["task"];
			onTaskComplete(task);
		}

		private void onExitRoomTaskHandler(BaseEvent evt, Hashtable values)
		{
			string exits_room_state = (string)values["room_state"];
			// Both sides are strings; the configured room_state must equal the one the exit door
			// event reports.
			string _command_instance = (string)evt.arguments["room_state"];
			TaskEventData task = (TaskEventData)values["task"];
			if(_command_instance.ToString() == exits_room_state)
			{
				onTaskComplete(task);
			}
		}

		private void onCinematicPaused(BaseEvent evt, Hashtable values)
		{
			string scene = (string)values["scene"];
			string _command_instance = (string)evt.arguments["scene"];
			TaskEventData task = (TaskEventData)values["task"];
			if(_command_instance.ToString() == scene)
			{
				onTaskComplete(task);
			}
		}

		private void onHoClueAnimComplete(BaseEvent evt, Hashtable values)
		{
			// The event carries an enum, not a string, so the comparison is between its name and
			// the configured text.
			TRANSITION_TYPE type = (TRANSITION_TYPE)evt.arguments["type"];
			string value = (string)values["type"];
			TaskEventData task = (TaskEventData)values["task"];
			if(type.ToString() == value)
			{
				// Before the task counts, player control is given back and the cut scene flag is
				// cleared.
				Main.main_canvas.enablePlayerController(true, true, true, false);
				Main.game_data.is_cut_scene_on = false;
				onTaskComplete(task);
			}
		}

		private void onAnimCompleteTaskHandler(BaseEvent evt, Hashtable values)
		{
			// Same name comparison as the transition handler, using ANALYZER_ANIM_STATE.
			ANALYZER_ANIM_STATE anim_state = (ANALYZER_ANIM_STATE)evt.arguments["anim_state"];
			string value = (string)values["anim_state"];
			TaskEventData task = (TaskEventData)values["task"];
			if(anim_state.ToString() == value)
			{
				onTaskComplete(task);
			}
		}

		private void onAnalyzeCompleteHandler(BaseEvent evt, Hashtable values)
		{
			TaskEventData task = (TaskEventData)values["task"];
			string task_clue_item_id = (string)values["clue_item_id"];
			string task_analyze_state = (string)values["analyze_state"];
			string task_clue_state = (string)values["clue_state"];
			string task_for_warrant = (string)values["for_warrant"];
			string _command_clue_item_id = (string)evt.arguments["clue_id"];
			// Only events for the configured clue go further; the clue's current configuration
			// then decides whether the expected analysis state was reached.
			if(task_clue_item_id == _command_clue_item_id)
			{
				Clue clue = GameMain.clue_manager.getClue(_command_clue_item_id);
				string analyzed_state = string.Empty;
				// The clue's own state, compared by name, must equal the task's clue_state before
				// the analysis state is looked at.
				if(task_clue_state == clue.config.state.ToString())
				{
					// The expected value depends on the category: the default category uses
					// analyzed_state, SUSPECT_AND_VICTIM uses analyzed_state for a warrant task
					// and analyze_char_state otherwise, and any other category leaves it empty.
					if(clue.config.category == default(CLUE_CATEGORY))
					{
						analyzed_state = clue.config.analyzed_state;
					}
					else if(clue.config.category == CLUE_CATEGORY.SUSPECT_AND_VICTIM)
					{
						if(task_for_warrant == "true")
						{
							analyzed_state = clue.config.analyzed_state;
						}
						else
						{
							analyzed_state = clue.config.analyze_char_state;
						}
					}
					// With an empty expected value, only a task whose analyze_state is also empty
					// completes.
					if(task_analyze_state == analyzed_state)
					{
						onTaskComplete(task);
					}
				}
			}
		}

		private void onAnalyzeStateHandler(BaseEvent evt, Hashtable values)
		{
			TaskEventData task = (TaskEventData)values["task"];
			string task_clue_item_id = (string)values["clue_item_id"];
			string task_requirement_id = (string)values["requirement_id"];
			string task_analyze_state = (string)values["analyze_state"];
			string _command_clue_item_id = (string)evt.arguments["clue_id"];
			string _command_requirement_id = (string)evt.arguments["requirement_id"];
			if(task_clue_item_id == _command_clue_item_id)
			{
				Clue clue = GameMain.clue_manager.getClue(_command_clue_item_id);
				Dictionary<string,ForensicRequirementConfig> requairmentItems = clue.config.required_items_to_analyze;
				// The requirement named in the event must exist in the clue's
				// required_items_to_analyze, otherwise the indexer throws KeyNotFoundException.
				ForensicRequirementConfig requirementItem = requairmentItems[_command_requirement_id];
				// Both the requirement id and the clue's current analyzed_state must match the
				// task's configured values.
				if(task_requirement_id == requirementItem.id && task_analyze_state == clue.config.analyzed_state)
				{
					onTaskComplete(task);
				}
			}
		}

		private void onScenePlayedCinematic(BaseEvent evt, Hashtable values)
		{
			TaskEventData task = (TaskEventData)values["task"];
			onTaskComplete(task);
		}

		/// <summary>
		/// Completes only when the clicked item is the configured instance. For "PL_CasePaper" it
		/// also turns the cut scene flag on and hides the named camera object. GameObject.Find
		/// returns null when that object is missing or inactive.
		/// </summary>
		private void onSceneItemClicked(BaseEvent evt, Hashtable values)
		{
			string _command_instance = (string)values["instance"];
			TaskEventData task = (TaskEventData)values["task"];
			// The clicked object's name from the event is compared with the instance stored when
			// the task was hooked.
			if((string)evt.arguments["instance_name"] == _command_instance)
			{
				if (_command_instance=="PL_CasePaper")
				{
					Main.game_data.is_cut_scene_on = true;
					GameObject police_cam = GameObject.Find("Cut_Sc-Police_Cam");
					police_cam.SetActive(false);
				}
				onTaskComplete(task);
			}
		}

		private void onGameWinTaskHandler(BaseEvent evt, Hashtable values)
		{
			string _game_id = (string)evt.arguments["game_id"];
			string _room_id = (string)values["room_id"];
			TaskEventData task = (TaskEventData)values["task"];
			string game_id = (string)values["game_id"];
			// The room check is done first; both the current scene and the game id from the event
			// must match.
			if((Int32.Parse(_room_id) == Main.scene_manager.current_scene.id) && (_game_id == game_id))
			{
				onTaskComplete(task);
			}
		}

		/// <summary>
		/// Marks clue "100" as printed and saves it when the entered room is the task's room (or
		/// the task takes "ANY"). The "2" branch picks the same id.
		/// </summary>
		private void onEnteredRoomTaskHandler(BaseEvent evt, Hashtable values)
		{
			string room_id = (string)values["room_id"];
			TaskEventData task = (TaskEventData)values["task"];
			string id = "100";
			if(room_id == "2")
			{
				id = "100";
			}
			// The "ANY" test comes first, so Int32.Parse only ever sees a numeric room id; with no
			// current scene nothing in this handler runs.
			if(Main.scene_manager.current_scene != null && (room_id == "ANY" || Int32.Parse(room_id) == Main.scene_manager.current_scene.id))
			{
				Clue clue = GameMain.clue_manager.getClue(id);
				clue.config.state = ANALYZE_STATE.CLUE_PRINTED;
				clue.saveUserData();
			}
			// Completion follows the same room rule as the clue update above: "ANY" completes in
			// every room, a numeric id only in that scene.
			if(Main.scene_manager.current_scene != null)
			{
				if(room_id != "ANY")
				{
					if(Int32.Parse(room_id) == Main.scene_manager.current_scene.id)
					{
						onTaskComplete(task);
					}
				}
				else
				{
					onTaskComplete(task);

				}
			}
		}

		/// <summary>
		/// Re-announces the unchanged state so listeners can refresh.
		/// </summary>
		private void onTaskUpdated()
		{
			
			onStateChanged();
		}

		private void onTaskComplete(TaskEventData task)
		{
			// Each task counts once: repeated events, duplicate listeners and completed tasks that
			// were hooked again all stop here.
			if(task.task_state != TASK_STATE.COMPLETED)
			{
				task.setCompleted();
				// Example: with 3 open tasks the first two completions leave 2 and then 1 and only
				// re-announce IN_PROGRESS; the third reaches 0 and moves the quest on.
				_task_total = _task_total-1;
				if(_task_total == 0)
				{
					gotoTasksCompletedState();
				}
				else
				{
					onStateChanged();
				}
			}
		}

		/// <summary>
		/// Goes through gotoState rather than setState so the TASKS_COMPLETED case runs
		/// onTasksCompleted.
		/// </summary>
		private void gotoTasksCompletedState()
		{
			gotoState(QUEST_STATE.TASKS_COMPLETED);
		}

		private void onTasksCompleted()
		{
			setState(QUEST_STATE.TASKS_COMPLETED);
		}

		/// <summary>
		/// Called by the owner once the tasks are done. Actions run in table order while the task
		/// listeners are still subscribed; then those listeners are removed and the quest is
		/// completed or reset.
		/// </summary>
		public void executeAction()
		{
			foreach (ActionCommandData command in _config.action_command_table) {
				ACTION_COMMAND actio_command = command.command;
				Dictionary<string,CommandAttributes> parameter = command.attributes;
				workAction(actio_command, parameter);
			}
			// Must come before onExecuteAction, which may send the quest back to STARTED; after
			// that a later start subscribes triggers afresh instead of stacking on old task
			// listeners.
			clearTaskEvents();
			onExecuteAction();
		}

		private void workAction(ACTION_COMMAND command, Dictionary<string,CommandAttributes> attribute_list)
		{
			CommandAttributes commandAttributes;
			Dictionary<string,SceneConfig> room_scene;
			// Room configurations are looked up here by room id as a string; the cases that use it
			// skip rooms that are not in the cache.
			room_scene = GameMain.game_resource_cache.room_scene_cache;
			string current_room_id;
			switch (command)
			{
				#region "START_QUEST_PACK"
				case ACTION_COMMAND.START_QUEST_PACK:
					commandAttributes = attribute_list["id"];
					string id = commandAttributes.value;
					startQuestPack(id);
				break;
				#endregion
				#region "SET_ANALYZE_STATE"
				case ACTION_COMMAND.SET_ANALYZE_STATE:
				commandAttributes = attribute_list["clue_item_id"];
				string clue_item_id1 = commandAttributes.value;

				commandAttributes = attribute_list["analyze_state"];
				string analyze_state1 = commandAttributes.value;
				// The print order is recorded before the clue's configuration changes.
				GameMain.player_data.saveCLuePrintOrder(clue_item_id1);
				Clue clue = GameMain.clue_manager.getClue(clue_item_id1);
				if(clue.config.category == CLUE_CATEGORY.SUSPECT_AND_VICTIM)
				{
					clue.config.analyze_char_state = analyze_state1;
					// For SUSPECT_AND_VICTIM clues analyzed_state works as a counter, so "2"
					// becomes "3", and the configured value goes to analyze_char_state; a
					// non-numeric analyzed_state throws FormatException. onAnalyzeCompleteHandler
					// reads these two fields back.
					int analyzeCount = Int32.Parse(clue.config.analyzed_state) + 1;
					clue.config.analyzed_state = analyzeCount.ToString();
					clue.config.state = ANALYZE_STATE.PRINTING_CLUE;
					clue.saveUserData();
					// Only this category builds a result node after saving.
					GameMain.clue_manager.generateResultNode(clue.config);
				}
				else
				{
					clue.config.analyzed_state = analyze_state1;
					clue.config.state = ANALYZE_STATE.PRINTING_CLUE;
					clue.saveUserData();
				}
				break;
				#endregion
				#region "ISSUE_WARRANT"
				case ACTION_COMMAND.ISSUE_WARRANT:
					commandAttributes = attribute_list["clue_item_id"];
					string clue_item_id2 = commandAttributes.value;
				// The suspect id is stored before the warrant UI opens.
				GameMain.player_data.suspect_guilty_id = clue_item_id2;
				Main.gui_manager.onInvokeShowWarrantUI();
				break;
				#endregion
				#region "DO_NOT_SELF_COMPLETE"
				case ACTION_COMMAND.DO_NOT_SELF_COMPLETE:
				// Only sets the flag; onExecuteAction reads it after every action in the table has
				// run, whatever its position in the table.
				_do_not_complete = true;
				break;
				#endregion
				#region "SHOW_GAME_END_ANIMATION"
			case ACTION_COMMAND.SHOW_GAME_END_ANIMATION:
				Main.gui_manager.onInvokeShowGameEndAnimation();
				break;
				#endregion
				#region "SET_CLUE_TUTORIAL"
			case ACTION_COMMAND.SET_CLUE_TUTORIAL:
				string clueTutorialState = attribute_list["state"].value;
				GameMain.player_data.is_tutorial_clue_collected = clueTutorialState;
				break;
				#endregion
				#region "SET_QUEST_COMPLETE"
			case ACTION_COMMAND.SET_QUEST_COMPLETE:
				commandAttributes = attribute_list["id"];
				string quest_id = commandAttributes.value;
				Quest quest = GameMain.quest_manager.findQuestId(quest_id);
				// Changes a different quest. That quest's setState refuses the request only if its
				// saved state is higher, and otherwise announces QUEST_COMPLETED to that quest's
				// own listeners.
				quest.setState(QUEST_STATE.QUEST_COMPLETED);
				break;
				#endregion
			case ACTION_COMMAND.SHOW_AD_OR_BUY_POPUP:
				commandAttributes = attribute_list["id"];
				string adsPopupKey = commandAttributes.value;
				Debug.Log("Quest.cs called GameMain.player_data.isPurchased = " + GameMain.player_data.isPurchased);
				// The popup shows only while the player data does not say "1" and the PURCHASED
				// preference is 0; PlayerPrefs.GetInt returns 0 when the key has never been set.
				if (GameMain.player_data.isPurchased != "1" && PlayerPrefs.GetInt("PURCHASED")==0)
				{
					Debug.Log("**********************SHOW AD OR BUY FULL GAME POPUP********************");
					Main.main_canvas.enablePlayerController(false, false, false, false);
					Main.game_data.is_cut_scene_on = true;
					Main.gui_manager.showUIScreen(Screens.AdsBuyScreen, true, true);
					// The popup text is looked up by the configured id in UItext.UI_TEXT.
					Main.gui_manager.onInvokeSetAdsBuypopupText(UItext.UI_TEXT[adsPopupKey]);
				}
				else
				{
					Debug.Log("**********************GAME ALREADY BOUGHT - DON'T SHOW AD OR BUY FULL GAME POPUP********************");
				}
				break;
			case ACTION_COMMAND.MATCH_CLUES:
				commandAttributes = attribute_list["clue_item_id"];
				string hoValue = commandAttributes.value;
				// Both attributes need two comma separated parts; they are passed in the order
				// first id, first state, second id, second state.
				string[] hoValues = hoValue.Split(',');
				commandAttributes = attribute_list["analyze_state"];
				string analyzevalue = commandAttributes.value;
				string[] analyzevalues = analyzevalue.Split(',');
				Main.gui_manager.onInvokeShowCluesMatchedUI (hoValues[0].ToString(),analyzevalues[0].ToString(),hoValues[1].ToString(),analyzevalues[1].ToString ());
				break;
				#region "SET_ROOM_STATE"
				case ACTION_COMMAND.SET_ROOM_STATE:
				commandAttributes = attribute_list["room_id"];
				string room_id = commandAttributes.value;
				commandAttributes = attribute_list["state"];
				string room_state = commandAttributes.value;
				commandAttributes = attribute_list["game_id"];
				string game_id = commandAttributes.value;
				// Rooms missing from the cache are skipped silently. A cached room gets its new
				// state both in the cache and in the scene XML, and the room being played takes
				// it up at once.
				if(room_scene.ContainsKey(room_id))
				{
					room_scene[room_id].state = room_state;
					room_scene[room_id].current_game = game_id;
					GameMain.game_resource_cache.room_scene_cache[room_id] = room_scene[room_id];
					Main.scene_manager.setSceneStatusInXml(room_scene[room_id]);
					if(Main.scene_manager.current_scene != null && Main.scene_manager.current_scene.id.ToString() == room_id)
					{
						// Enum.Parse throws ArgumentException if the configured state is not a
						// ROOM_STATE name.
						Main.scene_manager.current_scene.current_room_state = (ROOM_STATE)Enum.Parse(typeof(ROOM_STATE), room_state);
						Main.scene_manager.current_scene.setCurrentHiddenObjectActive();
					}
				}
				break;
				#endregion
				#region "SHOW_DIALOG"
				case ACTION_COMMAND.SHOW_DIALOG:
				commandAttributes = attribute_list["dialog_id"];
				string dialog_id = commandAttributes.value;
				Main.game_data.showDialogue(dialog_id);
				break;
				#endregion
				#region "CHANGE_CLUE_PREVIOUS_STATE"
				case ACTION_COMMAND.CHANGE_CLUE_PREVIOUS_STATE:
				commandAttributes = attribute_list["clue_item_id"];
				string clue_item_id = commandAttributes.value;
				commandAttributes = attribute_list["clue_state"];
				string clue_state = commandAttributes.value;
				commandAttributes = attribute_list["analyze_state"];
				string anal_state = commandAttributes.value;
				// clue_state must be an ANALYZE_STATE name or Enum.Parse throws; the GUI gets the
				// clue id, the analysis state and the parsed clue state.
				Main.gui_manager.updateClueItemState(clue_item_id, anal_state, (ANALYZE_STATE)Enum.Parse(typeof(ANALYZE_STATE), clue_state));
				if(clue_state == ANALYZE_STATE.CLUE_PRINTED.ToString())
				{
					// A clue moved back to CLUE_PRINTED is also reported as analysed, with "1" as
					// the second argument.
					Main.gui_manager.onAnalyzeComplete(clue_item_id, "1");
				}
				break;
				#endregion
				#region "DISABLE_UI"
				case ACTION_COMMAND.DISABLE_UI:
				commandAttributes = attribute_list["instance"];
				string diable_instance = commandAttributes.value;
				string[] diable_instances = diable_instance.Split(',');
				List<GameObject> diable_instaces = new List<GameObject>();
				// GameObject.Find only finds active objects and returns null otherwise, and each
				// result is added as it is, so the list keeps one entry per name in the given
				// order.
				for (int i = 0; i < diable_instances.Length; i++) {
					GameObject temp_instance = GameObject.Find(diable_instances[i]);
					diable_instaces.Add(temp_instance);
				}
				Main.gui_manager.onInvokeDisableUi(diable_instaces);
				break;
				#endregion
				#region "ENABLE_UI"
				case ACTION_COMMAND.ENABLE_UI:
				commandAttributes = attribute_list["instance"];
				string enable_instance = commandAttributes.value;
				string[] enable_instances = enable_instance.Split(',');
				List<GameObject> enable_instaces = new List<GameObject>();
				// Same lookup as DISABLE_UI; an object that is currently inactive comes back as
				// null.
				for (int i = 0; i < enable_instances.Length; i++) {
					GameObject temp_instance = GameObject.Find(enable_instances[i]);
					enable_instaces.Add(temp_instance);
				}
				Main.gui_manager.onInvokeEnableUi(enable_instaces);
				break;
				#endregion
				#region "SET_NEXT_TUTORIAL_LOCATION"
			case ACTION_COMMAND.SET_NEXT_TUTORIAL_LOCATION:
				commandAttributes = attribute_list["instance"];
				string next_location = commandAttributes.value;
				GameMain.player_data.next_tutorial_location = next_location;
				break;
				#endregion
				#region "LOCATION_TUTORIAL"
				case ACTION_COMMAND.LOCATION_TUTORIAL:
				commandAttributes = attribute_list["instance"];
				string show_instance = commandAttributes.value;
				GameMain.player_data.is_tutorial_location_on = show_instance;
				break;
				#endregion
				#region "SHOW_GLOW"
				case ACTION_COMMAND.SHOW_GLOW:
				commandAttributes = attribute_list["instance"];
				string show_instances = commandAttributes.value;
				string screen = attribute_list["ui"].value;	
				string show = attribute_list["show"].value;					
			// Only the Analyzer and Tablet screens react; any other ui value does nothing.
			// Boolean.Parse accepts "true" or "false" in any letter case and throws on anything
			// else.
			if(screen == Screens.Analyzer.ToString())
			{
				Main.gui_manager.onInvokeAnalyzerForensicAnimation(Boolean.Parse(show));
			}
			else if(screen == Screens.Tablet.ToString())
			{
				Main.gui_manager.onInvokeGlowTabletForensicAnimation(Boolean.Parse(show));
			}
				break;
				#endregion
				#region "UNLOCK_ITEM"
				case ACTION_COMMAND.UNLOCK_ITEM:
				commandAttributes = attribute_list["instance"];
				string unlock_ins = commandAttributes.value;
				commandAttributes = attribute_list["room_id"];
				string unlock_id = commandAttributes.value;
				string unlock = attribute_list["enable"].value;
				// "enable" true means unlocked, so the lock state passed to setItemLockState for a
				// cached room is its negation.
				Boolean toLock = Boolean.Parse(unlock);
				GameObject unlock_item;
				if(room_scene.ContainsKey(unlock_id))
				{
					Main.scene_manager.setItemLockState(room_scene[unlock_id], unlock_ins, !toLock);
				}
				// Colliders are toggled only when the item's room is the one being played; the
				// comparison below uses the exact lowercase strings.
				if(Main.scene_manager.current_scene.id == Int32.Parse(unlock_id))
				{
					unlock_item = GameObject.Find(unlock_ins);
					if(unlock_item != null && unlock=="false")
					{
						// A MeshCollider is preferred; the BoxCollider is only used when the
						// object has no MeshCollider.
						if(unlock_item.GetComponent<MeshCollider>()!= null)
						{
							unlock_item.GetComponent<MeshCollider>().enabled=false;
						}
						else if(unlock_item.GetComponent<BoxCollider>()!= null)
						{
							unlock_item.GetComponent<BoxCollider>().enabled=false;
						}
					}
					else if(unlock_item != null && unlock=="true")
					{
						if(unlock_item.GetComponent<MeshCollider>()!= null)
						{
							unlock_item.GetComponent<MeshCollider>().enabled=true;
						}
						else if(unlock_item.GetComponent<BoxCollider>()!= null)
						{
							unlock_item.GetComponent<BoxCollider>().enabled=true;
						}
					}
				}
				break;
				#endregion
				#region "HIDE_HUD"
				case ACTION_COMMAND.HIDE_HUD:
				string hud_instance = attribute_list["show"].value;
				// A "show" value of "true" hides the HUD; any other value shows it and re-enables
				// the player controller with all four flags on.
				if(hud_instance == "true")
				{
					Main.gui_manager.hideUIScreen(Screens.HUD, string.Empty);
				}
				else
				{
					Main.gui_manager.showUIScreen(Screens.HUD, true, true);	
					Main.main_canvas.enablePlayerController(true, true, true, true);
				}
				break;
				#endregion
				#region "RESUME_CLUE_END_ANIMATION"
				case ACTION_COMMAND.RESUME_CLUE_END_ANIMATION:
				hud_instance = attribute_list["show"].value;
				// Resumes the clue match animation only for "true"; other values do nothing.
				if(hud_instance == "true")
				{
					Main.gui_manager.onInvokeResumeClueMatchAnim();
				}
				break;
				#endregion
				#region "SHOW_ARROW"
				case ACTION_COMMAND.SHOW_ARROW:
				string point_to = attribute_list["point_to"].value;
				string arrow_type = attribute_list["type"].value;
				if(arrow_type != "ui_2d")
				{
					Main.scene_manager.current_scene.getGameObjectPosition(point_to);
				}
				else
				{
					// 2D arrows always point left with the fixed value 11f; other types only ask
					// the current scene about the named object.
					Main.instance.createSprite.ShowArrow(point_to, ArrowDirection.Left, 11f);
					Debug.Log(point_to);
				}
				break;
				#endregion
				#region "HIDE_SPOTLIGHT"
				case ACTION_COMMAND.HIDE_SPOTLIGHT:
				Main.instance.createSprite.RemoveSpotLight();
				break;
				#endregion
				#region "SHOW_SPOTLIGHT"
				case ACTION_COMMAND.SHOW_SPOTLIGHT:
				point_to = attribute_list["point_to"].value;
				string spotlight_type = attribute_list["type"].value;
				// Only the "ui_2d" type shows a spotlight; for the police station button a GUI
				// instance is loaded first.
				if(spotlight_type == "ui_2d")
				{
					if(point_to == "Police Station Button")
					{
						Main.gui_manager.onLoadGuiInstance("POLICE_SHOW_SPOT_LIGHT", string.Empty);
					}
					Main.instance.createSprite.ShowSpotLight(point_to);
				}
				break;
				#endregion
				#region "ADD_TO_LOG"
				case ACTION_COMMAND.ADD_TO_LOG:
				string log_id = attribute_list["log_id"].value;
				Main.gui_manager.onInvokeAddToLogBook(log_id);
				break;
				#endregion
				#region "SHOW_TRANSITION"
				case ACTION_COMMAND.SHOW_TRANSITION:
				string transition_type = attribute_list["type"].value; 
				current_room_id = Main.scene_manager.current_scene.id.ToString();
				if(room_scene.ContainsKey(current_room_id))
				{
					// The current room is marked as showing a transition and the transition type
					// is kept in current_game, where a TRANSITION_COMPLETE task can match it.
					room_scene[current_room_id].state = ROOM_STATE.SHOW_TRANSITION.ToString();
					room_scene[current_room_id].current_game = transition_type;
					GameMain.game_resource_cache.room_scene_cache[current_room_id] = room_scene[current_room_id];
					if(transition_type == TRANSITION_TYPE.HO_TO_CLUE_TRANSITION.ToString())
					{
						// Only the HO_TO_CLUE_TRANSITION type opens a transition in the GUI; other
						// types only update the cache.
						Main.gui_manager.onInvokeShowHoToClueTransition();
					}
				}
				break;
				#endregion
				#region "ENABLE_EXIT_DOOR"
				case ACTION_COMMAND.ENABLE_EXIT_DOOR:
				string e_room_id = attribute_list["room_id"].value;
				// The exit door is enabled only when the player is in the configured room.
				if(Main.scene_manager.current_scene.scene_config.id == Int32.Parse(e_room_id))
				{
					Main.scene_manager.current_scene.enableExitDoor();
				}
				break;
				#endregion
				#region "UNLOCK_LOCATION"
				case ACTION_COMMAND.UNLOCK_LOCATION:
				string unlock_loc_id = attribute_list["room_id"].value;
				// ON_LOCATION_UNLOCKED triggers and tasks test unlocked_location_id on the player
				// data afterwards.
				GameMain.player_data.unlockLocationOnMap(unlock_loc_id);
				break;
				#endregion
				#region "ENABLE_PLAYER"
				case ACTION_COMMAND.ENABLE_PLAYER:
				break;
				#endregion
				#region "DISABLE_3D"
			case ACTION_COMMAND.DISABLE_3D:
				// DISABLE_3D and ENABLE_3D only toggle the cut scene flag that other handlers also
				// set and clear.
				Main.game_data.is_cut_scene_on = true;
				break;
				#endregion
				#region "ENABLE_3D"
			case ACTION_COMMAND.ENABLE_3D:
				Main.game_data.is_cut_scene_on = false;
				break;
				#endregion
				#region "LOOK_AT_THE_DOOR"
				case ACTION_COMMAND.LOOK_AT_THE_DOOR:
				Main.gui_manager.onAnimStateChanged(ANALYZER_ANIM_STATE.ZOOM_OUT_TO_DOOR);
				break;
				#endregion
				#region "LOAD_SCENE"
				case ACTION_COMMAND.LOAD_SCENE:
				Main.gui_manager.onInvokeRenderPoliceScene();
				break;
				#endregion
				#region "OPEN_NOTICE_BOARD"
				case ACTION_COMMAND.OPEN_NOTICE_BOARD:
				Main.gui_manager.onInvokegoToNoticeBoard(null);
				break;
				#endregion
				#region "PRINT_CLUE"
				case ACTION_COMMAND.PRINT_CLUE:
				Main.gui_manager.onInvokegoToNoticeBoardToPrintClue();
				break;
				#endregion
				#region "NOTICE_BOARD_TO_POLICE_STATION"
				case ACTION_COMMAND.NOTICE_BOARD_TO_POLICE_STATION:
				Main.gui_manager.onInvokegoToNoticeBoard(null);
				break;
				#endregion
				#region "LOCK_MOUSE_CONTROL"
				case ACTION_COMMAND.LOCK_MOUSE_CONTROL:
				Main.main_canvas.enablePlayerController(false, false, false, false);
				break;
				#endregion
				#region "UNLOCK_MOUSE_CONTROL"
				case ACTION_COMMAND.UNLOCK_MOUSE_CONTROL:
				// Player control stays off while the player and camera go back to their spawn
				// position and rotation, the arrow is removed and the CasePaper screen is shown.
				Main.main_canvas.enablePlayerController(false, false, false, false);
				Main.main_canvas.resetPlayer();
				Main.main_canvas.resetCamera();
				Main.main_canvas.setPlayerinitialPosition(Main.main_canvas.getPlayerSpawnPosition());
				Main.main_canvas.setPlayerSpawnRotation(Main.main_canvas.getPlayerSpawnRotation());
				Main.instance.createSprite.RemoveArrow();
				Main.gui_manager.showUIScreen(Screens.CasePaper, true, true);
				break;
				#endregion
			default:
				break;
			}
		}

		/// <summary>
		/// Listener-shaped helper that shows the dialogue whose id was stored in the listener's
		/// values.
		/// </summary>
		private void showDialogAfterEvent(BaseEvent evt, Hashtable values)
		{
			string dialog_id = (string)values["dialog_id"];				
			Main.game_data.showDialogue(dialog_id);
		}

		private void onDialogueComplete(BaseEvent evt, Hashtable values)
		{
			// The dialogue scene is disabled on every DIALOGUE_COMPLETE event, whether or not its
			// id matches this task.
			GameMain.dialogue_scene.enabled = false;
			string _command_dialog_id = (string)evt.arguments["dialog_id"];
			string dialog_id = (string)values["dialog_id"];
			TaskEventData task = (TaskEventData)values["task"];
			if(_command_dialog_id == dialog_id)
			{
				// Finishing dialogue "103" also sets the call_tablet_open flag before the task
				// counts.
				if(dialog_id == "103")
				{
					GameMain.call_tablet_open = true;
				}
				Debug.Log("GameMain.call_tablet_open ----> " + GameMain.call_tablet_open);
				onTaskComplete(task);
			}
		}

		private void onDialogueCompletetTrigger(BaseEvent evt, Hashtable values)
		{
			// Disabled on every DIALOGUE_COMPLETE event, as in the task handler.
			GameMain.dialogue_scene.enabled = false;
			string _command_dialog_id = (string)evt.arguments["dialog_id"];
			string dialog_id = (string)values["dialog_id"];
			if(_command_dialog_id == dialog_id)
			{
				// Unlike the other triggers this skips gotoActivateState, so the quest goes from
				// STARTED to IN_PROGRESS without announcing the waiting state.
				acceptQuest();
				Main.gui_manager.removeEventListener(DIALOGUE_EVENT.DIALOGUE_COMPLETE.ToString(), onDialogueCompletetTrigger);
			}
		}

		private void onExecuteAction()
		{
			// Without the flag the quest ends at QUEST_COMPLETED; with it, the quest goes back to
			// STARTED.
			if(!do_not_complete)
			{
				setState(QUEST_STATE.QUEST_COMPLETED);
			}
			else
			{
				QUEST_STATE state = QUEST_STATE.STARTED;
				// Lowered first because setState refuses any state below _saved_state; afterwards
				// a start call reaches checkOpenTask again.
				_saved_state = state;
				setState(state);
			}
		}

		#endregion

		#region IEventDispatcherMethods

		/// <summary>
		/// Outside code subscribes here to follow this quest's STATE_CHANGED events; the dispatcher
		/// was created with this quest as its owner.
		/// </summary>
		public void addEventListener(string type, EventListenerDelegate listener, Hashtable values = null)
		{
			_event_dispatcher.addEventListener(type, listener, values);
		}
		
		public void dispatchEvent(BaseEvent evt)
		{
			_event_dispatcher.dispatchEvent(evt);
		}
		
		public void clearListeners()
		{
			_event_dispatcher.clearListeners();
		}
		
		public void removeEventListener(string type, EventListenerDelegate listener)
		{
			_event_dispatcher.removeEventListener(type, listener);
		}

		#endregion

	}
}
