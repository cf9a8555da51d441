/*
 * Pairs a task event with its named attributes and tracks its progress, starting at INIT; the
 * setters move it to STARTED, IN_PROGRESS or COMPLETED in any order, without checks.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Assets.Scripts.Com.Cyvalio.Game.QuestCore {
	public class TaskEventData{

		private TASK_EVENT _event;
		private Dictionary<string,CommandAttributes> _attributes;
		/// <summary>
		/// Changes only through the three setters below.
		/// </summary>
		private TASK_STATE _state;

		public TaskEventData(TASK_EVENT t_event, Dictionary<string,CommandAttributes> attributes){

			_state = TASK_STATE.INIT;
			_event = t_event;
			_attributes = attributes;
		
		}

		public TASK_EVENT command{ get { return _event; } }
		public Dictionary<string,CommandAttributes> attributes{ get { return _attributes; } }
		public TASK_STATE task_state{ get { return _state; } }

		public void setCompleted(){ _state = TASK_STATE.COMPLETED; }
		public void setStarted(){ _state = TASK_STATE.STARTED; }
		public void setInProgress(){ _state = TASK_STATE.IN_PROGRESS; }
	}
}
