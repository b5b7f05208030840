// Stand-ins for the IAS cross-promotion plug-in (IAS_Manager, PreBanner) and the analytics service
// (GoogleAnalytics). Each logs what it is asked to do.
using UnityEngine;

public class IAS_Manager
{
	public static IAS_Manager Instance = new IAS_Manager();
	public void ResetMainBanners() { Debug.Log("IAS: main banners reset"); }
}

public class PreBanner : MonoBehaviour
{
	public void OnClick() { Debug.Log("IAS: promotion opened"); }
}

public class GoogleAnalytics
{
	public static void recordEvent(string eventName) { Debug.Log("Analytics: " + eventName); }
}
