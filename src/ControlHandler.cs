/*
 * Turns on-screen touches, keyboard/gamepad axes and an analogue joystick plus lever into static
 * per-frame input flags and magnitudes that other scripts read. Update clears every flag, then
 * rebuilds them, but only while a level is playing and a motorcycle exists. Digital buttons are
 * used when Persistent.analogue is false; otherwise the joystick and lever positions override
 * them. The static show and hide methods go through the single instance stored in self, so they do
 * nothing until Start has run.
 */
using UnityEngine;

public class ControlHandler : MonoBehaviour
{
  /// <summary>
  /// Set in Start; every static helper returns without effect while it is null.
  /// </summary>
  public static ControlHandler self = null;

  /// <summary>
  /// Each flag holds only the current frame's input, because Update resets it before re-reading.
  /// </summary>
  public static bool upDown = false;
  public static bool downDown = false;
  public static bool leftDown = false;
  public static bool rightDown = false;
  public static bool throttleDown = false;
  public static bool brakeDown = false;
  
  /// <summary>
  /// These are magnitudes from 0 to 1, not signed values; the direction comes from the matching
  /// flags.
  /// </summary>
  public static float vertAmount = 0f;
  public static float horzAmount = 0f;
  public static float throttleAmount = 0f;

  /// <summary>
  /// Counts Update calls. It gates refresh to one call in every 50 frames, starting with frame 0.
  /// </summary>
  public static int frameCount = 0;
  
  public GUITexture btnUp;
  public GUITexture btnDown;
  public GUITexture btnLeft;
  public GUITexture btnRight;
  
  public GUITexture btnThrottle;
  public GUITexture btnBrake;
  
  public GUITexture btnExit;
  public GUITexture btnRestart;

  public GameObject joystick;
  public GameObject otherJoystick;
  public GameObject throttleBackground;

  public GameObject gearSwitch;

  void Start()
  {
    self = this;
  }
  
  /// <summary>
  /// Unlike hideControls, this leaves the exit and restart buttons and the battery indicators
  /// visible.
  /// </summary>
  public static void hideBottomControls()
  {
    if (self != null)
    {
        self.btnUp.gameObject.SetActive(false);
        self.btnDown.gameObject.SetActive(false);
        self.btnLeft.gameObject.SetActive(false);
        self.btnRight.gameObject.SetActive(false);
        self.btnThrottle.gameObject.SetActive(false);
        self.btnBrake.gameObject.SetActive(false);

        self.joystick.gameObject.SetActive(false);
        self.otherJoystick.gameObject.SetActive(false);
        self.throttleBackground.gameObject.SetActive(false);

        self.gearSwitch.SetActive(false);
    }
  }

  public static void hideControls()
  {
    if (self != null)
    {
      self.btnUp.gameObject.SetActive(false);
      self.btnDown.gameObject.SetActive(false);
      self.btnLeft.gameObject.SetActive(false);
      self.btnRight.gameObject.SetActive(false);
      self.btnThrottle.gameObject.SetActive(false);
      self.btnBrake.gameObject.SetActive(false);
      
      self.joystick.gameObject.SetActive(false);
      self.otherJoystick.gameObject.SetActive(false);
      self.throttleBackground.gameObject.SetActive(false);
      
      self.btnExit.gameObject.SetActive(false);
      self.btnRestart.gameObject.SetActive(false);

      self.gearSwitch.SetActive(false);

      BatteryIndicator.hideAll();
    }
  }

  /// <summary>
  /// Shows either the joystick set or the digital button set, never both. Exit, restart and the
  /// gear switch are shown in both modes.
  /// </summary>
  public static void showControls()
  {
    if (self != null)
    {
      if (Persistent.analogue)
      {
        self.joystick.gameObject.SetActive(true);
        self.otherJoystick.gameObject.SetActive(true);
        self.throttleBackground.gameObject.SetActive(true);
      }
      else
      {
        self.btnUp.gameObject.SetActive(true);
        self.btnDown.gameObject.SetActive(true);
        self.btnLeft.gameObject.SetActive(true);
        self.btnRight.gameObject.SetActive(true);
        self.btnThrottle.gameObject.SetActive(true);
        self.btnBrake.gameObject.SetActive(true);
      }

      self.btnExit.gameObject.SetActive(true);
      self.btnRestart.gameObject.SetActive(true);
      self.gearSwitch.SetActive(true);
    }
  }
  
