using UnityEngine;

/// <summary>
/// Owns the single 3D board instance under this transform.
/// </summary>
public class NoticeBoardScaling : MonoBehaviour {

	public GameObject NoticeBoard;
	GameObject board;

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
		board = Instantiate(NoticeBoard, Vector3.zero, Quaternion.identity) as GameObject;

		board.name = "NoticeBoard3D";
		board.transform.parent = this.transform;

		board.transform.localEulerAngles = Vector3.zero;
		board.transform.localPosition = Vector3.zero;
		board.transform.localScale = Vector3.one;
		
		// Removes an empty object named "New Game Object", if there is one.
		Destroy(GameObject.Find("New Game Object"));
	}
	// Update is called once per frame
	void Update () {
	
	}
}
