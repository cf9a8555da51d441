using UnityEngine;
using Assets.Scripts.Com.Cyvalio.Game.Data;

/// <summary>
/// Runs in edit mode as well, but every method body is empty.
/// </summary>
[ExecuteInEditMode]
public class AddMeshColliderLogic : Attachable {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
