using UnityEngine;

/// <summary>
/// Base class with no behaviour; it serves only as a common type.
/// </summary>
public class Attachable : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
