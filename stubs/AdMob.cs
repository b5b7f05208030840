// Stand-in for the AdMob Android ad plug-in (AdMobAndroid, AdMobAndroidManager and its enums).
// Nothing is fetched: a banner is logged as shown, a requested interstitial arrives at once, and a
// displayed one is logged and closed by the viewer.
using System;
using UnityEngine;

public enum AdMobAdPlacement { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }
public enum AdMobAndroidAd { Banner, Leaderboard }

public static class AdMobAndroid
{
	static bool interstitialReady;

	public static void init(string publisherId) { Debug.Log("AdMob: init"); }
	public static void setTestDevices(string[] devices) { }

	public static void createBanner(string unitId, AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		Debug.Log("AdMob: banner " + type + " at " + placement);
		AdMobAndroidManager.raise(AdMobAndroidManager.receivedAdEvent);
	}

	public static void destroyBanner() { }

	public static void requestInterstital(string unitId)
	{
		Debug.Log("AdMob: interstitial requested");
		interstitialReady = true;
		AdMobAndroidManager.raise(AdMobAndroidManager.interstitialReceivedAdEvent);
	}

	public static bool isInterstitalReady() { return interstitialReady; }

	public static void displayInterstital()
	{
		if (!interstitialReady) return;
		interstitialReady = false;
		Debug.Log("AdMob: interstitial shown");
		AdMobAndroidManager.raise(AdMobAndroidManager.interstitialDismissingScreenEvent);
	}
}

public static class AdMobAndroidManager
{
	public static Action interstitialDismissingScreenEvent;
	public static Action<string> interstitialFailedToReceiveAdEvent;
	public static Action<string> failedToReceiveAdEvent;
	public static Action receivedAdEvent;
	public static Action interstitialReceivedAdEvent;
	public static Action leavingApplicationEvent;

	internal static void raise(Action handler) { if (handler != null) handler(); }
}
