/*
 * Holds the in-game overlay screens (win, restart, brief, back, enjoy and rate) and offers static
 * methods that the level flow calls to show them and fill in their texts. Awake keeps the first
 * instance alive across scene loads as the shared self and destroys any later copy, so every
 * static method depends on Awake having run. Each message is written to two GUIText fields at
 * once. showRestartScreen keeps the best distance and the medal in PlayerPrefs.
 */
using UnityEngine;

public class Menu_Ingame : MonoBehaviour {
		
	public static Menu_Ingame self;
	public GameObject WinScreen;
	public GameObject WinScreenLastLevel;
	public GameObject RestartScreen;
	public GameObject MenuBackground;
	public GameObject enjoyScreen;
	public GameObject rateScreen;
	public GameObject clickGuard;
	public GameObject RestartScreenBasic;
	public GameObject briefScreen;
	public GameObject backScreen;
	public BriefReader briefReader;
	public GUIText medalText1;
	public GUIText medalText2;
	public GUIText bestScore1;
	public GUIText bestScore2;
	public GUIText myScore1;
	public GUIText myScore2;
	public GUIText restartText1;
	public GUIText restartText2;
	public GUIText winText1;
	public GUIText winText2;
	
	private static bool created = false;
	public static bool shownOneBrief = false;
	public static string[] medalNames = new string[] {"Bronze", "Silver", "Gold", "Platinum", "Awesome", "Cheater"};
	
	/// <summary>
	/// Deactivates all ten screen objects. The null check lets level clearing call this before any
	/// instance has woken.
	/// </summary>
	public static void clearMe () {
		if (self != null) {
			self.WinScreen.SetActive(false);
			self.WinScreenLastLevel.SetActive(false);
			self.RestartScreen.SetActive(false);
			self.MenuBackground.SetActive(false);
			self.enjoyScreen.SetActive(false);
			self.rateScreen.SetActive(false);
			self.clickGuard.SetActive(false);
			self.RestartScreenBasic.SetActive(false);
			self.briefScreen.SetActive(false);
			self.backScreen.SetActive(false);
		}
	}
	
	void Awake () {
		if (!created) {
			DontDestroyOnLoad(gameObject);
			created = true;
			self = this;
			if (clickGuard != null) {
				// Stretches the click guard to the screen size at wake time, so while it is active
				// it covers the whole screen as sized then.
				clickGuard.GetComponent<GUITexture>().pixelInset = new Rect(0f, 0f, Screen.width, Screen.height);
			}
		}
		else {
			Destroy(gameObject);
		}
	}
	
	public static void showBriefScreen (int inLevel) {
		// BriefReader's static setter works through its own self, so the reader held by this
		// persistent object is installed before the level values are set.
		BriefReader.self = self.briefReader;
		BriefReader.setValuesForLevel(inLevel);
		Persistent.self.disableUI();
		self.clickGuard.SetActive(true);
		self.briefScreen.SetActive(true);
		// The large ad appears only for the first brief screen, because the static flag then stays
		// set for the rest of the run in this code.
		if (!shownOneBrief) {
			shownOneBrief = true;
			AdHandler.showLargeAd();
		}
	}
	
	public static void showEnjoyScreen () {
		Persistent.self.disableUI();
		self.enjoyScreen.SetActive(true);
		self.clickGuard.SetActive(true);
	}
	
	public static void showRateScreen () {
		clearMe();
		iPhoneTextCS.clearMe();
		ControlHandler.hideControls();
		AdHandler.hideAdverts();
		self.rateScreen.SetActive(true);
		self.clickGuard.SetActive(true);	
	}
	
	public static void showLevelPassed () {
		Winimation.leftWing = true;
		Winimation.rightWing = true;
		// The checks run in order, so the waypoint message overwrites the late-arrival one when
		// both apply, and each failure clears its own wing. Example: time ran out but all loops
		// were flown gives "Penalty: Late arrival!" with only the left wing off.
		string myStr = "Full completion!";
		if (Motorcycle_Controller.timeLeft <= 0f) {
			myStr = "Penalty: Late arrival!";
			Winimation.leftWing = false;
		}
		if (!LoopScript.did_get_all_loops) {
			myStr = "Penalty: Didn't fly through all waypoints!";
			Winimation.rightWing = false;
		}
		Winimation.shouldReset = true;
		self.winText1.text = myStr;
		self.winText2.text = myStr;
		// Level 20 counts as the last level and gets its own win screen.
		if (Menu_LevelSelect.currentLevelID != 20) {
			self.WinScreen.SetActive(true);
		}
		else {
			self.WinScreenLastLevel.SetActive(true);
		}
	}
	
	public static void showBackScreen (int nextScreen = 0) {
		Menu_LevelSelect.pauseGame();
		self.backScreen.SetActive(true);
		AdHandler.hideAdverts();
		GoogleAnalytics.recordEvent("Exit Screen: " +Menu_LevelSelect.currentLevelID);
	}
	
	public static void hideBackScreen () {
		Menu_LevelSelect.unPauseGame();
		self.backScreen.SetActive(false);
		GoogleAnalytics.recordEvent("ExitMenu: Level Continued: " + Menu_LevelSelect.currentLevelID);
	}
	
	public static void showRestartScreenBasic () {
		// Starts from a generic message, and any later matching reason overwrites an earlier one.
		string reason = "Crashed!";
		if (Persistent.crash_reason == Persistent.CRASH_REASON_ROUGH_LANDING) reason = "Crash Landing!";
		if (Persistent.crash_reason == Persistent.CRASH_REASON_TOOCLOSE) reason = "Blew yourself up!";
		if (Persistent.crash_reason == Persistent.CRASH_REASON_OUT_OF_MISSILES) reason = "Out of missiles!";
		if (Persistent.crash_reason == Persistent.CRASH_REASON_OOB) reason = "Shot down!";
		self.restartText1.text = reason;
		self.restartText2.text = reason;
		ControlHandler.hideBottomControls();
		self.RestartScreenBasic.SetActive(true);
	}
	
	public static void showRestartScreen() {
		self.RestartScreen.SetActive(true);
		// The distance is the bike position rounded down, so 45.7 becomes 45.
		float totalDist = Mathf.Floor(Motorcycle_Controller.bikePos);
		float currentBest = PlayerPrefs.GetFloat("best", 0f);
		int medal = PlayerPrefs.GetInt("medal", 0);
		// The medal is recomputed only when a new best is set; otherwise the stored medal is
		// shown. The thresholds are strict: a best of 45 gives 2 (over 40 but not over 100), and a
		// best of exactly 20 leaves the medal unchanged.
		if (totalDist > currentBest) {
			currentBest = totalDist;
			PlayerPrefs.SetFloat("best", currentBest);
			if (currentBest > 20f) medal = 1;
			if (currentBest > 40f) medal = 2;
			if (currentBest > 100f) medal = 3;
			if (currentBest > 200f) medal = 4;
			PlayerPrefs.SetInt("medal", medal);
		}
		string medalString = "Medal: " + medalNames[medal];
		self.medalText1.text = medalString;
		self.medalText2.text = medalString;
		string bestString = currentBest + "m";
		self.bestScore1.text = bestString;
		self.bestScore2.text = bestString;
		string myString = totalDist + "m";
		self.myScore1.text = myString;
		self.myScore2.text = myString;
	}
}
