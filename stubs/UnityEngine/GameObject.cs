// Stand-in for the Unity engine (UnityEngine): GameObject with components, activation, lookups and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> comps = new List<Component>();
		[NonSerialized] internal bool activeFlag = true, isAsset, dontDestroy;
		[NonSerialized] internal string tagName = "Untagged";
		[NonSerialized] internal Transform tr;
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		internal GameObject(string name, bool asset)
		{
			this.name = name; isAsset = asset;
			tr = (Transform)AttachRaw(typeof(Transform));
			if (!asset) Engine.roots.Add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// This stub accepts any string as a tag. Unity throws a UnityException when the tag is not
		/// defined in the tag manager.
		/// </summary>
		public string tag { get { return tagName; } set { tagName = value; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy
		{
			get { return activeFlag && !isAsset && !destroyed && ((object)tr.par == null || tr.par.go.activeInHierarchy); }
		}
		public bool CompareTag(string t) { return tagName == t; }

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			bool was = activeInHierarchy;
			activeFlag = value;
			if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
		}

		internal Component AttachRaw(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			comps.Add(c);
			if (!isAsset) Engine.Register(c);
			return c;
		}

		public Component AddComponent(Type componentType)
		{
			Component c = AttachRaw(componentType);
			if (activeInHierarchy) Engine.Wake(c);
			Renderer r = (Renderer)GetComponent(typeof(Renderer));
			if (c is MonoBehaviour && r != null && r.visible) Engine.Call((MonoBehaviour)c, "OnBecameVisible");
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>()
		{
			List<T> l = new List<T>();
			foreach (Component c in comps) if (c is T) l.Add((T)(object)c);
			return l.ToArray();
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return default(T);
			T c = GetComponent<T>();
			if (c != null) return c;
			foreach (Transform k in tr.kids) { c = k.go.GetComponentInChildren<T>(includeInactive); if (c != null) return c; }
			return default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> l = new List<T>();
			Collect(l, includeInactive);
			return l.ToArray();
		}
		void Collect<T>(List<T> l, bool inactive)
		{
			if (!inactive && !activeInHierarchy) return;
			l.AddRange(GetComponents<T>());
			foreach (Transform k in tr.kids) k.go.Collect(l, inactive);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; t != null; t = t.par)
			{
				if (!t.go.activeInHierarchy) continue;
				T c = t.go.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string p = name.TrimStart('/'); int i = p.IndexOf('/');
				string first = i < 0 ? p : p.Substring(0, i);
				foreach (GameObject r in Engine.roots.ToArray())
				{
					if (r.name != first || !r.activeInHierarchy) continue;
					Transform t = i < 0 ? r.tr : r.tr.Find(p.Substring(i + 1));
					if (t != null && t.go.activeInHierarchy) return t.go;
				}
				return null;
			}
			foreach (GameObject g in Engine.AllObjects()) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
		/// <summary>
		/// In this stub an unknown tag just finds nothing, giving null here and an empty array
		/// below. Unity throws a UnityException for a tag that is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Engine.AllObjects()) if (g.tagName == tag && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject g in Engine.AllObjects()) if (g.tagName == tag && g.activeInHierarchy) l.Add(g);
			return l.ToArray();
		}
	}
}
