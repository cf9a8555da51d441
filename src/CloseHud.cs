using UnityEngine;
using Assets.Scripts.Com.Cyvalio.Game.Data;

public class CloseHud : MonoBehaviour {

	public TweenPosition hud;
	public UIButton tableButton;
	public UIButton upButton;
	/// <summary>
	/// While this is enabled, the HUD tween is reversed and the two buttons stop taking input;
	/// OnDisable undoes both.
	/// </summary>
	void OnEnable () {
		hud.PlayReverse();
		tableButton.enabled = false;
		upButton.enabled = false;
	}
	
	void OnDisable () {
		hud.PlayForward();
		tableButton.enabled = true;
		upButton.enabled = true;
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
