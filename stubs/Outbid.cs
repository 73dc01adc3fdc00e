// Stand-in for the Outbid ad SDK: "shows" an ad by writing a line. A rewarded video is available and watched to
// the end unless videoAvailable (a setting for tests) is false.
using System;
using UnityEngine;

public static class Outbid
{
	public static bool videoAvailable = true;

	public static bool isInterstitalAvailable() { return true; }
	public static bool isRewardedVideoAvailable() { return videoAvailable; }
	public static void showInterstitial() { Debug.Log("Outbid: interstitial shown"); }
	public static void showBanner() { Debug.Log("Outbid: banner shown"); }
	public static void hideBanner() { Debug.Log("Outbid: banner hidden"); }

	public static void showRewardedVideo(Action started, Action<bool> finished)
	{
		Debug.Log("Outbid: rewarded video shown");
		started();
		finished(true);
	}
}
