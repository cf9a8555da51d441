// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI types (OnGUI draws nothing; a label that
// was not drawn the frame before is written to the log, so remarks drawn in OnGUI can be read).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}
	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}
	public class GUISkin : Object
	{
		public Font font;
	}

	public static class GUI
	{
		static GUISkin defaultSkin = new GUISkin();
		public static GUISkin skin { get { return defaultSkin; } set { defaultSkin = value; } }
		public static void DrawTexture(Rect position, Texture image) { }
		static HashSet<string> drawn = new HashSet<string>(), drawnBefore = new HashSet<string>();
		public static void Label(Rect position, string text) { if (drawn.Add(text ?? "") && !drawnBefore.Contains(text ?? "")) EngineHost.Log("GUI label: " + text); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
		internal static void EndFrame() { drawnBefore = drawn; drawn = new HashSet<string>(); }
	}
}