  void Update()
  {
    if (((frameCount % 50) == 0) && (self != null))
    {
      self.refresh();
    }
    
    // Clearing first means a frame with no input, or a frame outside play, reports everything as
    // released.
    upDown = false;
    downDown = false;
    leftDown = false;
    rightDown = false;
    throttleDown = false;
    brakeDown = false;

    vertAmount = 0;
    horzAmount = 0;
    throttleAmount = 0;

    if (Menu_LevelSelect.playing && (Motorcycle_Controller.self != null))
    {
      foreach (Touch t in Input.touches)
      {
        // In analogue mode the direction buttons are skipped, but throttle and brake touches are
        // still tested.
        if (!Persistent.analogue)
        {
          if (btnUp.HitTest(t.position)) upDown = true;
          if (btnDown.HitTest(t.position)) downDown = true;
          if (btnLeft.HitTest(t.position)) leftDown = true;
          if (btnRight.HitTest(t.position)) rightDown = true;
        }
        if (btnThrottle.HitTest(t.position)) throttleDown = true;
        if (btnBrake.HitTest(t.position)) brakeDown = true;
      }
      // A key counts either on the frame it goes down or while the raw axis is non-zero in that
      // direction.
      if ((Input.GetKeyDown(KeyCode.UpArrow)) || (Input.GetAxisRaw("Vertical") > 0)) upDown = true;
      if ((Input.GetKeyDown(KeyCode.DownArrow)) || (Input.GetAxisRaw("Vertical") < 0)) downDown = true;
      if ((Input.GetKeyDown(KeyCode.LeftArrow)) || (Input.GetAxisRaw("Horizontal") < 0)) leftDown = true;
      if ((Input.GetKeyDown(KeyCode.RightArrow)) || (Input.GetAxisRaw("Horizontal") > 0)) rightDown = true;
      if (Input.GetButton("Jump")) throttleDown = true;
      // On mobile, Fire2 is ignored, so braking there comes only from touch or the lever.
      if (!Persistent.isMobile())
      {
        if (Input.GetButton("Fire2")) brakeDown = true;
      }

      if (upDown || downDown) vertAmount = 1;
      if (leftDown || rightDown) horzAmount = 1;
      if (throttleDown) throttleAmount = 1;
      // Braking also sets throttleAmount to 1. That field is a shared magnitude, and brakeDown
      // says which way it acts.
      if (brakeDown) throttleAmount = 1;



      if (Persistent.analogue)
      {
        // Dead zone: a stick axis between -0.2 and 0.2 leaves the digital result unchanged.
        float limit = 0.2f;

        if (Joystick.staticPosition.x < -limit) leftDown = true;
        if (Joystick.staticPosition.x > limit) rightDown = true;
        if (Joystick.staticPosition.y < -limit) downDown = true;
        if (Joystick.staticPosition.y > limit) upDown = true;

        // Beyond the dead zone, the stick deflection replaces the digital magnitude. For example,
        // x = -0.6 gives leftDown and horzAmount 0.6.
        if (Joystick.staticPosition.x < -limit) horzAmount = Mathf.Abs(Joystick.staticPosition.x);
        if (Joystick.staticPosition.x > limit) horzAmount = Mathf.Abs(Joystick.staticPosition.x);
        if (Joystick.staticPosition.y < -limit) vertAmount = Mathf.Abs(Joystick.staticPosition.y);
        if (Joystick.staticPosition.y > limit) vertAmount = Mathf.Abs(Joystick.staticPosition.y);

        


        // A lever y of -0.49 maps to a throttle amount of about 0.255. Below that, the lever
        // applies nothing and the digital values stand.
        if (Lever.otherStaticPosition.y > -0.49f)
        {
          // BatteryIndicator.goingForward decides whether the lever drives the throttle or the
          // brake.
          if (BatteryIndicator.goingForward) throttleDown = true;
          if (!BatteryIndicator.goingForward) brakeDown = true;
    
          throttleAmount = getThrottleAmount();
        }
      }

    }
    
    frameCount++;
  }

  /// <summary>
  /// Maps lever y from the range -1..1 onto 0..1, so -1 gives 0, 0 gives 0.5 and 1 gives 1.
  /// </summary>
  public static float getThrottleAmount()
  {
    // Encapsulate this ugliness!!
    float amount = Lever.otherStaticPosition.y;
    amount += 1f;
    amount *= 0.5f;
    amount = Mathf.Abs(amount);

    return amount;
  }


  /// <summary>
  /// Calls hideControls, which also hides the battery indicators.
  /// </summary>
  public static void clearMe()
  {
    if (self != null)
    {
      hideControls();
    }
  }

  public void refresh()
  {
  
  }
}
