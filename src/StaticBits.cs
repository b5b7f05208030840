using UnityEngine;

/// <summary>
/// Store addresses and the rate-me action.
/// </summary>
public class StaticBits {
	public static string rateURL = "market://details?id=XXXXXXXXXXXXXXXX";
	public static string moreGamesURL = "market://search?q=pub:XXXXXXXXXXXXXXXX";

	/// <summary>
	/// Opens the game's store page and remembers that the player was asked.
	/// </summary>
	public static void RateMe () {
		PlayerPrefs.SetInt("shownRateScreen", 1);
		PlayerPrefs.Save();
		Application.OpenURL(rateURL);
	}
}
