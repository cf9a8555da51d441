/*
 * Holds one dialogue line: its id, the speaker, the text, the id of the line that plays next, and
 * a type. Every value is read-only except the text.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Core
{
	public class DialogueConfig
	{
		private string _id;
		private string _character;
		private string _text;
		/// <summary>
		/// Kept as a string, but DialogueScene parses it as an integer, and "0" marks the end of a
		/// chain.
		/// </summary>
		private string _play_next_dialogue_id;
		private string _type;

		public DialogueConfig(string id,string charater,string text,string next_dialogue_id,string type){
			this._id=id;
			this._text=text;
			this._character=charater;
			this._play_next_dialogue_id=next_dialogue_id;
			this._type=type;
		}


		public string id{
			get{
				return this._id;
			}

		}

		public string character{
			get{
				return this._character;
			}
			
		}

		public string text{
			get{
				return this._text;
			}
			// The text is writable so that placeholders can be replaced in place. Any holder of
			// this instance sees the change.
			set{
				this._text=value;
			}
			
		}

		public string play_next_dialogue_id{
			get{
				return this._play_next_dialogue_id;
			}
			
		}
		public string type{
			get{
				return this._type;
			}
			
		}																					
	}
}
