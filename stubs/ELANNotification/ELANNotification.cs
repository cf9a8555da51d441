// Stand-in for the ELAN local-notification plugin: send() logs the notification it would schedule on the device.
using UnityEngine;

public class ELANNotification : MonoBehaviour
{
	public string title, message;
	public int delay;

	public void send() { Debug.Log("Notification in " + delay + "s: " + title + " - " + message); }
}
