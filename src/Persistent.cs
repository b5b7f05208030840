using UnityEngine;

/// <summary>
/// The object that lives for the whole run: global flags, the crash reason, the toast line, the
/// pause camera, the radar and speed gauge, and the level-select materials. It starts the ads.
/// </summary>
public class Persistent : MonoBehaviour {
	public static Persistent self;
	public static bool disableAds = false;
	public static bool isShowingInterstitial = false;
	public static bool testing = false;
	public static bool analogue = false;

	public const int CRASH_REASON_TOOCLOSE = 0;
	public const int CRASH_REASON_CRASH = 1;
	public const int CRASH_REASON_ROUGH_LANDING = 2;
	public const int CRASH_REASON_OUT_OF_MISSILES = 3;
	public const int CRASH_REASON_OOB = 4;
	public static int crash_reason = CRASH_REASON_TOOCLOSE;

	/// <summary>
	/// Frames left on the toast line; it clears when this reaches 0.
	/// </summary>
	public static int toastTimer = -1;
	const int toastFrames = 120;

	public Camera secondCamera;
	public GameObject radar_quad;
	public GameObject velo_quad;
	public Material material_select_lock;
	public Material materials_select_blank;
	public Material material_select_one;
	public Material material_select_two;
	public Material material_select_full;
	public GUIText toastText,toastTextb;

	void Awake () {
		self = this;
	}

	void Start () {
		AdHandler.init();
	}

	void Update () {
		if (toastTimer > -1) {
			toastTimer--;
			if (toastTimer == 0) setToast(string.Empty);
		}
	}

	public static bool isMobile () {
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public static void Toast (string inString) {
		setToast(inString);
		toastTimer = toastFrames;
	}

	static void setToast (string inString) {
		if (self != null) {
			self.toastText.text = inString;
			self.toastTextb.text = inString;
		}
	}

	/// <summary>
	/// Hides the in-game UI: controls, HUD line, radar and speed gauge.
	/// </summary>
	public void disableUI () {
		ControlHandler.hideControls();
		if (iPhoneTextCS.self != null) iPhoneTextCS.self.gameObject.SetActive(false);
		radar_quad.SetActive(false);
		velo_quad.SetActive(false);
	}

	public static void checkEscapeKeyForExitScreen () {
		if (Input.GetKeyDown(KeyCode.Escape) && !Menu_Ingame.self.backScreen.activeSelf) {
			Menu_Ingame.showBackScreen();
		}
	}
}
