using UnityEngine;



/// <summary>
/// Holds no state, and its Unity callbacks do nothing.
/// </summary>
public class GameFactory : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
