// Stand-in for the Unity engine (UnityEngine): Object with fake-null, Instantiate (deep clone) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] static int nextId;
		[NonSerialized] internal int id = ++nextId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objName = "";

		public string name
		{
			get { Component c = this as Component; return c != null && (object)c.go != null ? c.go.name : objName; }
			set { Component c = this as Component; if (c != null && (object)c.go != null) c.go.name = value; else objName = value; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return id; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && !Alive(this); }

		internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == null || (object)b == null) return !Alive(a) && !Alive(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, true, position, rotation); }

		public static void Destroy(Object obj)
		{
			if (Alive(obj) && !Engine.pendingDestroy.Contains(obj)) Engine.pendingDestroy.Add(obj);
		}
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		internal Object ShallowCopy() { Object o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }
	}

	static class Cloner
	{
		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if (src == null) { Object o = original.ShallowCopy(); o.name = original.name + "(Clone)"; return o; }
			var map = new Dictionary<object, object>();
			var pairs = new List<Component>();
			GameObject root = CopyTree(src, null, map, pairs);
			for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map, new Dictionary<object, object>());
			root.name = src.name + "(Clone)";
			if (place) { root.transform.lp = position; root.transform.lr = rotation; }
			Engine.Adopt(root);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject s, Transform parent, Dictionary<object, object> map, List<Component> pairs)
		{
			GameObject d = new GameObject(s.name, true);
			d.tagName = s.tagName; d.layer = s.layer; d.activeFlag = s.activeFlag;
			Transform st = s.transform, dt = d.transform;
			dt.lp = st.lp; dt.lr = st.lr; dt.ls = st.ls;
			if (parent != null) { dt.par = parent; parent.kids.Add(dt); }
			map[s] = d; map[st] = dt;
			foreach (Component c in s.comps)
			{
				if (c is Transform) continue;
				Component n = d.AttachRaw(c.GetType());
				map[c] = n; pairs.Add(c); pairs.Add(n);
			}
			foreach (Transform k in st.kids) CopyTree(k.go, dt, map, pairs);
			return d;
		}

		static readonly object Skip = new object();

		/// <summary>
		/// This stub copies every instance field except readonly and NonSerialized ones, and that
		/// includes private fields without SerializeField. Unity's Instantiate copies only the
		/// fields its serializer handles, so other private fields of a Unity clone keep their
		/// initial values.
		/// </summary>
		internal static void CopyFields(object s, object d, Dictionary<object, object> map, Dictionary<object, object> memo)
		{
			for (Type t = s.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					object v = CopyValue(f.GetValue(s), f.FieldType, map, memo);
					if (v != Skip) f.SetValue(d, v);
				}
		}

		/// <summary>
		/// Within one component, an object, array or list that several fields reach stays shared in
		/// the copy through memo, and memo also stops cycles. Unity's serializer, without
		/// SerializeReference, gives each such field its own copy.
		/// </summary>
		static object CopyValue(object v, Type declared, Dictionary<object, object> map, Dictionary<object, object> memo)
		{
			if (v == null) return typeof(Delegate).IsAssignableFrom(declared) ? Skip : null;
			Type t = v.GetType();
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			if (t.IsValueType || v is string) return v;
			if (v is Delegate) return Skip;
			if (memo.TryGetValue(v, out m)) return m;
			if (t.IsArray)
			{
				Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
				memo[v] = n;
				for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), t.GetElementType(), map, memo); n.SetValue(e == Skip ? null : e, i); }
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				memo[v] = l;
				foreach (object e in (IList)v) { object c = CopyValue(e, t.GetGenericArguments()[0], map, memo); l.Add(c == Skip ? null : c); }
				return l;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace != null && t.Namespace.StartsWith("System")) return Skip;
			object o = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			memo[v] = o;
			CopyFields(v, o, map, memo);
			return o;
		}
	}
}
