/*
 * Holds a location's id, state and instance name. They are set once in the constructor and exposed
 * through read-only properties.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Core
{
	public class LocationConfig
	{
		private string _id;
		private string _state;
		private string _instance_name;

		public LocationConfig (string id,string state,string instance_name)
		{

			this._id=id;
			this._state=state;
			this._instance_name=instance_name;
		}

		public string id{
			get{
				return this._id;
			}
			
		}

		public string state{
			get{
				return this._state;
			}
		}
		
		public string instance_name{
			get{
				return this._instance_name;
			}
		}
	}
}
