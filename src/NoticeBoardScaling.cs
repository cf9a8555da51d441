using UnityEngine;

/// <summary>
/// Owns the single 3D board instance under this transform.
/// </summary>
public class NoticeBoardScaling : MonoBehaviour {

	public GameObject NoticeBoard;
	GameObject temp;

	// Use this for initialization
	void Start () {
	}

	void OnEnable () {
	}

	public void DestroyNoticeBoard () {
		foreach(Transform child in transform){
			Destroy(child.gameObject);
		}
	}
	
	public void GenerateNoticeBoard(){
		temp = Instantiate(NoticeBoard, Vector3.zero, Quaternion.identity) as GameObject;

		temp.name = "NoticeBoard3D";
		temp.transform.parent = this.transform;

		temp.transform.localEulerAngles = Vector3.zero;
		temp.transform.localPosition = Vector3.zero;
		temp.transform.localScale = Vector3.one;
		
		// Removes an empty object named "New Game Object", if there is one.
		Destroy(GameObject.Find("New Game Object"));
	}
	// Update is called once per frame
	void Update () {
	
	}
}
