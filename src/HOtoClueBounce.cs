/*
 * Moves this object with its TweenPosition. HoToClue enables the tween and chains bounce to its
 * finish. Each bounce sends the object to -0.4 times its current x until that target falls below 1
 * in size. moveBack slides it to x -1350, then closeAnimation notifies CaseFilesGUI and hides the
 * parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class HOtoClueBounce : MonoBehaviour
{
	private Vector3 to;

	private Vector3 from;

	private EventDelegate bounce_delegate;

	private void OnEnable()
	{
	}

	public void HoToClue()
	{
		GetComponent<TweenPosition>().enabled = true;
		bounce_delegate = new EventDelegate();
		bounce_delegate.methodName = "bounce";
		bounce_delegate.target = GetComponent<HOtoClueBounce>();
		List<EventDelegate> list = new List<EventDelegate>();
		list.Add(bounce_delegate);
		// Replaces the whole onFinished list, so bounce is the only callback when the tween ends.
		GetComponent<TweenPosition>().onFinished = list;
	}

	public void moveBack()
	{
		from = base.transform.localPosition;
		to = from;
		to.x = -1350f;
		GetComponent<TweenPosition>().ResetToBeginning();
		GetComponent<TweenPosition>().to = to;
		GetComponent<TweenPosition>().from = from;
		GetComponent<TweenPosition>().duration = 0.2f;
		GetComponent<TweenPosition>().PlayForward();
		bounce_delegate = new EventDelegate();
		bounce_delegate.methodName = "closeAnimation";
		bounce_delegate.target = GetComponent<HOtoClueBounce>();
		List<EventDelegate> list = new List<EventDelegate>();
		list.Add(bounce_delegate);
		// Again replaces onFinished, which drops any bounce callback left from HoToClue.
		GetComponent<TweenPosition>().onFinished = list;
	}

	public void closeAnimation()
	{
		CaseFilesGUI.instance.HOtoClueTransitionComplete();
		base.transform.parent.gameObject.SetActive(false);
	}

	public void bounce()
	{
		to = base.transform.localPosition;
		from = to;
		// Example: x 100 gives -40, 16, -6.4, 2.56 and -1.024; the next target, 0.41, is below 1,
		// so the chain stops at -1.024.
		to.x *= -0.4f;
		if (Mathf.Abs(to.x) < 1f)
		{
			// Removing the callback ends the chain, and no final tween is played.
			GetComponent<TweenPosition>().RemoveOnFinished(bounce_delegate);
			return;
		}
		GetComponent<TweenPosition>().ResetToBeginning();
		GetComponent<TweenPosition>().to = to;
		GetComponent<TweenPosition>().from = from;
		GetComponent<TweenPosition>().duration = 0.2f;
		GetComponent<TweenPosition>().PlayForward();
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
