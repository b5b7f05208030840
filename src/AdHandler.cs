/*
 * Wraps an AdMob Android plugin so the rest of the game can show banners and a full-screen
 * interstitial, subject to Persistent.disableAds. init registers the banner unit and forces a
 * first interstitial request. Each request or banner call first goes through setTestDevices, which
 * hooks the plugin's events once. Two static flags track outstanding loads: requestInterstitial
 * sets waiting_for_interstitial, the received-ad event clears it, and showLargeAd refuses to
 * display while it is set. When a shown interstitial is dismissed, a new one is requested at once
 * so the next showLargeAd can find one ready.
 */
using UnityEngine;

public class AdHandler {
	public static bool initialised = false;
	
	public static bool waiting_for_banner = false;
	public static bool waiting_for_interstitial = false;
	
	public static string ID_BANNER 			= "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_ID";
	private static bool has_set_test_devices = false;
	
	/// <summary>
	/// Runs once unless force is true; a forced call repeats the plugin init and the interstitial
	/// request.
	/// </summary>
	public static void init(bool force = false){
		if (!initialised || force){
			// Set before requestInterstitial so that setTestDevices, which needs initialised,
			// hooks the event handlers during this first request.
			initialised = true;
			
			AdMobAndroid.init(ID_BANNER);
			requestInterstitial(true);
			Debug.Log("requesting ads...");
		}
	}
	
	public static bool willAdvertShow(){
		return !Persistent.disableAds;
	}
	
	/// <summary>
	/// has_set_test_devices makes sure each handler is added to the plugin events only once. Before
	/// init this does nothing, so the hooking waits for a later call.
	/// </summary>
	static void setTestDevices(){
		if (initialised && !has_set_test_devices){
			has_set_test_devices = true;
			AdMobAndroid.setTestDevices(new string[] {});
			AdMobAndroidManager.interstitialDismissingScreenEvent += HandleAdMobAndroidManagerinterstitialDismissingScreenEvent;
			AdMobAndroidManager.interstitialFailedToReceiveAdEvent += HandleAdMobAndroidManagerinterstitialFailedToReceiveAdEvent;
			AdMobAndroidManager.failedToReceiveAdEvent += HandleAdMobAndroidManagerfailedToReceiveAdEvent;
			AdMobAndroidManager.receivedAdEvent += HandleAdMobAndroidManagerreceivedAdEvent;
			AdMobAndroidManager.interstitialReceivedAdEvent += HandleAdMobAndroidManagerinterstitialReceivedAdEvent;
			AdMobAndroidManager.leavingApplicationEvent += HandleAdMobAndroidManagerleavingApplicationEvent;
		}
	}

	static void HandleAdMobAndroidManagerleavingApplicationEvent ()
	{
		
	}

	static void HandleAdMobAndroidManagerinterstitialReceivedAdEvent ()
	{
		waiting_for_interstitial = false;
	}

	static void HandleAdMobAndroidManagerreceivedAdEvent ()
	{
		waiting_for_banner = false;
	}

	static void HandleAdMobAndroidManagerfailedToReceiveAdEvent (string obj)
	{
		
	}

	static void HandleAdMobAndroidManagerinterstitialFailedToReceiveAdEvent (string obj)
	{
		
	}

	static void HandleAdMobAndroidManagerinterstitialDismissingScreenEvent ()
	{
		dismissed();
	}
	
	public static bool isTablet(){
		float w, h, inch;
		w = Screen.currentResolution.width;
		h = Screen.currentResolution.height;
		inch = Screen.dpi;
		// Gives the diagonal in inches, truncated to two decimals. For example, 1920×1080 at 440
		// dpi gives sides of 4.36 and 2.45 inches and a diagonal of 5.0066, stored as 5.00, which
		// is not above 5, so the device counts as a phone. A dpi of 0 makes the divisions infinite
		// and reports a tablet.
		float screenSize = (Mathf.Floor((Mathf.Sqrt(Mathf.Pow(w/inch,2) + Mathf.Pow(h/inch, 2))) * 100)/100);
		bool isTablet = false;
		if (screenSize > 5){
			isTablet = true;
		}
		return isTablet;
	}
	
	public static void showTopRightAdvert(bool bottom = false,bool right = true){
		setTestDevices();
		AdMobAdPlacement pos = AdMobAdPlacement.TopRight;
		if (bottom){
			pos = AdMobAdPlacement.BottomLeft;
		}
		// The last assignment in each branch decides pos, so it ends up BottomCenter when bottom
		// is set and Centered otherwise.
		if (bottom){
			if (right){
				pos = AdMobAdPlacement.BottomRight;
			} else {
				pos = AdMobAdPlacement.BottomRight;
			}
			pos = AdMobAdPlacement.BottomCenter;
		} else {	
			if (right){
				pos = AdMobAdPlacement.TopRight;
			} else {
				pos = AdMobAdPlacement.TopLeft;
			}
			pos = AdMobAdPlacement.Centered;
		}

		// The previous banner is removed first so only one exists. Tablets get the Leaderboard
		// size and other devices the standard Banner.
		AdMobAndroid.destroyBanner();
		if (isTablet()){
			AdMobAndroid.createBanner(ID_BANNER, AdMobAndroidAd.Leaderboard,pos);
		} else {
			AdMobAndroid.createBanner(ID_BANNER, AdMobAndroidAd.Banner,pos);
		}
	}

	// request interstitial
	public static void requestInterstitial(bool force = false){
		setTestDevices();
		// A ready interstitial satisfies a non-forced request and clears the waiting flag. force
		// skips that check, as init and dismissed both use.
		if (AdMobAndroid.isInterstitalReady() && !force){
			waiting_for_interstitial = false;
			return;
		}
		if (willAdvertShow()){
			waiting_for_interstitial = true;
			AdMobAndroid.requestInterstital("ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_ID");	
		}
	}
	
	public static void showLargeAd(){
		// While a load is pending nothing is shown. The banner is destroyed before the
		// interstitial covers the screen.
		if (!waiting_for_interstitial && willAdvertShow()){
			AdMobAndroid.destroyBanner();
			AdMobAndroid.displayInterstital();
			Persistent.isShowingInterstitial = true;
		}
	}
	public static void dismissed(){
		requestInterstitial(true);
	}
	
	public static void hideAdverts(){
		if (willAdvertShow()){
			destroyStuff();
		}
	}
	
	public static void destroyStuff(bool killContext = false){
		AdMobAndroid.destroyBanner();	
	}
}
