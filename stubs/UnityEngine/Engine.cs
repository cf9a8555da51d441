// Stand-in for the Unity engine (UnityEngine): object registry, messages, coroutines, Invoke and the player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object wait;
		internal float resumeAt;
		internal int frame;
		internal List<Coroutine> waiters = new List<Coroutine>();
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	class InvokeEntry
	{
		internal MonoBehaviour owner;
		internal string method;
		internal float due, rate;
	}

	static class Engine
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Renderer> renderers = new List<Renderer>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static bool inFrame;
		internal static string pendingLevel;
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		internal static void Reset()
		{
			foreach (GameObject g in AllObjects()) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
			roots.Clear(); behaviours.Clear(); renderers.Clear(); pendingDestroy.Clear(); coroutines.Clear(); invokes.Clear();
			inFrame = false; pendingLevel = null;
		}

		internal static List<GameObject> Tree(GameObject g)
		{
			List<GameObject> l = new List<GameObject>();
			AddTree(g, l);
			return l;
		}
		static void AddTree(GameObject g, List<GameObject> l) { l.Add(g); foreach (Transform k in g.tr.kids) AddTree(k.go, l); }
		internal static List<GameObject> AllObjects()
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject r in roots) AddTree(r, l);
			return l;
		}

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			if (c is Renderer) renderers.Add((Renderer)c);
		}

		internal static void Adopt(GameObject root, bool wake = true)
		{
			foreach (GameObject g in Tree(root)) { g.isAsset = false; foreach (Component c in g.comps) Register(c); }
			roots.Add(root);
			if (wake && root.activeInHierarchy) ActivationChanged(root, true);
		}

		internal static void ActivationChanged(GameObject g, bool on)
		{
			if (on && !g.activeInHierarchy) return;
			foreach (Component c in g.comps.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null || m.destroyed) continue;
				if (on) { if (g.activeInHierarchy) Wake(m); }
				else { if (m.live) Disable(m); StopCoroutines(m, x => true); }
			}
			foreach (Transform k in g.tr.kids.ToArray()) if (k.go.activeFlag) ActivationChanged(k.go, on);
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m == null) return;
			if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
			if (m.en && !m.live && !m.destroyed && m.go.activeInHierarchy) Enable(m);
		}
		internal static void Enable(MonoBehaviour m) { m.live = true; Call(m, "OnEnable"); }
		internal static void Disable(MonoBehaviour m) { m.live = false; Call(m, "OnDisable"); }

		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
					int n = mi.GetParameters().Length;
					if (n == argc || argc < 0 && n <= 1) { found = mi; break; }
					if (n <= 1 && found == null) found = mi;
				}
			methods[key] = found;
			return found;
		}

		internal static bool Call(MonoBehaviour m, string name, params object[] args)
		{
			MethodInfo mi = FindMethod(m.GetType(), name, args.Length);
			if (mi == null) return false;
			object[] a = mi.GetParameters().Length == 0 ? null : new object[] { args.Length > 0 ? args[0] : null };
			try
			{
				object r = mi.Invoke(m, a);
				// Only these three messages are run as coroutines here when they return an
				// IEnumerator, whereas Unity also runs event functions such as OnCollisionEnter as
				// coroutines; here their IEnumerator is dropped without running.
				if (r is IEnumerator && (name == "Start" || name == "OnMouseDown" || name == "OnMouseUp")) StartCoroutine(m, (IEnumerator)r, null);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (ArgumentException e) { Debug.LogException(e); }
			return true;
		}

		internal static bool Send(GameObject g, string name, object value)
		{
			bool any = false;
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour && !c.destroyed && (value == null ? Call((MonoBehaviour)c, name) : Call((MonoBehaviour)c, name, value))) any = true;
			return any;
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour m in behaviours.ToArray())
				if (m.live && m.started && !m.destroyed) Call(m, message);
		}

		static void RunStarts()
		{
			for (bool again = true; again;)
			{
				again = false;
				foreach (MonoBehaviour m in behaviours.ToArray())
					if (m.live && !m.started && !m.destroyed) { m.started = true; again = true; Call(m, "Start"); }
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator routine, string name)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!m.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = m, routine = routine, methodName = name };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (co.done) return;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { Finish(co); return; }
			object y = co.routine.Current;
			co.frame = Time.frameCount;
			if (y is IEnumerator) y = StartCoroutine(co.owner, (IEnumerator)y, null);
			co.wait = y;
			if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
			if (y is Coroutine && !((Coroutine)y).done) ((Coroutine)y).waiters.Add(co);
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
			foreach (Coroutine w in co.waiters) if (!w.done && w.wait == co) Step(w);
		}

		internal static void StopCoroutines(MonoBehaviour m, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines.ToArray()) if (c.owner == m && which(c)) { c.done = true; coroutines.Remove(c); }
		}

		static void Resume(int phase)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				object w = c.wait;
				bool ready;
				if (phase == 1) ready = w is WaitForFixedUpdate;
				else if (phase == 2) ready = w is WaitForEndOfFrame;
				else if (c.frame >= Time.frameCount || w is WaitForFixedUpdate || w is WaitForEndOfFrame) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= c.resumeAt;
				else if (w is Coroutine) ready = ((Coroutine)w).done;
				else if (w is WWW) ready = ((WWW)w).isDone;
				else if (w is AsyncOperation) ready = ((AsyncOperation)w).isDone;
				else ready = true;
				if (ready) Step(c);
			}
		}

		internal static void AddInvoke(MonoBehaviour m, string method, float time, float rate)
		{
			if (FindMethod(m.GetType(), method, 0) == null)
			{
				Debug.LogError("Trying to Invoke method: " + m.GetType().Name + "." + method + " couldn't be called.");
				return;
			}
			invokes.Add(new InvokeEntry { owner = m, method = method, due = Time.time + time, rate = rate });
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				for (int n = 0; n < 1000 && invokes.Contains(e) && Time.time >= e.due; n++)
				{
					if (e.owner.destroyed) { invokes.Remove(e); break; }
					if (e.rate > 0) e.due += e.rate; else invokes.Remove(e);
					Call(e.owner, e.method);
				}
			}
		}

		internal static void DestroyNow(Object o)
		{
			pendingDestroy.Remove(o);
			if (!Object.Alive(o)) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				if (g.activeInHierarchy) ActivationChanged(g, false);
				foreach (GameObject x in Tree(g))
					foreach (Component c in x.comps.ToArray()) Kill(c);
				if (g.tr.par != null) g.tr.par.kids.Remove(g.tr); else roots.Remove(g);
				foreach (GameObject x in Tree(g)) x.destroyed = true;
				return;
			}
			Component comp = o as Component;
			if (comp is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			if (comp != null)
			{
				MonoBehaviour m = comp as MonoBehaviour;
				if (m != null && m.live) Disable(m);
				Kill(comp);
				comp.go.comps.Remove(comp);
				return;
			}
			o.destroyed = true;
		}

		static void Kill(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null)
			{
				StopCoroutines(m, x => true);
				invokes.RemoveAll(i => ReferenceEquals(i.owner, m));
				if (m.awoken) Call(m, "OnDestroy");
				behaviours.Remove(m);
			}
			if (c is Renderer) renderers.Remove((Renderer)c);
			c.destroyed = true;
		}

		static void Visibility()
		{
			foreach (Renderer r in renderers.ToArray())
			{
				// A renderer counts as visible here whenever it is enabled and active in the
				// hierarchy, whereas Unity sends OnBecameVisible only once some camera actually
				// renders it.
				bool vis = r.en && !r.destroyed && r.go.activeInHierarchy;
				if (vis == r.visible) continue;
				r.visible = vis;
				Send(r.go, vis ? "OnBecameVisible" : "OnBecameInvisible", null);
			}
		}

		internal static void Broadcast(string message, object arg)
		{
			foreach (MonoBehaviour m in behaviours.ToArray()) if (m.awoken && !m.destroyed && m.go.activeInHierarchy) Call(m, message, arg);
		}

		internal static void RunFrame(float dt)
		{
			if (dt < 0) dt = 0;
			Time.Advance(dt);
			inFrame = true;
			try
			{
				Input.BeginFrame();
				RunStarts();
				while (Time.fixedT + Time.fixedDeltaTime <= Time.t && Time.fixedDeltaTime > 0)
				{
					Time.fixedT += Time.fixedDeltaTime;
					Time.inFixed = true;
					Each("FixedUpdate");
					Time.inFixed = false;
					Resume(1);
					RunStarts();
				}
				Input.SendMouseEvents();
				RunStarts();
				Each("Update");
				Resume(0);
				Animator.Advance(Time.deltaTime);
				RunInvokes();
				Each("LateUpdate");
				Visibility();
				Each("OnGUI");
				GUI.EndFrame();
				// Objects queued in pendingDestroy are only destroyed after this step, so they
				// still get LateUpdate and OnGUI this frame, whereas Unity destroys them after the
				// Update loop, before rendering.
				Resume(2);
				while (pendingDestroy.Count > 0) DestroyNow(pendingDestroy[0]);
			}
			finally { inFrame = false; Time.inFixed = false; }
			if (pendingLevel != null) { string l = pendingLevel; pendingLevel = null; SceneLoader.Load(l); }
		}
	}

	public static class Time
	{
		internal static float t, dt, rt, fixedT, scale = 1f;
		internal static int frames;
		internal static bool inFixed;
		public static float time { get { return inFixed ? fixedT : t; } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : dt; } }
		/// <summary>
		/// This counts only the unscaled steps given to RunFrame, whereas Unity's
		/// realtimeSinceStartup follows wall-clock time.
		/// </summary>
		public static float realtimeSinceStartup { get { return rt; } }
		public static float timeScale { get { return scale; } set { scale = value; } }
		internal static float fixedDeltaTime;
		internal static int frameCount { get { return frames; } }
		static Time() { Reset(); }
		internal static void Reset() { t = dt = rt = fixedT = 0; scale = 1f; frames = 0; inFixed = false; fixedDeltaTime = 0.02f; }
		/// <summary>
		/// deltaTime is the step times timeScale with no upper limit, so one long step also runs
		/// many FixedUpdates, whereas Unity caps it with Time.maximumDeltaTime, a third of a second
		/// by default.
		/// </summary>
		internal static void Advance(float d) { frames++; dt = d * scale; t += dt; rt += d; }
	}
}
