/*
 * Pairs a log entry id with its text. Both are set once and are read-only.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Core
{
	public class LogConfig
	{
		private string _id;
		private string _text;

		public LogConfig(string id,string text)
		{
			this._id=id;
			this._text=text;
		}

		public string id{
			get{
				return this._id;
			}
			
		}
		
		public string text{
			get{
				return this._text;
			}
		}
	}
}
