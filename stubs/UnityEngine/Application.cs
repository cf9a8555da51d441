// Stand-in for the Unity engine (UnityEngine): Application, Screen, PlayerPrefs, Debug and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace UnityEngine
{
	public static class Application
	{
		internal static string persistentPath = "";
		public static string persistentDataPath { get { return persistentPath; } }
		public static void Quit() { EngineHost.QuitRequested = true; }
		public static void LoadLevel(string name)
		{
			if (Engine.inFrame) Engine.pendingLevel = name; else SceneLoader.Load(name);
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, int> prefs = new Dictionary<string, int>();
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.xml"); } }

		internal static void Load()
		{
			prefs.Clear();
			if (!System.IO.File.Exists(File)) return;
			XmlDocument d = new XmlDocument();
			d.Load(File);
			foreach (XmlElement e in d.DocumentElement.ChildNodes)
			{
				prefs[e.GetAttribute("key")] = int.Parse(e.GetAttribute("value"), CultureInfo.InvariantCulture);
			}
		}

		static void Save()
		{
			// Without a persistentDataPath nothing is written here, so values last only in memory,
			// whereas Unity always has such a path.
			if (string.IsNullOrEmpty(Application.persistentDataPath)) return;
			Directory.CreateDirectory(Application.persistentDataPath);
			XmlDocument d = new XmlDocument();
			XmlElement root = d.CreateElement("prefs");
			d.AppendChild(root);
			foreach (KeyValuePair<string, int> p in prefs)
			{
				XmlElement e = d.CreateElement("int");
				e.SetAttribute("key", p.Key);
				e.SetAttribute("value", p.Value.ToString(CultureInfo.InvariantCulture));
				root.AppendChild(e);
			}
			d.Save(File);
		}

		/// <summary>
		/// Each SetInt rewrites the whole file at once here, whereas Unity keeps changes in memory
		/// until PlayerPrefs.Save or quitting.
		/// </summary>
		public static void SetInt(string key, int value) { prefs[key] = value; Save(); }
		public static int GetInt(string key) { int v; return prefs.TryGetValue(key, out v) ? v : 0; }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.Log(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { EngineHost.Log("Warning: " + message); }
		public static void LogError(object message) { EngineHost.Log("Error: " + message); }
		public static void LogException(Exception exception) { EngineHost.Log("Error: " + exception); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
