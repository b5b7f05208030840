/*
 * Handles one on-screen GUITexture button whose role is chosen by boolean flags. Every flag that
 * is set runs its action on a click. Each Update counts down a lock timer. While it is unlocked,
 * keyboard shortcuts are checked, then clicked() decides whether the press was a full click. A
 * click needs a frame with nothing over the button, then a press and release over it, and the
 * camera that is enabled must match secondCamera. A click relocks the button for 40 frames, then
 * performs the actions for the set flags: level flow, rating prompts, ads, analytics, quitting or
 * choosing the control mode.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour
{
  /// <summary>
  /// Buttons with this set respond only while Persistent's second camera is enabled; all others
  /// respond only while it is disabled.
  /// </summary>
  public bool secondCamera = false;
  
  public bool buttonActive = false;

  /// <summary>
  /// These flags are independent, so one button with several flags set runs all their actions in
  /// the order written in Update.
  /// </summary>
  public bool restartButton;
  public bool menuButton;
  public bool nextButton;
  public bool yesEnjoyButton;
  public bool yesRateButton;
  public bool noRateButton;
  public bool fastButton;
  public bool analogueButton;
  public bool digitalButton;
  public bool restartIngame;
  public bool exitIngame;
  public bool submitButton;
  public bool highScoresButton;
  public bool adButton;
  public bool moreGamesButton;
  public bool briefButton;
  public bool preExit_AdButton;
  public bool preExit_ContinueButton;
  public bool preExit_ExitButton;
  public bool rateMeButton;

  public bool debug1Button;
  public bool debug2Button;
  public bool debug3Button;
  public bool debug4Button;
  public bool debug5Button;
  public bool debug6Button;
  public bool debug7Button;
  public bool debug8Button;
  public bool debug9Button;

  /// <summary>
  /// Records that the current press began or passed over this button, so a release then counts as a
  /// click.
  /// </summary>
  bool wasDownInside = false;

  /// <summary>
  /// Touch count from the previous frame; a drop while a finger is inside counts as a release.
  /// </summary>
  int lastNumTouches = 0;
  
  
  public static string adURL = string.Empty;

  /// <summary>
  /// Captured in Awake as the resting scale that the press highlight grows from and returns to.
  /// </summary>
  public Vector3 startSize = Vector3.zero;

  /// <summary>
  /// Update decrements this once per frame to -1. Starting from 20, the button ignores input for
  /// its first 20 frames.
  /// </summary>
  const int clickTimerDefault = 20;
  int clickTimer = clickTimerDefault;

  public void reLockButton()
  {
    clickTimer = clickTimerDefault;
  }

  void Awake()
  {
    if (adButton)
    {
      reLockButton();
    }

    startSize = this.transform.localScale;
  }

  /// <summary>
  /// Stays false until a frame in which nothing is over the button, so a press carried over from
  /// the previous screen cannot click it.
  /// </summary>
  bool had_period_where_no_fingers_down = false;

  bool anyFingersDown()
  {
    // On mobile this checks every touch. Elsewhere it checks only that the mouse is over the
    // button, whether or not it is pressed.
    if ( (Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer) )
    {
      foreach (Touch t in Input.touches) if (GetComponent<GUITexture>().HitTest(t.position)) return true;
    }
    else
    {
      return GetComponent<GUITexture>().HitTest(Input.mousePosition);
    }

    return false; // Some weird specific thing
  }

  bool clicked()
  {
    if (secondCamera && !Persistent.self.secondCamera.enabled) return false;
    if (!secondCamera && Persistent.self.secondCamera.enabled) return false;

    if (!had_period_where_no_fingers_down)
    {
      had_period_where_no_fingers_down = !anyFingersDown();
    }
    else
    {
      // While the button is locked, any press in progress is dropped rather than completed
      // afterwards.
      if (clickTimer > -1)
      {
        wasDownInside = false;
        return false;
      }

      if ( (Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer) )
      {
        bool noFingersOn = true;
        
        int numTouches = Input.touches.Length;
        foreach (Touch t in Input.touches)
        {
          if (this.GetComponent<GUITexture>().HitTest(t.position)) noFingersOn = false;
        }
        
        if (noFingersOn == false)
        {
          wasDownInside = true;
        }

        // Example: lastNumTouches 1 and numTouches 0 with a finger inside earlier gives a click. A
        // lifted second finger also counts.
        if (wasDownInside && (lastNumTouches > numTouches))
        {
          wasDownInside = false;
          lastNumTouches = numTouches;
          return true;
        }

        if (noFingersOn == true)
        {
          wasDownInside = false;
        }

        lastNumTouches = numTouches;
      }
      else
      {
        // With a mouse, both the button-down and the button-up must happen over the texture.
        if (GetComponent<GUITexture>().HitTest(Input.mousePosition))
        {
          if (Input.GetMouseButtonDown(0))
          {
            wasDownInside = true;
          }
          if (Input.GetMouseButtonUp(0))
          {
            if (wasDownInside)
            {
              wasDownInside = false;
              return true;
            }
            else
            {
              wasDownInside = false;
            }
          }
        }
        else
        {
          wasDownInside = false;
        }
      }

      // The pressed button grows by 0.01 on each axis. Ad buttons are not reset to startSize when
      // released.
      if (wasDownInside)
      {
        this.transform.localScale = startSize + new Vector3(0.01f, 0.01f, 0.01f);
      }
      else
      {
        if (!adButton && !preExit_AdButton) this.transform.localScale = startSize;
      }

      return false;
    }

    return false;
  }

  bool escWasDown = false;

  int numResets = 0;

  void Update()
  {
    if (clickTimer > -1)
    {
      clickTimer--;
    }

    // Keyboard shortcuts obey the same lock as clicks.
    if ((clickTimer == -1))
    {
      if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
      {
        if (nextButton)
        {
          reLockButton();
          doNextLevel();
        }

        if (restartButton)
        {
          Menu_LevelSelect.restartLevel();
          reLockButton();
        }

        if (briefButton)
        {
          Menu_LevelSelect.loadFromBrief();
          reLockButton();
        }
      }

      if (Input.GetKeyDown(KeyCode.R) && restartIngame)
      {
        Menu_LevelSelect.restartLevel();
      }

      // Escape acts on release, and only after its press was seen while the button was unlocked.
      if (Input.GetKeyUp(KeyCode.Escape) && escWasDown)
      {
        escWasDown = false;
        if (preExit_ContinueButton)
        {
          reLockButton();
          Menu_Ingame.hideBackScreen();
        }
      }

      if (Input.GetKeyDown(KeyCode.Escape))
      {
        escWasDown = true;
      }
    }

    if (clicked())
    {
      // Clicks after this no longer need a frame with nothing over the button.
      had_period_where_no_fingers_down = true;

      if (Persistent.self != null)
      {
        SoundHandler.playClip(SoundHandler.self.clip_button, true);
      }

      // Stops double click being registered
      clickTimer = 40;
      
      if (briefButton)
      {
        Menu_LevelSelect.loadFromBrief();
      }

      if (rateMeButton)
      {
        StaticBits.RateMe();
      }

      if (debug1Button)
      {
        Persistent.self.disableUI();
      }

      if (debug2Button)
      {
        GameObject.Find("GUI Container").SetActive(false);
      }

      if (debug3Button)
      {
        Persistent.self.radar_quad.gameObject.SetActive(false);
      }
      
      if (debug4Button)
      {
        Persistent.self.velo_quad.gameObject.SetActive(false);
      }

      if (debug5Button)
      {
        if (GameObject.Find("menu_instruction"))
          GameObject.Find("menu_instruction").SetActive(false);
      }

      if (debug6Button)
      {
        if (ControlHandler.self != null) ControlHandler.clearMe();
      }
      
      if (debug7Button)
      {
        if (Menu_LevelSelect.self != null)
          if (Menu_LevelSelect.self.moreGamesButton)
            Menu_LevelSelect.self.moreGamesButton.gameObject.SetActive(false);
      }

      if (debug8Button)
      {
        Menu_Ingame.clearMe();
      }

      if (debug9Button)
      {
        AdHandler.hideAdverts();
      }

      if (restartButton || restartIngame)
      {
        Menu_LevelSelect.restartLevel();
        GoogleAnalytics.recordEvent("Level Restarted: " + Menu_LevelSelect.currentLevelID);

        // Counted per button instance. The large ad shows on resets 5, 10, 15 and so on.
        numResets ++;

        if ((numResets >= 5) && ((numResets % 5) == 0))
        {
          AdHandler.showLargeAd();
        }
      }

      if (menuButton || exitIngame)
      {
        // Switches the camera back to its old mode and repositions it before the level-select
        // screen is shown.
        CameraFollow2D.self.oldMode = true;
        CameraFollow2D.setCamPos();

        Menu_LevelSelect.show(false);
        
        GoogleAnalytics.recordEvent("Back to Levelselect: " + Menu_LevelSelect.currentLevelID);
      }

      if (nextButton)
      {
        doNextLevel();
      }

      // Unless nextButton is also set on this button, doNextLevel skips the enjoy prompt and
      // advances directly.
      if (noRateButton)
      {
        doNextLevel();
      }

      if (yesEnjoyButton)
      {
        Menu_Ingame.showRateScreen();
      }
      
      if (yesRateButton)
      {
        StaticBits.RateMe();
        Menu_LevelSelect.show(false);
      }

      if (moreGamesButton)
      {
        GoogleAnalytics.recordEvent("MoreGames button Click:" + Menu_LevelSelect.currentLevelID);
        Application.OpenURL(StaticBits.moreGamesURL);
      }

      if (preExit_AdButton)
      {
        if (GetComponent<PreBanner>())
        {
          GetComponent<PreBanner>().OnClick();
        }
        GoogleAnalytics.recordEvent("ExitMenu: IAS Click: " + Menu_LevelSelect.currentLevelID);
      }

      if (preExit_ContinueButton)
      {
        Menu_Ingame.hideBackScreen();
      }

      if (preExit_ExitButton)
      {
        GoogleAnalytics.recordEvent("ExitMenu: game quit " + Menu_LevelSelect.currentLevelID);

        Application.Quit();
      }

      // Setting Persistent.analogue here decides which control set the control handler shows and
      // reads.
      if ((Persistent.self != null) && (Menu_Intro.self != null))
      {
        if (digitalButton)
        {
          IAS_Manager.Instance.ResetMainBanners();
          Persistent.analogue = false;
          Menu_Intro.gogo();
          if (Application.platform == RuntimePlatform.Android)
          {
            NativeTools.doToast("Don't forget to rate the game if you enjoy it!");
          }
        }

        if (analogueButton)
        {
          IAS_Manager.Instance.ResetMainBanners();
          Persistent.analogue = true;
          Menu_Intro.gogo();
          if (Application.platform == RuntimePlatform.Android)
          {
            NativeTools.doToast("Don't forget to rate the game if you enjoy it!");
          }

        }
      }
    }
  }

  void doNextLevel()
  {
    // The first time the player goes on from a win screen, the enjoy prompt comes in its place.
    if (nextButton && PlayerPrefs.GetInt("shownRateScreen", 0) == 0)
    {
      PlayerPrefs.SetInt("shownRateScreen", 1);
      Menu_Ingame.clearMe();
      Menu_Ingame.showEnjoyScreen();
      return;
    }
    // At level ID 20 this returns to the level-select screen instead of loading another level.
    if (Menu_LevelSelect.currentLevelID != 20)
    {
      Menu_LevelSelect.nextLevel();
    }
    else
    {
      Menu_LevelSelect.show(false);
    }
  }
  
  void OnMouseEnter()
  {
    // Set by mouse enter and exit only; clicked() does not read it.
    buttonActive = true;
  }

  void OnMouseExit()
  {
    buttonActive = false;
  }

  public static MenuButton currentAdvertButton = null;
}
