// Stand-in for the Unity engine (UnityEngine): Resources from a folder, assets, scenes and the .view loader.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal int frame;
		/// <summary>
		/// In this stub an operation counts as done as soon as a later frame has begun, and
		/// progress stays at 0.9 until then. Unity's timing and progress depend on the real work.
		/// </summary>
		public bool isDone { get { return Time.frameCount > frame; } }
		public float progress { get { return isDone ? 1f : 0.9f; } }
	}
	public sealed class ResourceRequest : AsyncOperation
	{
		internal Object loaded;
		public Object asset { get { return loaded; } }
	}

	public class TextAsset : Object
	{
		internal string content = "";
		public string text { get { return content; } }
	}
	public class Texture : Object
	{
		internal int w = 64, h = 64;
		public int width { get { return w; } }
		public int height { get { return h; } }
	}
	public class Texture2D : Texture
	{
		Color[] pixels;
		public Color[] GetPixels() { if (pixels == null) pixels = new Color[w * h]; return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		/// <summary>
		/// This does nothing in this stub. In Unity it uploads the pixel changes to the graphics
		/// card.
		/// </summary>
		public void Apply() { }
	}
	public class AudioClip : Object { }
	public class Font : Object { }
	public class Shader : Object
	{
		/// <summary>
		/// This stub always returns a new Shader with the given name. Unity returns null when no
		/// shader of that name exists.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> cache = new Dictionary<string, Object>();
		internal static Dictionary<string, string[]> listings = new Dictionary<string, string[]>();
		static readonly string[] textExt = { ".xml", ".txt", ".json", ".bytes" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance)
		{
			string dir = Dir(Path.GetDirectoryName(path)), stem = Path.GetFileName(path);
			if (dir == null) return null;
			string[] files;
			if (!listings.TryGetValue(dir, out files)) listings[dir] = files = Directory.GetFiles(dir);
			foreach (string f in files)
			{
				if (!string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.OrdinalIgnoreCase) || f.EndsWith(".meta")) continue;
				Object o;
				if (cache.TryGetValue(f, out o) && systemTypeInstance.IsInstanceOfType(o)) return o;
				o = FromFile(f, systemTypeInstance);
				if (o != null) { o.name = Path.GetFileNameWithoutExtension(f); cache[f] = o; return o; }
			}
			return null;
		}

		static string Dir(string rel)
		{
			string d = EngineHost.resourcesFolder;
			foreach (string part in rel.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries))
			{
				if (!Directory.Exists(d)) return null;
				string next = Path.Combine(d, part);
				if (!Directory.Exists(next))
					foreach (string c in Directory.GetDirectories(d))
						if (string.Equals(Path.GetFileName(c), part, StringComparison.OrdinalIgnoreCase)) next = c;
				d = next;
			}
			return Directory.Exists(d) ? d : null;
		}

		/// <summary>
		/// Prefabs come from .view XML files and text assets from files with the listed extensions.
		/// Any other file gives a bare asset object with no content. Only a Texture reads a file's
		/// bytes, to take its size from a PNG header, and it stays 64 by 64 otherwise.
		/// </summary>
		static Object FromFile(string file, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			if (ext == ".view")
				return type.IsAssignableFrom(typeof(GameObject)) ? ViewLoader.LoadPrefab(file) : null;
			if (Array.IndexOf(textExt, ext) >= 0)
				return type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset { content = File.ReadAllText(file) } : null;
			Type t = type;
			if (t == typeof(Object) || t == typeof(Texture))
				t = ext == ".wav" || ext == ".mp3" || ext == ".ogg" ? typeof(AudioClip) : ext == ".mat" ? typeof(Material)
					: ext == ".ttf" || ext == ".otf" || ext == ".fontsettings" ? typeof(Font) : typeof(Texture2D);
			if (t.IsAbstract || !typeof(Object).IsAssignableFrom(t) || typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject) || t == typeof(TextAsset)) return null;
			Object a = (Object)Activator.CreateInstance(t, true);
			Texture tex = a as Texture;
			if (tex != null)
			{
				byte[] b = File.ReadAllBytes(file);
				if (b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
				{
					tex.w = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
					tex.h = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
				}
			}
			return a;
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			List<Object> l = new List<Object>();
			string dir = Dir(path);
			if (dir != null)
			{
				List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
				files.Sort(StringComparer.Ordinal);
				foreach (string f in files)
				{
					if (f.EndsWith(".meta")) continue;
					string rel = Path.GetRelativePath(EngineHost.resourcesFolder, f).Replace('\\', '/');
					Object o = Load(rel.Substring(0, rel.Length - Path.GetExtension(rel).Length), systemTypeInstance);
					if (o != null && !l.Contains(o)) l.Add(o);
				}
			}
			else
			{
				Object o = Load(path, systemTypeInstance);
				if (o != null) l.Add(o);
			}
			return l.ToArray();
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			// The asset is loaded synchronously here, inside LoadAsync, so it is already set on
			// the request it returns.
			return new ResourceRequest { loaded = Load(path, type), frame = Time.frameCount };
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			foreach (KeyValuePair<string, Object> p in new List<KeyValuePair<string, Object>>(cache))
				if (ReferenceEquals(p.Value, assetToUnload)) cache.Remove(p.Key);
		}
		/// <summary>
		/// This stub unloads nothing and only returns an operation that is done on the next frame.
		/// Unity frees assets that nothing references.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { frame = Time.frameCount }; }
	}

	static class SceneLoader
	{
		/// <summary>
		/// This stub replaces the scene at once, during the call, destroying the old roots
		/// immediately. Unity's LoadScene finishes loading on the next frame.
		/// </summary>
		internal static void Load(string name)
		{
			string file = Path.Combine(EngineHost.scenesFolder ?? "", name + ".view");
			if (!File.Exists(file))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject r in Engine.roots.ToArray()) if (!r.dontDestroy) Engine.DestroyNow(r);
			// The whole scene is in place before the first Awake.
			List<GameObject> built = ViewLoader.Build(file);
			foreach (GameObject r in built) Engine.Adopt(r, false);
			foreach (GameObject r in built) if (r.activeInHierarchy) Engine.ActivationChanged(r, true);
		}
	}

	static class ViewLoader
	{
		static Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static GameObject LoadPrefab(string file)
		{
			List<GameObject> roots = Build(file);
			return roots.Count > 0 ? roots[0] : null;
		}

		internal static List<GameObject> Build(string file)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			List<GameObject> roots = new List<GameObject>();
			var fields = new List<KeyValuePair<Component, XmlElement>>();
			foreach (XmlNode n in doc.DocumentElement.ChildNodes)
				if (n is XmlElement && n.Name == "object") roots.Add(MakeObject((XmlElement)n, null, fields));
			foreach (var p in fields) SetFields(p.Key, p.Value, roots);
			return roots;
		}

		static GameObject MakeObject(XmlElement e, Transform parent, List<KeyValuePair<Component, XmlElement>> fields)
		{
			GameObject g = new GameObject(e.GetAttribute("name"), true);
			if (e.HasAttribute("tag")) g.tagName = e.GetAttribute("tag");
			if (e.HasAttribute("layer")) g.layer = int.Parse(e.GetAttribute("layer"), CultureInfo.InvariantCulture);
			if (e.HasAttribute("active")) g.activeFlag = bool.Parse(e.GetAttribute("active"));
			if (e.HasAttribute("dontDestroy")) g.dontDestroy = bool.Parse(e.GetAttribute("dontDestroy"));
			Transform t = g.tr;
			if (e.HasAttribute("position")) t.lp = (Vector3)Parse(e.GetAttribute("position"), typeof(Vector3));
			if (e.HasAttribute("euler")) t.lr = Quaternion.Euler((Vector3)Parse(e.GetAttribute("euler"), typeof(Vector3)));
			if (e.HasAttribute("scale")) t.ls = (Vector3)Parse(e.GetAttribute("scale"), typeof(Vector3));
			if (parent != null) { t.par = parent; parent.kids.Add(t); }
			foreach (XmlNode n in e.ChildNodes)
			{
				XmlElement c = n as XmlElement;
				if (c == null) continue;
				if (c.Name == "object") { MakeObject(c, t, fields); continue; }
				if (c.Name != "component") continue;
				Type type = FindType(c.GetAttribute("type"));
				if (type == null) { Debug.LogWarning("View " + g.name + ": unknown component type " + c.GetAttribute("type")); continue; }
				Component comp = type == typeof(Transform) ? t : g.AttachRaw(type);
				if (c.HasAttribute("enabled"))
				{
					bool en = bool.Parse(c.GetAttribute("enabled"));
					if (comp is Behaviour) ((Behaviour)comp).en = en;
					else if (comp is Renderer) ((Renderer)comp).en = en;
					else if (comp is Collider) ((Collider)comp).en = en;
				}
				fields.Add(new KeyValuePair<Component, XmlElement>(comp, c));
			}
			return g;
		}

		internal static Type FindType(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			// Like the player, load every script assembly beside the program before looking.
			foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
				try { Assembly.Load(AssemblyName.GetAssemblyName(dll)); } catch (Exception) { }
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { all = ex.Types; }
				foreach (Type x in all)
					if (x != null && (x.FullName == name || x.Name == name && typeof(Object).IsAssignableFrom(x))) t = x;
				if (t != null) break;
			}
			types[name] = t;
			return t;
		}

		static void SetFields(object target, XmlElement e, List<GameObject> roots)
		{
			foreach (XmlNode n in e.ChildNodes)
			{
				XmlElement f = n as XmlElement;
				if (f == null || f.Name != "field") continue;
				string name = f.GetAttribute("name");
				FieldInfo fi = null; PropertyInfo pi = null;
				for (Type t = target.GetType(); t != null && fi == null && pi == null; t = t.BaseType)
				{
					BindingFlags b = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
					fi = t.GetField(name, b);
					if (fi == null) { pi = t.GetProperty(name, b); if (pi != null && !pi.CanWrite) pi = null; }
				}
				if (fi == null && pi == null) { Debug.LogWarning("View: " + target.GetType().Name + " has no field " + name); continue; }
				Type ft = fi != null ? fi.FieldType : pi.PropertyType;
				try
				{
					object v = Value(f, ft, roots);
					if (fi != null) fi.SetValue(target, v); else pi.SetValue(target, v);
				}
				catch (Exception ex) { Debug.LogWarning("View: field " + name + " of " + target.GetType().Name + ": " + ex.Message); }
			}
		}

		static object Value(XmlElement f, Type ft, List<GameObject> roots)
		{
			if (f.HasAttribute("ref"))
			{
				GameObject g = Resolve(f.GetAttribute("ref"), roots);
				if (g == null) { Debug.LogWarning("View: no object " + f.GetAttribute("ref")); return null; }
				if (f.HasAttribute("component")) return g.GetComponent(FindType(f.GetAttribute("component")));
				if (ft == typeof(GameObject) || ft == typeof(Object) || ft == typeof(object)) return g;
				return g.GetComponent(ft);
			}
			if (f.HasAttribute("asset")) return Resources.Load(f.GetAttribute("asset"), typeof(Object).IsAssignableFrom(ft) ? ft : typeof(Object));
			if (f.HasAttribute("value")) return Parse(f.GetAttribute("value"), ft);
			Type et = ft.IsArray ? ft.GetElementType() : ft.IsGenericType ? ft.GetGenericArguments()[0] : null;
			List<XmlElement> items = new List<XmlElement>();
			foreach (XmlNode n in f.ChildNodes) if (n is XmlElement && n.Name == "item") items.Add((XmlElement)n);
			if (et == null)
			{
				object o = Activator.CreateInstance(ft, true);
				SetFields(o, f, roots);
				return o;
			}
			IList list = ft.IsArray ? (IList)Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(ft);
			for (int i = 0; i < items.Count; i++)
			{
				XmlElement it = items[i];
				object v;
				if (it.HasAttribute("ref") || it.HasAttribute("value") || it.HasAttribute("asset")) v = Value(it, et, roots);
				else { v = Activator.CreateInstance(et, true); SetFields(v, it, roots); }
				if (ft.IsArray) list[i] = v; else list.Add(v);
			}
			return list;
		}

		static GameObject Resolve(string path, List<GameObject> roots)
		{
			int i = path.IndexOf('/');
			string first = i < 0 ? path : path.Substring(0, i);
			foreach (GameObject r in roots)
			{
				if (r.name != first) continue;
				Transform t = i < 0 ? r.tr : r.tr.Find(path.Substring(i + 1));
				if (t != null) return t.go;
			}
			return null;
		}

		internal static object Parse(string s, Type t)
		{
			CultureInfo ci = CultureInfo.InvariantCulture;
			if (t == typeof(string) || t == typeof(object)) return s;
			if (t.IsEnum) return Enum.Parse(t, s, true);
			if (t == typeof(bool)) return bool.Parse(s);
			if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color) || t == typeof(Quaternion) || t == typeof(Rect))
			{
				string[] p = s.Split(',');
				float[] v = new float[4];
				for (int i = 0; i < p.Length && i < 4; i++) v[i] = float.Parse(p[i].Trim(), ci);
				if (t == typeof(Vector2)) return new Vector2(v[0], v[1]);
				if (t == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
				if (t == typeof(Quaternion)) return new Quaternion(v[0], v[1], v[2], v[3]);
				if (t == typeof(Rect)) return new Rect(v[0], v[1], v[2], v[3]);
				return new Color(v[0], v[1], v[2], p.Length > 3 ? v[3] : 1f);
			}
			return Convert.ChangeType(s, t, ci);
		}
	}
}
