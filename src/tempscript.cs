using UnityEngine;

public class tempscript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	/// <summary>
	/// Empty handler; calling it does nothing.
	/// </summary>
	public void restartVideo(){
	}
	
}
