/*
 * Builds a credits label from the credits XML resource and scrolls it upward. OnEnable writes the
 * text, places the label below its start point according to its height and the index n, and sizes
 * the collider to the label. FixedUpdate then raises it a little on each physics step.
 */
using UnityEngine;
using System.Xml;

using Assets.Scripts.Com.Cyvalio.Game.Data;

public class CreditsScrolling : MonoBehaviour {

	Vector3 pos;
	UILabel credits_text;
	public int n=0;
	void OnEnable () {
		XmlDocument credit = new XmlDocument();
		TextAsset textAsset = (TextAsset)Resources.Load ("credits", typeof(TextAsset));
		credit.LoadXml(textAsset.text);
		
		
		credits_text = GetComponent<UILabel>();
		credits_text.text = string.Empty;
		var companies = credit.SelectNodes("root/company");
		foreach (XmlElement company in companies)
		{
			
			// Each company's credits follow the previous company's after a blank line.
			credits_text.text += (credits_text.text.Length > 0 ? "\n\n" : string.Empty) + company.GetAttribute("name");
			var titleList = company.SelectNodes("title");
			
			foreach (XmlElement title in titleList)
			{
				// Each title follows a blank line, and each employee name goes on its own line
				// under it.
				credits_text.text += "\n\n"+title.GetAttribute("name");
				
				var groups = title.SelectNodes("group");
				
				foreach (XmlElement group in groups)
				{
					var employees = group.SelectNodes("employee");
					foreach (XmlElement employee in employees)
					{
						credits_text.text += "\n"+employee.GetAttribute("name");
					}
					
				}
			}
			
			
		}

		pos = transform.localPosition;

		// The label starts half its height plus 100 below the origin, then drops one more height
		// plus 100 for each n; a height of 2000 with n=1 gives -1000-100-2000-100=-3200.
		pos.y = GetComponent<UIWidget> ().localSize.y / 2f * -1f;
		pos.y -= 100;
		for(int i=0; i<n;i++){
			pos.y -= GetComponent<UIWidget> ().localSize.y;
			pos.y -= 100;
		}
		transform.localPosition = pos;


		Vector3 _NewColliderSize = new Vector3();
		_NewColliderSize.x = GetComponent<UIWidget>().localSize.x;
		_NewColliderSize.y = GetComponent<UIWidget>().localSize.y;
		_NewColliderSize.z = 0;
		GetComponent<BoxCollider>().size = _NewColliderSize ;

	}

	void FixedUpdate () {
		pos = transform.position;

		// The scroll moves the world position, while the start position was set in local space.
		pos.y += Time.deltaTime / 10;
		transform.position = pos;
	}

	void Start () {
	}

	void Update () {
	}

}
