// Stand-in for the Unity engine (UnityEngine): WWW requests answered by EngineHost.WebServer (no network).
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		internal Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
		public void AddField(string fieldName, int i) { fields[fieldName] = i.ToString(System.Globalization.CultureInfo.InvariantCulture); }
		public byte[] data
		{
			get
			{
				List<string> l = new List<string>();
				foreach (KeyValuePair<string, string> p in fields) l.Add(System.Uri.EscapeDataString(p.Key) + "=" + System.Uri.EscapeDataString(p.Value));
				return Encoding.UTF8.GetBytes(string.Join("&", l));
			}
		}
	}

	public sealed class WWW
	{
		string answer, failure;
		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			answer = EngineHost.WebServer == null ? null : EngineHost.WebServer(url, form == null ? null : new Dictionary<string, string>(form.fields));
			if (answer == null) failure = "no network";
		}
		public string url { get; private set; }
		/// <summary>
		/// Answered during construction and always done here; Unity's WWW downloads asynchronously
		/// and isDone stays false until it finishes.
		/// </summary>
		public bool isDone { get { return true; } }
		public string error { get { return failure; } }
		public string text { get { return answer ?? ""; } }
		public string data { get { return text; } }
	}
}
