// Stand-in for NGUI's UIRoot and UICamera: UICamera turns the mouse state and EngineHost.PointerTarget into NGUI's press, click and drag messages.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour { }

public class UICamera : MonoBehaviour
{
	static List<UICamera> list = new List<UICamera>();
	static readonly System.Type[] kinds = { typeof(UIWidget), typeof(UIButton), typeof(UIToggle), typeof(UIProgressBar), typeof(UIInput), typeof(UIEventTrigger) };
	GameObject mPressed, mHover;
	Vector3 mStart, mLast;
	bool mDragging;

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	static GameObject Hit()
	{
		GameObject g = EngineHost.PointerTarget;
		if (g == null || !g.activeInHierarchy) return null;
		Collider c = g.GetComponent<Collider>();
		if (c != null && !c.enabled) return null;
		if (g.GetComponentInParent<UIRoot>() != null) return g;
		if (c != null)
			foreach (System.Type k in kinds) if (g.GetComponent(k) != null) return g;
		return null;
	}

	static void Send(GameObject g, string msg, object arg)
	{
		if (g == null) return;
		if (arg == null) g.SendMessage(msg, SendMessageOptions.DontRequireReceiver);
		else g.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Only the left mouse button is read here, and only press, drag, drop and click messages are
	/// sent, whereas NGUI's UICamera also handles touches and other buttons and sends OnHover,
	/// OnSelect, OnDoubleClick and OnScroll.
	/// </summary>
	void Update()
	{
		list.RemoveAll(c => c == null);
		if (list.Count == 0 || list[0] != this) return;
		Vector3 pos = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			mPressed = mHover = Hit();
			mStart = mLast = pos;
			mDragging = false;
			Send(mPressed, "OnPress", true);
		}
		else if (Input.GetMouseButton(0) && mPressed != null)
		{
			GameObject hover = Hit();
			if (!mDragging && (hover != mPressed || (pos - mStart).magnitude > 5f)) { mDragging = true; Send(mPressed, "OnDragStart", null); }
			if (mDragging)
			{
				if (pos != mLast) Send(mPressed, "OnDrag", (Vector2)(pos - mLast));
				if (hover != mHover) { Send(mHover, "OnDragOut", mPressed); Send(hover, "OnDragOver", mPressed); }
			}
			mHover = hover;
			mLast = pos;
		}
		if (Input.GetMouseButtonUp(0) && mPressed != null)
		{
			GameObject p = mPressed, hover = Hit();
			mPressed = mHover = null;
			if (mDragging) { Send(hover, "OnDrop", p); Send(p, "OnDragEnd", null); }
			Send(p, "OnPress", false);
			if (!mDragging && hover == p) Send(p, "OnClick", null);
		}
	}
}

public class UIEventTrigger : MonoBehaviour
{
	/// <summary>
	/// NGUI's UIEventTrigger also has onHoverOver, onHoverOut, onSelect, onDeselect, onDoubleClick
	/// and onDrag lists, which this stub lacks.
	/// </summary>
	public List<EventDelegate> onPress = new List<EventDelegate>(), onRelease = new List<EventDelegate>(), onClick = new List<EventDelegate>();
	public List<EventDelegate> onDragStart = new List<EventDelegate>(), onDragEnd = new List<EventDelegate>();
	public List<EventDelegate> onDragOver = new List<EventDelegate>(), onDragOut = new List<EventDelegate>();

	void OnPress(bool pressed) { EventDelegate.Execute(pressed ? onPress : onRelease); }
	void OnClick() { EventDelegate.Execute(onClick); }
	void OnDragStart() { EventDelegate.Execute(onDragStart); }
	void OnDragEnd() { EventDelegate.Execute(onDragEnd); }
	void OnDragOver(GameObject dragged) { EventDelegate.Execute(onDragOver); }
	void OnDragOut(GameObject dragged) { EventDelegate.Execute(onDragOut); }
}
