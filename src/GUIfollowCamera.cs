/*
 * On enable, finds the object named "Main Camera" and stores this object's position offset from
 * it; the empty Update never uses that offset.
 */
using UnityEngine;

public class GUIfollowCamera : MonoBehaviour
{
	private Vector3 posDifference;

	private GameObject mainCamera;

	private void OnEnable()
	{
		mainCamera = GameObject.Find("Main Camera");
		posDifference = base.transform.position - mainCamera.transform.position;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
