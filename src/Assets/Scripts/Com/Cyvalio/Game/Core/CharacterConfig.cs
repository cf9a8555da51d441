/*
 * Holds a character's id, label and instance name. All three are set once in the constructor and
 * exposed through read-only properties.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Core
{
	public class CharacterConfig
	{
		private string _id;
		private string _label;
		private string _instance_name;

		public CharacterConfig (string id,string label,string instance_name)
		{

			this._id=id;
			this._label=label;
			this._instance_name=instance_name;
		}

		public string id{
			get{
				return this._id;
			}
			
		}
		
		public string label{
			get{
				return this._label;
			}
		}
		
		public string instance_name{
			get{
				return this._instance_name;
			}
		}
	}
}
