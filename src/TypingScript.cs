using System.Collections;
using UnityEngine;

// On the notice board's "Print Clue" card. NoticeBoard fills it and shows it sliding in; it then types the
// result lines up to requirementsID into "Result Text/1".."3", flies to finalDestination shrinking to the
// pinned clue's size, and ends in NoticeBoard.FadeDelay, which reveals the pinned clue (CLUE_PRINTED).
// The board counts as printing while the card runs, so the next queued clue waits for it.
public class TypingScript : MonoBehaviour
{
	public string clueID;
	public string requirementsID;
	public string text1;
	public string text2;
	public string text3;
	public Vector3 finalDestination;
	public float letterTime = 0.02f;

	void OnEnable()
	{
		StartCoroutine(Print());
	}

	IEnumerator Print()
	{
		NoticeBoard board = transform.parent.GetComponent<NoticeBoard>();
		board.printing = true;
		TweenPosition move = GetComponent<TweenPosition>();
		yield return new WaitForSeconds(move.duration);
		string[] texts = { text1, text2, text3 };
		int lines = int.Parse(requirementsID);
		for (int i = 1; i <= 3; i++)
		{
			UILabel label = transform.Find("Result Text/" + i).GetComponent<UILabel>();
			string text = i <= lines && texts[i - 1] != null ? texts[i - 1] : string.Empty;
			label.text = string.Empty;
			for (int c = 1; c <= text.Length; c++)
			{
				label.text = text.Substring(0, c);
				yield return new WaitForSeconds(letterTime);
			}
		}
		move.from = transform.localPosition;
		move.to = finalDestination;
		move.ResetToBeginning();
		move.PlayForward();
		TweenScale scale = GetComponent<TweenScale>();
		scale.from = Vector3.one;
		scale.to = new Vector3(0.2f, 0.2f, 0.2f);
		scale.ResetToBeginning();
		scale.PlayForward();
		yield return new WaitForSeconds(Mathf.Max(move.duration, scale.duration));
		yield return new WaitForSeconds(board.FadeDelay());
		board.printing = false;
		board.blackBG.SetActive(false);
		gameObject.SetActive(false);
	}
}
