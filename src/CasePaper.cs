/*
 * Shows a case paper with a photo and, on request, animates the photo onto a notice board.
 * OnEnable finds the Photo, Paper and Investigate children by name and reads the photo's target
 * position from an XML resource. MovePhotoToNoticeBoard then uses those children and that position
 * to drive NGUI tweens, and PositionToScreen can replace the target beforehand. OnEnable has to
 * run before MovePhotoToNoticeBoard, because it fills the child fields.
 */
using UnityEngine;
using System.Xml;
using Assets.Scripts.Com.Cyvalio.Game.Data;

public class CasePaper : MonoBehaviour {

	private GameObject photo;
	private GameObject paper;
	private GameObject investigate;
	public GameObject notice_board;
	/// <summary>
	/// Target position for the photo tween; it stays the zero vector when no XML entry matches the
	/// photo.
	/// </summary>
	Vector3 Victim_Clue_Position;

	void OnEnable () {
		string package_photo = "char_ph_1";

		Victim_Clue_Position = new Vector3 ();
		// Only direct children are searched, so the three names must sit one level below this
		// object.
		foreach (Transform t in transform) {
			if(t.gameObject.name == "Photo"){
				photo = t.gameObject;
			}
			if(t.gameObject.name == "Paper"){
				paper = t.gameObject;
			}
			if(t.gameObject.name == "Investigate"){
				investigate = t.gameObject;
			}
		}
		XmlDocument doc = new System.Xml.XmlDocument();
		TextAsset textAsset = (TextAsset)Resources.Load("notice_board_cordinates_updated", typeof(TextAsset));
		doc.LoadXml(textAsset.text);
		var nodes = doc.SelectNodes("other/sp");
		foreach (XmlElement node in nodes)
		{
			string spr_Name = node.GetAttribute("objPath");
			// Only the entry for this photo sets the position; if several entries match, the last
			// one wins.
			if(spr_Name == package_photo){
				
				// Maps the XML coordinates and then scales both by 1.2; for example x=50, y=50
				// gives 16*50-800=0 and 450-9*50=0, so the target is (0,0,0).
				Victim_Clue_Position.x = 16 * float.Parse(node.GetAttribute("x"))- (800);
				Victim_Clue_Position.y = 450 - 9 * float.Parse(node.GetAttribute("y"));
				Victim_Clue_Position.z = 0f;
				Victim_Clue_Position.x = Victim_Clue_Position.x * 1.2f;
				Victim_Clue_Position.y = Victim_Clue_Position.y * 1.2f;
			}
		}
	}
	public void PositionToScreen(GameObject obj){
		Victim_Clue_Position = GameObject.FindGameObjectWithTag("Canvas_Camera").GetComponent<Camera>().WorldToScreenPoint(obj.transform.position);
	}

	public void ClosePhoto(){
		gameObject.SetActive (false);
	}
	public void MovePhotoToNoticeBoard(){
		notice_board.SetActive (true);
		photo.GetComponent<TweenPosition> ().ResetToBeginning ();
		// The move starts from the photo's current position mirrored across x.
		photo.GetComponent<TweenPosition> ().from = new Vector3 (- photo.transform.localPosition.x, photo.transform.localPosition.y, photo.transform.localPosition.z);
		photo.GetComponent<TweenPosition> ().to = Victim_Clue_Position;
		photo.GetComponent<TweenPosition> ().duration = 1f;
		photo.GetComponent<TweenPosition> ().enabled = true;
		photo.GetComponent<TweenPosition> ().PlayForward ();
		// When the one-second move ends, InvestigateComplete is called on CaseFilesGUI.instance.
		photo.GetComponent<TweenPosition> ().AddOnFinished(new EventDelegate(CaseFilesGUI.instance, "InvestigateComplete"));
		
		photo.GetComponent<TweenScale> ().ResetToBeginning ();
		photo.GetComponent<TweenScale> ().from = Vector3.one;
		photo.GetComponent<TweenScale> ().to = new Vector3 (0.33f, 0.33f, 0.33f);
		photo.GetComponent<TweenScale> ().duration = 1f;
		photo.GetComponent<TweenScale> ().enabled = true;
		photo.GetComponent<TweenScale> ().PlayForward ();

		paper.GetComponent<TweenAlpha> ().ResetToBeginning ();
		paper.GetComponent<TweenAlpha> ().from = 1;
		paper.GetComponent<TweenAlpha> ().to = 0;
		paper.GetComponent<TweenAlpha> ().duration = 0.1f;
		paper.GetComponent<TweenAlpha> ().enabled = true;
		paper.GetComponent<TweenAlpha> ().PlayForward ();

		// Investigate is hidden at once; its fade tween is still reset and started.
		investigate.SetActive (false);
		investigate.GetComponent<TweenAlpha> ().ResetToBeginning ();
		investigate.GetComponent<TweenAlpha> ().from = 1;
		investigate.GetComponent<TweenAlpha> ().to = 0;
		investigate.GetComponent<TweenAlpha> ().duration = 0.1f;
		investigate.GetComponent<TweenAlpha> ().enabled = true;
		investigate.GetComponent<TweenAlpha> ().PlayForward ();
	}

	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}

}
