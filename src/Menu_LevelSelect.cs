/*
 * Drives level selection and the level lifecycle through static state shared by all its methods. A
 * click or touch on an object named with a level number calls LoadLevel with the brief flag, which
 * stores briefCache and shows the brief. loadFromBrief then calls LoadLevel without the flag,
 * which clears the old level and stores levelCache. The next LateUpdate passes that value to
 * continueLoadingLevel, which instantiates the level and plane prefabs. RegisterBikeDidLoad and
 * RegisterLevelDidLoad each set a flag, and once both are set LoadingComplete starts play;
 * LevelComplete or LevelCrash end it.
 */
using UnityEngine;

public class Menu_LevelSelect : MonoBehaviour {
    public GameObject loadingScreen;
    public mobileControlsCS mobControls;
    public iPhoneTextCS phoneText;
    public GUITexture moreGamesButton;
	
	public static Menu_LevelSelect self;
	public static bool playing;
	public static bool loading;
    public static bool has_selected_one_level;
    static bool needsRefresh;
	
	int frameCount;
	bool escWasDown;
	
	static GameObject bikeInstance;
	static GameObject levelInstance;
	public static int currentLevelID;
	public static int levelFrameCount;
	static bool level_has_loaded;
	static bool bike_has_loaded;
    static bool adDidLoad;

    public static string bikeString = "plane_707";

    /// <summary>
    /// A value of -1 means nothing is pending. A levelCache above -1 makes LateUpdate finish a
    /// load.
    /// </summary>
    static int briefCache = -1;
    static int levelCache = -1;

    public static string currentLevel = "lev_1";

    void Awake () {
        self = this;
    }

    /// <summary>
    /// Runs from Update after show has set needsRefresh, so it runs only once the selection objects
    /// are active.
    /// </summary>
    void refresh () {
        needsRefresh = false;
        // A levelMax of 0 means there is no progress yet, so level 1 is unlocked by giving it
        // badge 1.
        if (PlayerPrefs.GetInt("levelMax") == 0) {
            PlayerPrefs.SetInt("levelMax", 1);
			PlayerPrefs.SetInt("badges_1", 1);
        }
        for (int i = 1; i <= 20; i++) {
            if (GameObject.Find(i.ToString())) {
                int badge = PlayerPrefs.GetInt("badges_" + i.ToString(), 0);
                // A level becomes clickable once it has any badge, or when testing mode is on.
                GameObject.Find(i.ToString()).collider.enabled = badge > 0 || Persistent.testing;
                Renderer rendMesh = GameObject.Find(i.ToString()).renderer;
                rendMesh.enabled = true;
                // Badge 0, or any value outside 1 to 4, shows the lock. LevelComplete writes 2 to
                // 4: for example, flying all waypoints but arriving late stores 3 and shows
                // material_select_two.
                switch (badge) {
                    default:
                        rendMesh.material = Persistent.self.material_select_lock;
                        break;
                    case 1:
                        rendMesh.material = Persistent.self.materials_select_blank;
                        break;
                    case 2:
                        rendMesh.material = Persistent.self.material_select_one;
                        break;
                    case 3:
                        rendMesh.material = Persistent.self.material_select_two;
                        break;
                    case 4:
                        rendMesh.material = Persistent.self.material_select_full;
                        break;
                }
            }
        }
        // Testing mode hides all twenty level meshes, while the loop above has left their
        // colliders enabled.
        if (Persistent.testing) {
            for (int i = 1; i <= 20; i++) {
                GameObject.Find(i.ToString()).renderer.enabled = false;
            }
        }
    }

    void FixedUpdate () {
        if (playing) levelFrameCount++;
        frameCount++;	
    }

    void LateUpdate () {
        // LoadLevel stores levelCache and activates this object, so the load is finished here in a
        // later LateUpdate rather than inside LoadLevel.
        if (levelCache > -1) {
            continueLoadingLevel(levelCache);
        }
    }

