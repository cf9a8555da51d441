/*
 * An empty MonoBehaviour whose enable, start and update hooks do nothing.
 */
using UnityEngine;

public class GUI_test : MonoBehaviour
{
	private void OnEnable()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
