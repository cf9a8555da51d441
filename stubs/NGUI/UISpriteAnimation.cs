// Stand-in for NGUI's UISpriteAnimation: steps the UISprite on its object through the atlas sprites whose names start with namePrefix.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public bool loop = true;
	string mPrefix = "";
	List<string> mNames;
	int mIndex;
	float mDelta;
	bool mActive = true;

	public string namePrefix { get { return mPrefix; } set { mPrefix = value; mNames = null; } }
	public int frames { get { return Names().Count; } }
	public bool isPlaying { get { return mActive && frames > 0; } }

	List<string> Names()
	{
		if (mNames != null) return mNames;
		mNames = new List<string>();
		UISprite s = GetComponent<UISprite>();
		if (s != null && s.atlas != null)
			foreach (string n in s.atlas.spriteNames) if (n.StartsWith(mPrefix)) mNames.Add(n);
		// The names are sorted ordinally here, whereas NGUI's UISpriteAnimation sorts them with
		// List.Sort and the default, culture-aware string comparer.
		mNames.Sort(System.StringComparer.Ordinal);
		return mNames;
	}

	void Update()
	{
		List<string> names = Names();
		if (!mActive || names.Count == 0 || framesPerSecond <= 0) return;
		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		while (mActive && mDelta >= rate)
		{
			mDelta -= rate;
			if (++mIndex >= names.Count)
			{
				if (!loop) { mIndex = names.Count - 1; mActive = false; break; }
				mIndex = 0;
			}
			GetComponent<UISprite>().spriteName = names[mIndex];
		}
	}

	public void Play() { mActive = true; }
	public void ResetToBeginning()
	{
		mActive = true; mIndex = 0; mDelta = 0;
		if (frames > 0) GetComponent<UISprite>().spriteName = mNames[0];
	}
}
