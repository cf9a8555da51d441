using UnityEngine;

public class CellReader : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Swaps the button's idle sprite so it keeps showing the pressed look.
	/// </summary>
	public void Change(){
		GetComponent<UIButton>().normalSprite = "pressed";
		Debug.Log("pressed");
	}
}
