using UnityEngine;

// On the "Tutorial" screen: after its "Label" gets new text, the text popup is put in the half of the
// screen away from the tutorial arrow, so it never covers what the arrow points at.
public class TutorialScript : MonoBehaviour
{
	public float popupY = 300f;

	public void PositionOfPopUp()
	{
		Transform label = transform.Find("Label");
		GameObject arrow = GameObject.Find("TutorialArrow");
		float y = (arrow != null && arrow.transform.localPosition.y < 0) ? popupY : -popupY;
		label.localPosition = new Vector3(label.localPosition.x, y, label.localPosition.z);
	}
}
