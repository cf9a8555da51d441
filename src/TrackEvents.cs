/*
 * Three constant event-name strings, two about locations and one about an upscale.
 */
using UnityEngine;

public class TrackEvents 
{

	#region GENERAL_EVENTS
	public const string TRACK_LOCATION_UNLOCKED = "Location Unlocked";
	public const string TRACK_LOCATION_VISITED = "Location Visited";
	public const string TRACK_UP_SCALE_INITIATED = "Upscale Initiated";


	#endregion
}