    void showBrief (int briefNum) {
        
    }
	void Update () {
        if (!Camera.main) return;
        if (needsRefresh) refresh();
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // F6 turns testing mode on and refreshes at once, which makes every level clickable.
        if (Input.GetKeyDown(KeyCode.F6) && !Persistent.testing) { Persistent.testing = true; refresh(); }
        RaycastHit hit;
        // The clicked object's name is parsed as the level number; an object named "undo" returns
        // to the intro instead.
        if (Physics.Raycast(ray, out hit) && Input.GetMouseButtonDown(0) && hit.collider != null && hit.collider.gameObject.GetComponent<MeshRenderer>() != null) {
            if (hit.collider.gameObject.name == "undo") {
                showIntro();
            } else if (hit.collider != null) {
                int levelToGo = int.Parse(hit.collider.gameObject.name);
                LoadLevel(levelToGo, true);
            }
        }
        // The touch path has no MeshRenderer check, so every hit other than "undo" is parsed as a
        // level number.
        foreach (Touch thisTouch in Input.touches) {
            if (thisTouch.phase == TouchPhase.Began) {
                Ray newRay = Camera.main.ScreenPointToRay(thisTouch.position);
                RaycastHit hitInfo;
                if (Physics.Raycast(newRay, out hitInfo) && hitInfo.collider != null) {
                    if (hitInfo.collider.gameObject.name == "undo") { showIntro(); continue; }
                    if (loadingScreen != null) loadingScreen.SetActive(true);
                    int levelToGo = int.Parse(hitInfo.collider.gameObject.name);
                    LoadLevel(levelToGo, true);
                }
            }
        }
        // The escape key is checked only while this screen is idle, not during loading or play.
        if (!loading && !playing) {
            Persistent.checkEscapeKeyForExitScreen();
        }
	}
	public static void showIntro() {
        ClearLevel();
		LoopScript.reset();
        self.gameObject.SetActive(false);
        if (self.moreGamesButton) self.moreGamesButton.gameObject.SetActive(false);
        GoogleAnalytics.recordEvent("Level Select");
        Menu_Intro.self.gameObject.SetActive(true);
	}

    public static void ClearLevel(bool reloadingSameLevel = false) {
        Joystick.restartJoysticks();
        Lever.restartJoysticks();
		reloadingSameLevel = false;
		ControlHandler.throttleDown = false;
		// Puts the crash reason back to its too-close default for the next attempt.
		Persistent.crash_reason = Persistent.CRASH_REASON_TOOCLOSE;
		Persistent.self.radar_quad.SetActive(false);
		Persistent.self.velo_quad.SetActive(false);
        // Clearing each loaded flag along with its destroyed instance makes the next load wait for
        // fresh RegisterBikeDidLoad and RegisterLevelDidLoad calls.
        if (bikeInstance != null) {
            Destroy(bikeInstance);
            bike_has_loaded = false;
        }
        if (!reloadingSameLevel && levelInstance != null) {
            Destroy(levelInstance);
            level_has_loaded = false;
        }
        BatteryIndicator.flashArrow(null);
        Persistent.Toast(string.Empty);
		MeshRadar.clearTargets();
		Fire.clearList();
        if (!reloadingSameLevel) {
            // A currentLevelID of 0 marks that no level is loaded, and continueLoadingLevel
            // compares against it.
            currentLevelID = 0;
        }
        BodyTrigger.inLandingArea = false;
        Menu_Ingame.clearMe();
        ControlHandler.hideControls();
        iPhoneTextCS.clearMe();
		playing = false;
		levelFrameCount = 0;
		Wrapper.cleanup();
    }
    public static void nextLevel() {
		if (!Persistent.disableAds) AdHandler.showLargeAd();
        // The next level goes through its brief screen, after a large ad unless ads are disabled.
        LoadLevel(currentLevelID + 1, true);
    }
    public static void restartLevel() {
        // A restart skips the brief and reloads straight away.
        LoadLevel(currentLevelID);
    }
    public static void loadFromBrief() {
        LoadLevel(briefCache);
    }
	public static void LoadLevel(int inLevel, bool showBrief = false) {
        if (showBrief) {
            // The selection screen stays hidden while the brief is up; loading starts only when
            // loadFromBrief is called with the level kept in briefCache.
            briefCache = inLevel;
			self.gameObject.SetActive(false);
			Menu_Ingame.showBriefScreen(inLevel);
        }
        else {
            // loading stays true until LoadingComplete, and while it is true Update skips the
            // escape check.
            loading = true;
            // Activating this object is what lets LateUpdate run continueLoadingLevel.
            self.gameObject.SetActive(true);
            has_selected_one_level = true;
            levelCache = inLevel;
            LoopScript.reset();
            ClearLevel();
            self.loadingScreen.SetActive(true);
        }
	}
    static void continueLoadingLevel(int inLevel) {
        // Cleared first so that LateUpdate does not start the same load again on the next frame.
        levelCache = -1;
        string levelString = "lev_" + inLevel.ToString();
        // ClearLevel has set currentLevelID to 0 before this point, so the level prefab is loaded
        // for any level from 1 up; for example, inLevel 3 instantiates "lev_3".
        if (currentLevelID != inLevel) {
            levelInstance = (GameObject)Instantiate(Resources.Load(levelString, typeof(GameObject)));
        }
        bikeInstance = (GameObject)Instantiate(Resources.Load(bikeString, typeof(GameObject)));
        currentLevel = levelString;
        currentLevelID = inLevel;
        IAS_Manager.Instance.ResetMainBanners();
        // Deactivating this object also stops LateUpdate until the next LoadLevel.
        self.gameObject.SetActive(false);
    }

