// Stand-in for the Unity engine (UnityEngine): the host's entry points (frames, scenes, injected input) and Input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static Action<string> Log = Console.WriteLine;
		public static bool QuitRequested;
		public static Func<string, Dictionary<string, string>, string> WebServer;
		public static GameObject PointerTarget { get { return Object.Alive(Input.target) ? Input.target : null; } }
		internal static string resourcesFolder, scenesFolder;

		public static void Init(string resourcesFolder, string scenesFolder, string persistentDataPath, int width, int height)
		{
			Engine.Reset();
			Time.Reset();
			Input.Reset();
			Resources.cache.Clear();
			Resources.listings.Clear();
			UnityEngine.Random.rng = new System.Random(1);
			EngineHost.resourcesFolder = resourcesFolder;
			EngineHost.scenesFolder = scenesFolder;
			Application.persistentPath = persistentDataPath;
			System.IO.Directory.CreateDirectory(persistentDataPath);
			Screen.width = width; Screen.height = height;
			QuitRequested = false;
			PlayerPrefs.Load();
		}

		public static void LoadScene(string name) { SceneLoader.Load(name); }
		public static void RunFrame(float deltaSeconds) { Engine.RunFrame(deltaSeconds); }
		public static void Wait(float seconds, float frameDelta)
		{
			for (float t = 0; t < seconds - 1e-6f && !QuitRequested;)
			{
				float d = Math.Min(frameDelta, seconds - t);
				Engine.RunFrame(d);
				t += d;
			}
		}

		public static void Tap(GameObject target)
		{
			Input.steps.Enqueue(() => Input.Press(target));
			Input.steps.Enqueue(() => Input.Release(target));
		}
		public static void Drag(GameObject from, GameObject onto, int heldFrames = 0)
		{
			Input.steps.Enqueue(() => Input.Press(from));
			for (int i = 1; i <= 4; i++)
			{
				float k = i / 4f;
				Input.steps.Enqueue(() => Input.Move(k <= 0.5f ? from : onto, Vector3.Lerp(ScreenPoint(from), ScreenPoint(onto), k)));
			}
			for (int i = 0; i < heldFrames; i++) Input.steps.Enqueue(() => { });   // the finger stays still on onto
			Input.steps.Enqueue(() => Input.Release(onto));
		}
		public static void Key(KeyCode key)
		{
			Input.steps.Enqueue(() => Input.keysDown.Add(key));
		}
		public static void Background(float seconds)
		{
			Engine.Broadcast("OnApplicationPause", true);
			Engine.Broadcast("OnApplicationFocus", false);
			Time.rt += seconds;
			Engine.Broadcast("OnApplicationPause", false);
			Engine.Broadcast("OnApplicationFocus", true);
		}

		public static GameObject[] SceneRoots() { return Engine.roots.ToArray(); }
		public static GameObject FindAny(string nameOrPath)
		{
			if (nameOrPath.Contains("/"))
			{
				string p = nameOrPath.TrimStart('/'); int i = p.IndexOf('/');
				foreach (GameObject r in Engine.roots)
				{
					if (r.name != (i < 0 ? p : p.Substring(0, i))) continue;
					Transform t = i < 0 ? r.tr : r.tr.Find(p.Substring(i + 1));
					if (t != null) return t.go;
				}
				return null;
			}
			foreach (GameObject g in Engine.AllObjects()) if (g.name == nameOrPath) return g;
			return null;
		}

		internal static Vector3 ScreenPoint(GameObject g)
		{
			Collider col = g.GetComponent<Collider>();
			Vector3 p = col != null ? col.bounds.center : g.tr.position;
			Camera cam = null;
			for (Transform t = g.tr; t != null && cam == null; t = t.par) cam = t.go.GetComponentInChildren<Camera>();
			if (cam == null) cam = Camera.main;
			if (cam == null) return new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
			return cam.WorldToScreenPoint(p);
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	/// <summary>
	/// Only None, Escape and Space exist in this stub. Unity's KeyCode has many more keys, and
	/// these three have the same values there.
	/// </summary>
	public enum KeyCode { None = 0, Escape = 27, Space = 32 }

	/// <summary>
	/// Only fingerId, phase and position are set in this stub. Unity's Touch also carries delta
	/// position, tap count and other members.
	/// </summary>
	public struct Touch
	{
		public int fingerId { get; internal set; }
		public TouchPhase phase { get; internal set; }
		public Vector2 position { get; internal set; }
	}

	public static class Input
	{
		internal static Queue<Action> steps = new Queue<Action>();
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static bool held, down, up;
		internal static Vector3 pos;
		internal static Touch[] touchList = new Touch[0];
		internal static GameObject target, pressed;

		internal static void Reset()
		{
			steps.Clear(); keysDown.Clear();
			held = down = up = false; pos = Vector3.zero; touchList = new Touch[0]; target = pressed = null;
		}

		internal static void BeginFrame()
		{
			keysDown.Clear(); down = up = false;
			if (held) touchList = new[] { MakeTouch(TouchPhase.Stationary) };
			else { touchList = new Touch[0]; target = null; }
			if (steps.Count > 0) steps.Dequeue()();
		}

		static Touch MakeTouch(TouchPhase phase) { return new Touch { fingerId = 0, phase = phase, position = pos }; }

		internal static void Press(GameObject g)
		{
			pos = EngineHost.ScreenPoint(g); target = g; held = down = true;
			touchList = new[] { MakeTouch(TouchPhase.Began) };
		}
		internal static void Move(GameObject g, Vector3 p)
		{
			pos = p; target = g;
			touchList = new[] { MakeTouch(TouchPhase.Moved) };
		}
		internal static void Release(GameObject g)
		{
			pos = EngineHost.ScreenPoint(g); target = g; held = false; up = true;
			touchList = new[] { MakeTouch(TouchPhase.Ended) };
		}

		static bool Clickable(GameObject g)
		{
			if (!Object.Alive(g) || !g.activeInHierarchy) return false;
			Collider c = g.GetComponent<Collider>();
			return c != null && c.enabled;
		}

		/// <summary>
		/// This stub sends only OnMouseDown, OnMouseUp and OnMouseUpAsButton, and it sends them to
		/// the object the injected input names, not to one found by a raycast. Unity also sends
		/// OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseDrag.
		/// </summary>
		internal static void SendMouseEvents()
		{
			if (down) { pressed = Clickable(target) ? target : null; if (pressed != null) Engine.Send(pressed, "OnMouseDown", null); }
			if (up && pressed != null)
			{
				GameObject p = pressed; pressed = null;
				if (Object.Alive(p)) Engine.Send(p, "OnMouseUp", null);
				if (p == target && Clickable(p)) Engine.Send(p, "OnMouseUpAsButton", null);
			}
		}

		public static Vector3 mousePosition { get { return pos; } }
		/// <summary>
		/// In this stub only button 0 can be held, pressed or released. In Unity, 1 and 2 report
		/// the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}
}
