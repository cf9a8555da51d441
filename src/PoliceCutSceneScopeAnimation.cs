/*
 * Freezes the Animator on this object by setting its playback speed to zero.
 */
using UnityEngine;

public class PoliceCutSceneScopeAnimation : MonoBehaviour {

	public void StopAnimation(){
		gameObject.GetComponent<Animator>().speed = 0;
	}
}