	public static void show(bool goStraightToIntro = false) {
		
		if (Persistent.self != null && !Persistent.disableAds) {
			AdHandler.hideAdverts();
			AdHandler.showTopRightAdvert(true, false);
		}
        if (self.moreGamesButton) self.moreGamesButton.gameObject.SetActive(false);
        ClearLevel();
        // needsRefresh defers refresh to the next Update.
        needsRefresh = true;
        
        if (self != null) self.gameObject.SetActive(true);
	}
	
	
	public static void RegisterBikeDidLoad () {
		bike_has_loaded = true;
		// Whichever of the two register calls comes second triggers LoadingComplete.
		if (bike_has_loaded && level_has_loaded) LoadingComplete();
	}

	public static void RegisterLevelDidLoad () {
		level_has_loaded = true;
		if (bike_has_loaded && level_has_loaded) LoadingComplete();
	}
	
	static void LoadingComplete () {
        CameraFollow2D.self.oldMode = false;
        ControlHandler.showControls();
        BatteryIndicator.goingForward = true;
        BatteryIndicator.force_update();
        self.loadingScreen.SetActive(false);
        self.phoneText.gameObject.SetActive(true);
        iPhoneTextCS.setText(string.Empty);
        if (self.moreGamesButton) self.moreGamesButton.gameObject.SetActive(true);
        if (!Persistent.disableAds) AdHandler.hideAdverts();
		Persistent.toastTimer = 1;
        // numPlays counts finished level loads across sessions in PlayerPrefs and is sent with an
        // analytics event.
        int numPlays = PlayerPrefs.GetInt("numPlays", 0);
        numPlays++;
        PlayerPrefs.SetInt("numPlays", numPlays);
        GoogleAnalytics.recordEvent("Num Plays: " + numPlays);
        playing = true;
		loading = false;
		Persistent.self.radar_quad.SetActive(true);
		Persistent.self.velo_quad.SetActive(true);
	}

    public static void LevelComplete () {
        playing = false;
        BodyTrigger.finish = true;
		Motorcycle_Controller.isControllable = false;
		// levelMax only grows and stops at 20. With levelMax at 3, finishing level 3 stores 4,
		// while replaying level 1 leaves it unchanged.
		if (PlayerPrefs.GetInt("levelMax") <= currentLevelID && PlayerPrefs.GetInt("levelMax") != 20) {
            PlayerPrefs.SetInt("levelMax", currentLevelID+1);
		}
		ControlHandler.hideBottomControls();
        Menu_Ingame.showLevelPassed();
        GoogleAnalytics.recordEvent("Level Passed: " + currentLevelID);
        if (self.moreGamesButton) self.moreGamesButton.gameObject.SetActive(false);
        iPhoneTextCS.self.gameObject.SetActive(false);
        showMiddleAdmob();
		MeshRadar.setPos();
		MeshVelo.setPos();
		Persistent.self.radar_quad.SetActive(false);
		Persistent.self.velo_quad.SetActive(false);
		// Base badge is 2, plus one each for all loops and for arriving on time, giving a maximum
		// of 4. A stored badge is never lowered, and a locked next level is unlocked with 1.
		int badgeAmount = 2;
		// Example: flying all waypoints but running out of time gives 3.
		if (LoopScript.did_get_all_loops) badgeAmount++;
		if (Motorcycle_Controller.timeLeft > 0f) badgeAmount++;
		if (badgeAmount > PlayerPrefs.GetInt("badges_" + currentLevelID.ToString())) PlayerPrefs.SetInt("badges_" + currentLevelID.ToString(), badgeAmount);
		if (PlayerPrefs.GetInt("badges_" + (currentLevelID+1).ToString()) == 0) PlayerPrefs.SetInt("badges_" + (currentLevelID+1).ToString(), 1);
    }

    public static void pauseGame() {
        // Pausing moves rendering to the second camera, and the plane itself is paused only during
        // play.
        CameraFollow2D.self.GetComponent<Camera>().enabled = false;
        Persistent.self.secondCamera.enabled = true;
        if (playing) Motorcycle_Controller.pause();
    }
    public static void unPauseGame() {
        Persistent.self.secondCamera.enabled = false;
        CameraFollow2D.self.GetComponent<Camera>().enabled = true;
        if (playing) Motorcycle_Controller.unpause();
    }

    public static void LevelCrash() {
        // Stops play, shows the crash restart screen and hides the in-level overlays.
        playing = false;
        Menu_Ingame.showRestartScreenBasic();
        GoogleAnalytics.recordEvent("Level Failed: " + currentLevelID);
        if (self.moreGamesButton) self.moreGamesButton.gameObject.SetActive(false);
        iPhoneTextCS.self.gameObject.SetActive(false);
        showMiddleAdmob();
		Persistent.self.radar_quad.SetActive(false);
		Persistent.self.velo_quad.SetActive(false);
    }

    public static void showMiddleAdmob() {
        // Uses the same ad handling as show: other adverts are hidden and the top-right one is
        // requested again, unless ads are disabled.
        if (Persistent.self != null && !Persistent.disableAds) {
			AdHandler.hideAdverts();
			AdHandler.showTopRightAdvert(true, false);
		}
    }

}
