/*
 * Collects a quest's setup in three tables: ordered lists of task and action entries, filled by
 * addTask and addAction, and trigger key-value pairs grouped per event by addTriggers. All tables
 * start empty in the constructor and are returned by reference, so callers can read them and also
 * change them. Actions count as automatic only after setAutoExecuteActions is called; the flag
 * starts false and nothing here clears it.
 */
using System.Collections.Generic;
namespace Assets.Scripts.Com.Cyvalio.Game.QuestCore{
	public class QuestConfig{
		
		private List<TaskEventData> _task_command_table;
		private List<ActionCommandData> _action_command_table;
		private Dictionary<TRIGGER_EVENTS, Dictionary<string, string>> _trigger_command_table;
		private bool _execute_actions_auto;
		private string _name;
		private string _id;
		/// <summary>
		/// Set from outside through index and defaults to 0.
		/// </summary>
		private int _gui_index;

		public QuestConfig(string name,string id){
		
			_id = id;
			_name = name;
			_task_command_table = new List<TaskEventData>();
			_action_command_table = new List<ActionCommandData>();
			_trigger_command_table = new Dictionary<TRIGGER_EVENTS, Dictionary<string, string>>();
		
		}

		public int index{ get{ return _gui_index; } set{ _gui_index = value; } }
		public string id{get{ return _id; }}
		public string name{get{ return _name; }}
		public bool auto_execute_actions{ get { return _execute_actions_auto; } }
		public List<TaskEventData> task_command_table { get { return _task_command_table; } }
		public List<ActionCommandData> action_command_table { get { return _action_command_table; } }
		public Dictionary<TRIGGER_EVENTS, Dictionary<string, string>> trigger_command_table { get { return _trigger_command_table; } }

		/// <summary>
		/// Triggers are grouped by event type; a repeated key under the same event makes Add throw,
		/// and the event's triggers added before it stay in the table.
		/// </summary>
		public void addTriggers(TRIGGER_EVENTS triggers, string key, string value){

			// A new dictionary is used only when the event has no entry yet; otherwise the
			// existing one is extended in place.
			Dictionary<string, string> trig_command = new Dictionary<string, string>();
			if (_trigger_command_table.ContainsKey (triggers)) {
			
				trig_command = _trigger_command_table [triggers];
			
			}
			trig_command.Add (key, value);
			// Needed for an event's first trigger; for later ones it stores the same dictionary
			// again.
			_trigger_command_table [triggers] = trig_command;

		}

		public void addTask(TASK_EVENT action, Dictionary<string,CommandAttributes> attr_list){

			TaskEventData task_command = new TaskEventData(action , attr_list);
			_task_command_table.Add(task_command);

		}

		public void addAction(ACTION_COMMAND action, Dictionary<string,CommandAttributes> attr_list){

			ActionCommandData action_command = new ActionCommandData(action , attr_list);
			_action_command_table.Add(action_command);

		}

		public void setAutoExecuteActions(){ _execute_actions_auto = true; }

	}
}
