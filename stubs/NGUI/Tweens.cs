// Stand-in for NGUI's tweens (UITweener, TweenAlpha/Position/Rotation/Scale/Color): advanced each frame by Time.deltaTime, running onFinished when a Once tween ends.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public float duration = 1f, delay;
	public Style style = Style.Once;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float mFactor, mWait;
	int mDir = 1;

	protected abstract void OnUpdate(float factor);

	void OnEnable() { mWait = delay; }

	void Update()
	{
		// Scaled Time.deltaTime drives every tween here, whereas NGUI's UITweener has
		// ignoreTimeScale, on by default, and then advances with unscaled time.
		float dt = Time.deltaTime;
		if (mWait > 0f) { mWait -= dt; if (mWait > 0f) return; dt = -mWait; mWait = 0f; }
		// The factor stays linear in time here, whereas NGUI first reshapes it through the
		// tweener's method and animationCurve before OnUpdate sees it.
		mFactor += duration > 0f ? mDir * dt / duration : mDir * 2f;
		if (style == Style.Loop && (mFactor > 1f || mFactor < 0f)) mFactor -= Mathf.Floor(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f)) { mFactor = mFactor > 1f ? 2f - mFactor : -mFactor; mDir = -mDir; }
		else if (style == Style.Once && (mDir > 0 ? mFactor >= 0.99999f : mFactor <= 0.00001f))
		{
			mFactor = mDir > 0 ? 1f : 0f;
			OnUpdate(mFactor);
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		OnUpdate(mFactor);
	}

	public void Play(bool forward = true)
	{
		mDir = forward ? 1 : -1;
		if (!enabled) enabled = true;
	}
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void ResetToBeginning()
	{
		mFactor = mDir > 0 ? 0f : 1f;
		mWait = delay;
		OnUpdate(mFactor);
	}

	public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }
	public void RemoveOnFinished(EventDelegate del) { EventDelegate.Remove(onFinished, del); }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	protected override void OnUpdate(float f)
	{
		UIRect r = GetComponent<UIRect>();
		if (r == null) r = GetComponentInChildren<UIRect>();
		if (r != null) r.alpha = from + (to - from) * f;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;

	protected override void OnUpdate(float f) { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = Color.Lerp(from, to, f); }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float f) { transform.localEulerAngles = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void OnUpdate(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}
