// Stand-in for NGUI's EventDelegate: a target + method name (or a callback) with parameters, run by buttons and tweens.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// This stub has no oneShot flag, unlike NGUI's EventDelegate, whose list Execute removes one-shot
/// delegates after they run.
/// </summary>
[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[Serializable]
	public class Parameter
	{
		public UnityEngine.Object obj;
		public string field;
		object mValue;

		public Parameter() { }
		public Parameter(object value) { mValue = value; obj = value as UnityEngine.Object; }
		public Parameter(UnityEngine.Object obj, string field) { this.obj = obj; this.field = field; }

		public object value
		{
			get
			{
				if (obj == null || string.IsNullOrEmpty(field)) return mValue != null ? mValue : obj;
				for (Type t = obj.GetType(); t != null; t = t.BaseType)
				{
					const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
					FieldInfo fi = t.GetField(field, f);
					if (fi != null) return fi.GetValue(obj);
					PropertyInfo pi = t.GetProperty(field, f);
					if (pi != null) return pi.GetValue(obj);
				}
				return obj;
			}
			set { mValue = value; }
		}
	}

	MonoBehaviour mTarget;
	string mMethodName;
	Parameter[] mParameters;
	Callback mCallback;
	MethodInfo mMethod;

	public EventDelegate() { }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; Bind(); }
	public EventDelegate(Callback call) { mCallback = call; mTarget = call.Target as MonoBehaviour; mMethodName = call.Method.Name; }

	public MonoBehaviour target { get { return mTarget; } set { mTarget = value; mCallback = null; Bind(); } }
	public string methodName { get { return mMethodName; } set { mMethodName = value; mCallback = null; Bind(); } }
	public Parameter[] parameters { get { if (mParameters == null) Bind(); return mParameters; } }

	void Bind()
	{
		mMethod = null;
		if (!ReferenceEquals(mTarget, null) && !string.IsNullOrEmpty(mMethodName))
			for (Type t = mTarget.GetType(); t != null && mMethod == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == mMethodName && mMethod == null) mMethod = m;
		int n = mMethod != null ? mMethod.GetParameters().Length : 0;
		if (mParameters == null) mParameters = new Parameter[n];
		else if (mMethod != null && mParameters.Length != n) Array.Resize(ref mParameters, n);
	}

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (mTarget == null) return false;
		if (mMethod == null) Bind();
		if (mMethod == null) { Debug.LogError("EventDelegate: " + mTarget.GetType().Name + " has no method " + mMethodName); return false; }
		ParameterInfo[] ps = mMethod.GetParameters();
		object[] args = ps.Length == 0 ? null : new object[ps.Length];
		for (int i = 0; i < ps.Length; i++) args[i] = Convert(i < mParameters.Length && mParameters[i] != null ? mParameters[i].value : null, ps[i].ParameterType);
		mMethod.Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, args, null);
		return true;
	}

	static object Convert(object v, Type type)
	{
		if (v != null && !type.IsInstanceOfType(v))
		{
			GameObject go = v as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			Component c = v as Component;
			if (c != null && type == typeof(GameObject)) return c.gameObject;
		}
		if (v == null && type.IsValueType) return Activator.CreateInstance(type);
		return v;
	}

	public override bool Equals(object o)
	{
		EventDelegate d = o as EventDelegate;
		if (d == null) return false;
		if (mCallback != null && d.mCallback != null) return mCallback == d.mCallback;
		return ReferenceEquals(mTarget, d.mTarget) && mMethodName == d.mMethodName;
	}

	public override int GetHashCode() { return mMethodName != null ? mMethodName.GetHashCode() : 0; }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
			if (d != null && list.Exists(x => ReferenceEquals(x, d))) d.Execute();
	}

	public static void Add(List<EventDelegate> list, EventDelegate del) { if (!list.Contains(del)) list.Add(del); }
	public static bool Remove(List<EventDelegate> list, EventDelegate del) { return list.Remove(del); }
}
