// Stand-in for NGUI's input controls (UIButton, UIToggle, UIProgressBar, UISlider, UIInput) and NGUITools; they react to UICamera's OnPress/OnClick.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	enum State { Normal, Pressed, Disabled }

	public List<EventDelegate> onClick = new List<EventDelegate>();
	/// <summary>
	/// hoverSprite is stored but never shown in this stub, unlike NGUI's UIButton, which switches
	/// to it on hover.
	/// </summary>
	public string hoverSprite, pressedSprite, disabledSprite;
	string mNormalSprite;
	bool mFlag = true, mInit;
	State mState = State.Normal;
	UISprite mSprite;

	void Init()
	{
		if (mInit) return;
		mInit = true;
		mSprite = GetComponent<UISprite>();
		if (string.IsNullOrEmpty(mNormalSprite) && mSprite != null) mNormalSprite = mSprite.spriteName;
	}

	public string normalSprite
	{
		get { Init(); return mNormalSprite; }
		set { Init(); mNormalSprite = value; if (mState == State.Normal) SetState(State.Normal); }
	}

	public bool isEnabled
	{
		get { Collider c = GetComponent<Collider>(); return enabled && (c != null ? c.enabled : mFlag); }
		set
		{
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			mFlag = value;
			SetState(value ? State.Normal : State.Disabled);
		}
	}

	void SetState(State s)
	{
		Init();
		mState = s;
		string sp = s == State.Pressed ? pressedSprite : s == State.Disabled ? disabledSprite : null;
		if (string.IsNullOrEmpty(sp)) sp = mNormalSprite;
		if (mSprite != null && !string.IsNullOrEmpty(sp)) mSprite.spriteName = sp;
	}

	void OnPress(bool pressed) { if (isEnabled) SetState(pressed ? State.Pressed : State.Normal); }
	void OnClick() { if (isEnabled) EventDelegate.Execute(onClick); }
}

/// <summary>
/// This stub has no group field, unlike NGUI's UIToggle, where turning one on turns the others in
/// its group off.
/// </summary>
public class UIToggle : MonoBehaviour
{
	public UIWidget activeSprite;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue, mStarted;

	public bool value
	{
		get { return mValue; }
		set
		{
			if (mValue == value) return;
			mValue = value;
			if (activeSprite != null) activeSprite.alpha = value ? 1f : 0f;
			if (mStarted) EventDelegate.Execute(onChange);
		}
	}

	void Start() { mStarted = true; if (activeSprite != null) activeSprite.alpha = mValue ? 1f : 0f; }
	void OnClick() { if (enabled) value = !value; }
}

public class UIProgressBar : MonoBehaviour
{
	public UIWidget foregroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float mValue = 1f;
	bool mStarted;

	public float value
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (mValue == v) return;
			mValue = v;
			ForceUpdate();
			if (mStarted) EventDelegate.Execute(onChange);
		}
	}

	void Start() { mStarted = true; ForceUpdate(); }
	void OnDrag(Vector2 delta) { UIWidget w = GetComponent<UIWidget>(); if (w != null && w.width > 0) value += delta.x / w.width; }

	public void ForceUpdate()
	{
		UIBasicSprite s = foregroundWidget as UIBasicSprite;
		if (s != null) s.fillAmount = mValue;
	}
}

public class UISlider : UIProgressBar { }

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	public string value
	{
		get { return label != null ? label.text : ""; }
		set { if (label != null && label.text != value) { label.text = value; EventDelegate.Execute(onChange); } }
	}
}

public static class NGUITools
{
	/// <summary>
	/// This is a plain field that is not saved, unlike NGUI, which keeps the value in PlayerPrefs.
	/// </summary>
	public static float soundVolume = 1f;
}
