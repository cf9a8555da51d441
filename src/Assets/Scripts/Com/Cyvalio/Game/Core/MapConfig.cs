/*
 * Holds a map's id, label and instance name. They are set once in the constructor and only read
 * afterwards.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Core
{
	public class MapConfig
	{
		private string _id;
		private string _label;
		private string _instance_name;


		public MapConfig (string id,string label,string instance_name)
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
