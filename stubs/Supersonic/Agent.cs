// Stand-in for the Supersonic ads SDK: no rewarded video is ever available.
using UnityEngine;

namespace Supersonic
{
	public static class Agent
	{
		public static bool isRewardedVideoAvailable() { return false; }
		public static void showRewardedVideo() { Debug.Log("Supersonic: no rewarded video available"); }
	}
}
