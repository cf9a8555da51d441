/*
 * Holds one action command together with its named attributes; QuestConfig.addAction builds each
 * one and appends it to the quest's action table.
 */
using System.Collections.Generic;
namespace Assets.Scripts.Com.Cyvalio.Game.QuestCore {
	public class ActionCommandData{

		private ACTION_COMMAND _command;
		private Dictionary<string,CommandAttributes> _attributes;

		public ActionCommandData(ACTION_COMMAND command, Dictionary<string,CommandAttributes> attributes){
		
			_command = command;
			_attributes = attributes;
		
		}
		public ACTION_COMMAND command { get { return _command; } }
		public Dictionary<string,CommandAttributes> attributes { get { return _attributes; } }
	}
}
