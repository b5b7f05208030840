/*
 * Runs the title menu. Each frame it points the follow camera at this menu's targets, asks for the
 * top-right advert once, and checks the escape key. gogo hands control to level selection and
 * clears the once-only ad flag, so the advert is requested again when the player returns. In
 * testing mode, Start wipes the saved rate-screen flag, medal and best distance.
 */
using UnityEngine;

public class Menu_Intro : MonoBehaviour {
	
	public static Menu_Intro self = null;
    public GameObject levelSelect;
    public GameObject moreGamesButton;

    public GameObject followObj;
    public GameObject lookObj;

    static bool addedIAS;
    static bool addedAdmob;
	
	private int framesSinceIAS = -1;

	int frameCount;
	int fixedFrameCount;
	
	bool escWasDown;

	void Start () {
		self = this;
        gameObject.SetActive(true);
		if (Persistent.testing) {
			PlayerPrefs.SetInt("shownRateScreen", 0);
			PlayerPrefs.SetInt("medal", 0);
			PlayerPrefs.SetFloat("best", 0);
			PlayerPrefs.Save();
		}
	}
	
	void FixedUpdate () {
		fixedFrameCount++;
	}
	
	void Update () {
        if (self != null && CameraFollow2D.self != null) {
            CameraFollow2D.self.camLookTarget = self.lookObj.transform;
            CameraFollow2D.self.camPosTarget = self.followObj;
        }
        if (Persistent.self != null && !Persistent.disableAds) {
            if (!addedAdmob) {
                addedAdmob = true;
                AdHandler.showTopRightAdvert(true, false);
            }
        }
        Persistent.checkEscapeKeyForExitScreen();
        frameCount++;
    }
    public static void gogo () {
        // A static entry point for callers that hold no reference; it does nothing until Start has
        // set self.
        if (self != null) {
            self.gogogo();
        }
    }
    void gogogo () {
        levelSelect.SetActive(true);
        Menu_LevelSelect.show();
        gameObject.SetActive(false);
        addedIAS = false;
        addedAdmob = false;
        frameCount = 0;
		framesSinceIAS = -1;
    }
}
