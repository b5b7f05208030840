/*
 * Drives a vehicle that rolls on wheels and also flies, turning ControlHandler input into forces
 * on a rigidbody. It also animates control surfaces, propellers and folding parts, and tracks
 * crash, timer, no-fly and tutorial-hint state. Start moves the parent to the start point, freezes
 * the body and stores the instance in self. FixedUpdate releases the body once Update has run more
 * than 40 frames. After that, each controllable fixed step counts timers down, updates the HUD,
 * raycasts for ground contact and calls doRotations for thrust, lift and steering; otherwise it
 * only damps motion. Update drives the engine sound and, after a crash, restarts the level on
 * throttle.
 */
using System.Collections; using System.Collections.Generic;
using System;
using UnityEngine;

public class Motorcycle_Controller : MonoBehaviour {
	public GameObject projector;
	public Material groundMaterial;
	public Material flightMaterial;
	public GameObject propellor1;
	public GameObject propellor2;
	public GameObject propellor3;
	public GameObject propellor4;
	public static float[] timeArray = new float[] {
			80,    80,    110,    120,
			80,    200,    130,    110,
			140,    80,    130,    65,
			140,   90,   125,     200,
			130,    90,    90,     140,
			400,   400,   400,     400,
			400,
	};
	/// <summary>
	/// When above zero, FixedUpdate counts timeLeft down and adds it to the HUD text; zero or less
	/// disables both.
	/// </summary>
	public static float timeAllowed = 120;
	public static float timeLeft = 120;
	
	public static float bikePos = 0;
	/// <summary>
	/// crash marks that a crash happened; crashed is set once Update has detached the camera and
	/// sent the analytics event, so that handling runs a single time.
	/// </summary>
	public static bool crash = false;
	public static bool crashed = false;
	/// <summary>
	/// False from Start until FixedUpdate unfreezes the body, and cleared again on crash;
	/// isGoodToGo needs it true.
	/// </summary>
	public static bool isControllable = true;
	/// <summary>
	/// Body velocity along its own forward axis, written by doRotations each controllable fixed
	/// step.
	/// </summary>
	public static float forwardSpeed = 0;
	
	public static float missileTimerMax = 150;
	/// <summary>
	/// Reset to missileTimerMax in Start because static values keep their value across scene loads;
	/// FixedUpdate adds one per controllable step.
	/// </summary>
	public static float missileTimer = missileTimerMax;
	/// <summary>
	/// Start overwrites this with 5.
	/// </summary>
	public static int numMissiles = 1;
	
	/// <summary>
	/// Mean of two downward raycast distances from the front wheels, minus 0.05 and clamped at
	/// zero; forced to 0 while on the ground.
	/// </summary>
	public static float altitude = 0;
	
	/// <summary>
	/// The one-time release in FixedUpdate needs both locked true and isControllable false.
	/// </summary>
	[HideInInspector]
	public bool locked = true;
	
	public Rigidbody body;
	public Rigidbody wheel_front_left;
	public Rigidbody wheel_front_right;
	public Rigidbody wheel_rear_left;
	public Rigidbody wheel_read_right;
	
	public GameObject[] flap_left;
	public GameObject[] flap_right;
	/// <summary>
	/// Target and eased value of the flap angle in degrees; doRotations moves the actual value 1/70
	/// of the gap each step.
	/// </summary>
	float flap_targ = 0;
	float flap_actual = 0;
	
	public GameObject[] fold_left;
	public GameObject[] fold_right;
	public GameObject[] fold_mid;
	/// <summary>
	/// Fold angle target and eased value; the actual value closes 1/50 of the gap each step.
	/// </summary>
	float fold_targ = 0;
	float fold_actual = 0;
	
	public GameObject aileronL;
	public GameObject aileronR;
	public GameObject elevators;
	public GameObject elevators2;
	public GameObject rudder;
	
	/// <summary>
	/// Control-surface target angles in degrees; doRotations resets them to zero each step and then
	/// sets them from the pressed directions.
	/// </summary>
	public float aileronLtarg;
	public float aileronRtarg;
	public float elevatorsTarg;
	public float rudderTarg;
	
	/// <summary>
	/// Eased surface angles, moved 1/10 toward their targets each step and written to the surfaces'
	/// local Euler angles.
	/// </summary>
	public float aileronLactual;
	public float aileronRactual;
	public float elevatorsActual;
	public float rudderActual;
	
	/// <summary>
	/// camTargPosUP is the camera target while on the ground or within 10 fixed steps of leaving
	/// it; camTargPos is used otherwise.
	/// </summary>
	public GameObject camTargPos;
	public GameObject camTargPosUP;
	
	/// <summary>
	/// Shared by the ground and altitude raycasts; the water check in doRotations reads the result
	/// of the left-wheel altitude cast.
	/// </summary>
	RaycastHit hit;
	private AudioSource audioSource;
	/// <summary>
	/// Base engine pitch: it drops by 2 per second and is clamped to 0.5–1.8. Starting from 0 it
	/// clamps to 0.5, so the audio pitch comes out as 0.5 plus pitchPercent.
	/// </summary>
	float pitch = 0;
	
	/// <summary>
	/// -1 means the countdown is off. inNoFlyZone sets it to 10, FixedUpdate lowers it once per 100
	/// fixed steps, and reaching -1 causes a crash.
	/// </summary>
	int noFlyTimer = -1;
	/// <summary>
	/// -1 means idle. A low-altitude warning sets it to 20, doRotations lowers it each step, and at
	/// 10 the toast is blanked and the stall clip replayed.
	/// </summary>
	int low_alt_timer = -1;

	/// <summary>
	/// Set in Start only when a level was selected; pause and unpause use it to reach the audio and
	/// the paused flag.
	/// </summary>
	public static Motorcycle_Controller self;
	
	/// <summary>
	/// Arms or re-arms the countdown at 10, but only while isGoodToGo holds.
	/// </summary>
	public void inNoFlyZone(){
		if(isGoodToGo()){
			noFlyTimer = 10;
		}
	}
	/// <summary>
	/// Disarms the countdown and shows a toast, again only while isGoodToGo holds.
	/// </summary>
	public void outNoFlyZone(){
		if(isGoodToGo()){
			noFlyTimer = -1;
			Persistent.Toast("Safe Zone");
		}
	}
	
	/// <summary>
	/// Gates the per-step input, timers and physics in FixedUpdate, and the no-fly zone calls.
	/// </summary>
	public bool isGoodToGo(){
		return (isControllable && !BodyTrigger.finish && !crash);
	}

    public static void started () {
        
    }
	// Use this for initialization
	void Start() {
		missileTimer = missileTimerMax;
		
		// Without a start point, the rig keeps its scene placement.
		if(StartPoint.self != null){
			transform.parent.transform.position = StartPoint.self.transform.position;
			transform.parent.transform.rotation = StartPoint.self.transform.rotation;
		}
        trail1.gameObject.SetActive(false);
        trail2.gameObject.SetActive(false);

        bikePos = 0;
        numMissiles = 5;

        // Without a selected level the whole parent rig is destroyed, and self, the camera and the
        // audio are left unset.
        if (!Menu_LevelSelect.has_selected_one_level)
        {
            Destroy(gameObject.transform.parent.gameObject);
        }
        else
        {
            // The body stays frozen until FixedUpdate's release, so it cannot move during loading.
            body.constraints = RigidbodyConstraints.FreezeAll;
            Input.multiTouchEnabled = true;

            crash = false;
            crashed = false;
            isControllable = false;
            locked = true;

            // The camera tracks the body and snaps to it at once instead of easing in.
            CameraFollow2D.self.camLookTarget = body.transform;
            CameraFollow2D.self.camPosTarget = camTargPos;
            CameraFollow2D.instantUpdate();

            audioSource = body.GetComponent<AudioSource>();

            self = this;

        }
    }
    public GameObject trail1;
    public GameObject trail2;

	int frameCount = 0;
	bool escWasDown;
	bool didRegister;
	int crashCounter = 0;
	// Update is called once per frame
	void Update() {
		// The projector points straight down and turns only with the body's yaw.
		if(projector){
			projector.transform.eulerAngles = new Vector3(90,body.transform.eulerAngles.y,0);
		}
		
		// T switches enginePercent to 5 when it is exactly 1, and to 1 from any other value.
		if(isControllable && !BodyTrigger.finish && !crash && Input.GetKeyDown(KeyCode.T)){
			if(enginePercent == 1){
				enginePercent = 5;
			}else{
				enginePercent = 1;
			}
		}
		// In testing mode, clicking the MeshRadar collider sets both the engine value and its
		// target to 3.
		if(Persistent.testing && Input.GetMouseButton(0)){
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		    RaycastHit hit;

		    if (Physics.Raycast (ray, out hit)){
				if(hit.collider != null && MeshRadar.self != null && hit.collider == MeshRadar.self.collider){
			    	enginePercent = 3;
					engineTarg = 3;
		    	}
			}
		}
		// The first Update only reports the load to Menu_LevelSelect and returns, so the rest
		// starts on the second frame.
		if(!didRegister){
			didRegister = true;
			Menu_LevelSelect.RegisterBikeDidLoad();
			return;
		}
		
		// Counts the frames spent crashed and falls back to zero otherwise.
		if(crashed){
			crashCounter++;
		}else{
			crashCounter = 0;
		}

		if (Menu_LevelSelect.playing && !Menu_LevelSelect.loading) {
			Persistent.checkEscapeKeyForExitScreen ();
		}

			// More than 30 frames after a crash, a frame with no touches must occur before
			// throttle restarts the level, so a throttle held through the crash does not restart
			// at once.
			if(crashCounter > 30){
				if (Input.touchCount == 0) {
					had_a_small_period_where_nothing_was_getting_touched = true ;
				}

				if(had_a_small_period_where_nothing_was_getting_touched){
					bool throttlePressed = false;
					if(ControlHandler.throttleDown){
						throttlePressed = true;
					}
					
					if(throttlePressed){
						Menu_LevelSelect.restartLevel();
					}
					
				}
			}
		
		// Runs once per crash, because it sets crashed and clears isControllable.
		if(isControllable && crash && !crashed){
			CameraFollow2D.self.camLookTarget = null;
			GoogleAnalytics.recordEvent("Crash on level: " + Menu_LevelSelect.currentLevelID);
			isControllable = false;
			crashed = true;
		}
		// The engine-sound target is 0 after a crash or finish and enginePercent otherwise.
		// pitchPercent closes 1/10 of the gap per frame: from 0 toward 1 it goes 0.1, 0.19, 0.271.
		if(crash || BodyTrigger.finish){
			pitchTarg = 0;
		}else if(onGround){
			pitchTarg = enginePercent;
		}else{
			pitchTarg = enginePercent;
		}
		pitchPercent += (pitchTarg-pitchPercent)/10;
		
		pitch = Mathf.Clamp(pitch-Time.deltaTime*2,0.5f,1.8f);
		audioSource.pitch = pitch + pitchPercent;
		frameCount++;
	}
	
	/// <summary>
	/// Current engine output, eased toward engineTarg in doRotations; it goes negative when braking
	/// on the ground.
	/// </summary>
	private float enginePercent = 0;
	private float engineTarg = 0;
	
	private float pitchTarg = 0.5f;
	private float pitchPercent = 0;
	
	private bool hasShownLanding = false;
	
	/// <summary>
	/// Scaled by fixedDeltaTime and enginePercent before being applied along the body's forward
	/// axis.
	/// </summary>
	private float forwardForce = 600;
	
	/// <summary>
	/// A landing whose previous-step local vertical speed is below this value triggers a crash.
	/// </summary>
	private float maxFallingSpeed = -20;
	
	/// <summary>
	/// Caps the forward speed used in the lift formula, so lift stops growing beyond 6.
	/// </summary>
	private float maxSpeed = 6f;

	/// <summary>
	/// Stops time and mutes the engine; the paused flag makes FixedUpdate skip everything except
	/// its step counter.
	/// </summary>
	public static void pause () {
		Time.timeScale = 0;
		if (self != null) {
			self.paused = true ;
			self.audioSource.volume = 0;
		}
	}

	public static void unpause () {
		Time.timeScale = 1;
		if (self != null) {
			self.paused = false ;
			self.audioSource.volume = 1;
		}
	}

	bool paused = false;
	int fixedFrameCount = 0;

	/// <summary>
	/// Produces at least one decimal digit: 12 becomes "12" and then "12.0"; 0.5 becomes ".5" and
	/// then "0.5".
	/// </summary>
	private static string formatTime (float inVal) {
		string tempFormatted = (inVal).ToString("#.#");
		
		if(inVal < 0.1f){
			tempFormatted = "0.0";
		}
		if(inVal < 1){
			tempFormatted = "0" + tempFormatted;
		}

		if(tempFormatted.IndexOf(".") == -1){
			tempFormatted = tempFormatted + ".0";
		}
		return tempFormatted;
	}

	bool lastThrottleDown;
	
	bool had_a_small_period_where_nothing_was_getting_touched;

	void FixedUpdate() {
		if (!paused) {
			// frameCount advances in Update, so the release comes after more than 40 rendered
			// frames. It happens once, because locked is cleared.
			if (locked == true && isControllable == false && frameCount > 40) {
				locked = false;
				isControllable = true;
				body.constraints = RigidbodyConstraints.None;
				if(Menu_LevelSelect.has_selected_one_level){
					audioSource.Play();
				}
			}
			bool goodToGo = isGoodToGo ();
			if (goodToGo) {
				
				// timeLeft stops at zero; nothing in this class reacts when it runs out.
				if (timeAllowed > 0) {
					timeLeft -= Time.fixedDeltaTime;
					if (timeLeft < 0) {
						timeLeft = 0;
					}
				}
				
				// Checked once per 100 fixed steps while armed, and the toast text alternates.
				// Armed at 10, it shows counts 10 down to 0, eleven toasts, then crashes when it
				// reaches -1.
				if (fixedFrameCount % 100 == 0 && noFlyTimer > -1) {
					if (noFlyTimer % 2 == 0) {
						Persistent.Toast("Turn back! (" + noFlyTimer + ")");
					} else {
						Persistent.Toast("No fly zone! (" + noFlyTimer + ")");
					}
					
					noFlyTimer--;
					if (noFlyTimer == -1) {
						Persistent.crash_reason = Persistent.CRASH_REASON_OOB;
						BodyTrigger.currentTrigger.doCrash();
					}
				}
			
				missileTimer++;
				
				// HUD text shows current and highest waypoint ids, plus the remaining time when a
				// limit is set.
				string display_string = "[Points:" + LoopScript.currentId + "/" + LoopScript.highestId + "]";
		
				if (timeAllowed > 0) {
					display_string = display_string + " [Time: " + formatTime(timeLeft) + "s]";
				}

				iPhoneTextCS.setText(display_string);

				if(frameCount % 10 == 0){
					string speedText = (forwardSpeed * 100).ToString("#.#");
					if(forwardSpeed < 0.1){
						speedText = "0.0";
					}
					if(forwardSpeed < 1){
						speedText = "0" + speedText;
					}
				}
				
				// HUD text is written straight to the GUIText and its subFont every tenth Update
				// frame until hasShownLanding is set.
				if (frameCount % 10 == 0 && hasShownLanding == false && iPhoneTextCS.self != null) {
					iPhoneTextCS.self.GetComponent<GUIText> ().text = display_string;
					iPhoneTextCS.self.subFont.GetComponent<GUIText> ().text = display_string;
				}
			
				// Counts as grounded if either front wheel's ray along the body's down axis hits
				// within half the collider height plus 0.2.
				onGround = false;
				if (Physics.Raycast (wheel_front_left.position, -body.transform.up, out hit ,((wheel_front_left).collider.bounds.extents.y) + 0.2f)) {
					onGround = true;
				}
				if (Physics.Raycast (wheel_front_right.position, -body.transform.up, out hit ,((wheel_front_right).collider.bounds.extents.y) + 0.2f)) {
					onGround = true;
				}

				if(crash == false){
					doRotations(goodToGo);
				}
			
				// On the step contact begins, lastFallingSpeed still holds the pre-contact speed.
				// For example, -25 crashes through the current trigger, while -5 plays the touch
				// clip.
				if (onGround == true && lastOnGround == false) {
					if (lastFallingSpeed < maxFallingSpeed) {
						if(BodyTrigger.currentTrigger != null){
							BodyTrigger.currentTrigger.doCrash();
						}
					} else {
						SoundHandler.playClip(SoundHandler.self.clip_touch, true);
					}
				}
				// CAMERA ANGLES :/
				if (onGround == true || timeOffGround < 10) {
					CameraFollow2D.self.camPosTarget = camTargPosUP;
				} else {
					CameraFollow2D.self.camPosTarget = camTargPos;
				}
				
				// Hints for level ids 1, 3, 4, 8 and 17 begin 69 fixed steps in, while grounded,
				// and repeat every step until throttleAmount reaches 0.8. That clears the toast
				// and sets shownHint.
				if(shownHint == false){
					if(onGround == true && Menu_LevelSelect.currentLevelID == 1 && fixedFrameCount >= 69){
						if(ControlHandler.throttleAmount < 0.8){
							Persistent.Toast("Throttle up to build speed!");
							BatteryIndicator.flashArrowLeft();
						}else{
							Persistent.Toast("");
							BatteryIndicator.flashArrow(null);
							shownHint = true;
						}
					}
					if(onGround == true && Menu_LevelSelect.currentLevelID == 3 && fixedFrameCount >= 69){
						if(ControlHandler.throttleAmount < 0.8){
							Persistent.Toast("The green dot on your GPS shows the next waypoint!");
							BatteryIndicator.flashArrowGPS();
						}else{
							Persistent.Toast("");
							BatteryIndicator.flashArrow(null);
							shownHint = true;
						}
					}
					if(onGround == true && Menu_LevelSelect.currentLevelID == 4 && fixedFrameCount >= 69){
						if(ControlHandler.throttleAmount < 0.8){
							Persistent.Toast("Follow the green dot on your GPS for the next waypoint!");
							BatteryIndicator.flashArrowGPS();
						}else{
							Persistent.Toast("");
							BatteryIndicator.flashArrow(null);
							shownHint = true;
						}
					}
					if(onGround == true && Menu_LevelSelect.currentLevelID == 8 && fixedFrameCount >= 69){
						if(ControlHandler.throttleAmount < 0.8){
							Persistent.Toast("Fly though atleast 1 waypoint to reveal the level end!");
						}else{
							Persistent.Toast("");
							shownHint = true;
						}
					}
					if(onGround == true && Menu_LevelSelect.currentLevelID == 17 && fixedFrameCount >= 69){
						if(ControlHandler.throttleAmount < 0.8){
							Persistent.Toast("Use your GPS to help you find the next waypoint!");
						}else{
							Persistent.Toast("");
							shownHint = true;
						}
					}
				}
				
				// A follow-up level 1 hint, repeated until the stick is pulled down with
				// vertAmount above 0.5.
				if(shownHint3 == false && shownHint == true && onGround == true && Menu_LevelSelect.currentLevelID == 1 && shownHint == true){
					if(!ControlHandler.downDown || !(ControlHandler.vertAmount > 0.5f)){
						Persistent.Toast("Pull the flight stick back to take off!");
						BatteryIndicator.flashArrowStick();
					}else{
						Persistent.Toast("");
						shownHint3 = true;
						BatteryIndicator.flashArrow(null);
					}
				}
				
				
				
				if(shownHint2 == false){
					// Shown once, the first time level 1 climbs above altitude 2.
					if(altitude > 2 && Menu_LevelSelect.currentLevelID == 1){
						shownHint2 = true;
						Persistent.Toast("Fly through all waypoints to earn stripes!");
					}
				}
				
				// Fixed steps spent airborne; the camera choice above uses it.
				if (onGround == false) {
					timeOffGround++;
				} else {
					timeOffGround = 0;
				}
				lastOnGround = onGround;
				
				// Keeps this step's value for the landing check on the next step; fallingSpeed
				// itself is set in doRotations.
				lastFallingSpeed = fallingSpeed;
				// The trails follow the throttle: they switch on when it is pressed and off when
				// it is released.
				if(lastThrottleDown == true && ControlHandler.throttleDown == false){
					trail1.gameObject.SetActive(false);
					trail2.gameObject.SetActive(false);
				}
				if(ControlHandler.throttleDown == true && lastThrottleDown == false){
					trail1.gameObject.SetActive(true);
					trail2.gameObject.SetActive(true);
				}
			} else {
				// Before release, after a crash or at the finish, the body is only slowed.
				dampenPlane();
			}
			
			// Updated even when not controllable, so an edge is not replayed when control returns.
			lastThrottleDown = ControlHandler.throttleDown;
		}
		
		fixedFrameCount++;
	}
	
	bool shownHint = false;
	bool shownHint2 = false;
	bool shownHint3 = false;
	bool overWater = false;
	public bool onGround = false;
	bool lastOnGround;
	int timeOffGround = 0;
	
	float lastFallingSpeed;
	
	bool foldingIn = false;
	bool foldingOut = false;
	bool lastFoldingIn = false;
	bool lastFoldingOut = true;
	
	//A quicker dampen, called however often it is, should require less syntax to be run on all conditions.
	void dampenPlane() {
		// Each call scales the velocities down. After a crash or finish, angular ×0.82 and linear
		// ×0.95; grounded on two consecutive steps, linear ×0.94, so 10 becomes 9.4. doRotations
		// also calls this every step.
		if (BodyTrigger.finish || crash){
			body.angularVelocity *= 0.82f;
			body.velocity *= 0.95f;
		}
		
		else if (onGround == true && lastOnGround == true) {
			body.angularVelocity *= 0.8f;
			body.velocity *= 0.94f;
		}else{
			body.angularVelocity *= 0.8f;
			body.velocity *= 0.95f;
		}
	}
	
	
	/// <summary>
	/// Runs each controllable, uncrashed fixed step. It damps motion, eases the engine, applies
	/// thrust, steering and self-leveling torques, animates the surfaces, applies lift, measures
	/// altitude, folds parts and warns about low altitude over water.
	/// </summary>
	void doRotations(bool goodToGo = true) {
		dampenPlane();
			
		// Turn authority grows with the fourth power of engine output, capped at 0.45. At 0.8 it
		// is 0.41; at 0.85 it is already capped.
		float rotmod = Mathf.Clamp(enginePercent * enginePercent * enginePercent * enginePercent,0,0.45f);
		float yawPower = 0.35f * rotmod;
		float aircraftPitch = 0.25f * rotmod;
		float aircraftRoll = 0.15f * rotmod;
		
		aileronLtarg = 0;
		aileronRtarg = 0;
		rudderTarg = 0;
		elevatorsTarg = 0;
		float aileronAmount = 40;
		float rudderAmount = 20;
		
		// A nonzero target is approached by 1/300 of the gap per step, so from 0 toward 0.85 the
		// first step gives about 0.0028. With a zero target the engine decays by 1/100 above 0.55,
		// by 1/50 above 0.1, and otherwise snaps to 0, negatives included.
		if (engineTarg != 0) {
			enginePercent += (engineTarg - enginePercent) / 300;
		} else if (enginePercent > 0.55f) {
			if (engineTarg < enginePercent) {
				enginePercent += (engineTarg - enginePercent) / 100;
			} else {
				enginePercent += (engineTarg - enginePercent) / 400;
			}
		} else if(enginePercent > 0.1f){
			enginePercent += (engineTarg - enginePercent) / 50;
		}else{
			enginePercent = 0;
		}

		// Skipped only when grounded at the finish. On the ground, throttle gives 0.85 and brake
		// gives -0.4 (brake wins), both scaled by throttleAmount. In the air the target is 0.65 +
		// 0.35 × throttleAmount, or 0.5 when braking.
		if (onGround == false || (BodyTrigger.finish == false)) {
			if (onGround == true) {
				engineTarg = 0;
				if (ControlHandler.throttleDown == true) {
					engineTarg = 0.85f;
				}
				if (ControlHandler.brakeDown == true) {
					engineTarg = -0.4f;
				}
				engineTarg *= ControlHandler.throttleAmount;
			} else {
				float range = 0.35f * ControlHandler.throttleAmount;
				engineTarg = 0.65f + range;
				if (ControlHandler.brakeDown == true) {
					engineTarg = 0.50f;
				}
			}
		
			Vector3 thrust = body.transform.forward * Time.fixedDeltaTime * forwardForce * enginePercent;
			body.AddForce(thrust);
		}

		// In the air, left rolls about the forward axis (only within 12 degrees of level), adds a
		// small torque about the right axis, and yaws about world up. On the ground it only yaws,
		// limited by |engine| up to 0.2, and reversed when the engine is negative.
		if (ControlHandler.leftDown == true) {
			if (!onGround) {
				if (validRoll()) {
					body.angularVelocity += Quaternion.identity * body.transform.forward * aircraftPitch * ControlHandler.horzAmount;
				}
				body.angularVelocity += Quaternion.identity * body.transform.right * -aircraftRoll	* 0.1f * ControlHandler.horzAmount;
				if (validYaw()) {
					body.angularVelocity += Quaternion.identity * Vector3.up * -yawPower	* 0.3f * ControlHandler.horzAmount;
				}
				
			} else {
				float mod = 1;
				if (enginePercent < 0) {
					mod = -1;
				}
				body.angularVelocity += Quaternion.identity * (mod * Vector3.up * -0.3f * Mathf.Clamp(Mathf.Abs(enginePercent), 0, 0.2f));
			}
			aileronLtarg = rudderAmount;
			aileronRtarg = -rudderAmount;
			rudderTarg = rudderAmount;
		}
		
		if (ControlHandler.rightDown == true) {
			if (!onGround) {
				if (validRoll()) {
					body.angularVelocity += Quaternion.identity * body.transform.forward * -aircraftPitch  * ControlHandler.horzAmount;
				}
				body.angularVelocity += Quaternion.identity * (body.transform.right) * -aircraftRoll	* 0.1f * ControlHandler.horzAmount;
				if (validYaw()) {
					body.angularVelocity += Quaternion.identity * Vector3.up * -yawPower	* -0.3f * ControlHandler.horzAmount;
				}
				
			} else {
				float mod = 1;
				if (enginePercent < 0) {
					mod = -1;
				}
				body.angularVelocity += Quaternion.identity * (mod * Vector3.up * 0.3f * Mathf.Clamp(Mathf.Abs(enginePercent), 0, 0.2f));
			}
			aileronLtarg = -rudderAmount;
			aileronRtarg = rudderAmount;
			rudderTarg = -rudderAmount;
		}

		// Pitch torque about the right axis is added only below 25 degrees. Aileron angles depend
		// on whether left or right is also held, and a plain pull moves both ailerons by 40.
		if (ControlHandler.upDown == true) {
			if (getPitchDegrees()<25) {
				body.angularVelocity += Quaternion.identity * (body.transform.right) * aircraftRoll * ControlHandler.vertAmount;
			}
			
			if (ControlHandler.leftDown == true) {
				aileronLtarg = -aileronAmount;
				aileronRtarg = -rudderAmount;
			} else if (ControlHandler.rightDown == true) {
				aileronLtarg = -rudderAmount;
				aileronRtarg = -aileronAmount;
			} else {
				aileronLtarg = -aileronAmount;
				aileronRtarg = -aileronAmount;
			}
			elevatorsTarg = -rudderAmount;
		}
		// Mirror of the up case, with the torque stopping at -25 degrees.
		if (ControlHandler.downDown == true) {
			if (getPitchDegrees()>-25) {
				body.angularVelocity += Quaternion.identity * (body.transform.right) * -aircraftRoll * ControlHandler.vertAmount;
			}
			
			if (ControlHandler.leftDown == true) {
				aileronLtarg = aileronAmount;
				aileronRtarg = rudderAmount;
			} else if (ControlHandler.rightDown == true) {
				aileronLtarg = rudderAmount;
				aileronRtarg = aileronAmount;
			} else {
				aileronLtarg = aileronAmount;
				aileronRtarg = aileronAmount;
			}
			elevatorsTarg = rudderAmount;
		}
		
		// Each surface closes 1/10 of the gap per step, so toward 20 from 0 it goes 2, then 3.8.
		aileronLactual += (aileronLtarg - aileronLactual) / 10;
		aileronRactual += (aileronRtarg - aileronRactual) / 10;
		rudderActual += (rudderTarg - rudderActual) / 10;
		elevatorsActual += (elevatorsTarg - elevatorsActual) / 10;
		
		// Surfaces that are not assigned are skipped.
		if(aileronL){
			aileronL.transform.localEulerAngles = new Vector3(aileronLactual,0,0);
		}
		if(aileronR){
			aileronR.transform.localEulerAngles = new Vector3(aileronRactual,0,0);
		}
		if(rudder){
			rudder.transform.localEulerAngles = new Vector3(0,rudderActual,0);
		}
		if(elevators){
			elevators.transform.localEulerAngles = new Vector3(elevatorsActual,0,0);
		}
		
		float roll = getRollDegrees();
		float pitch = getPitchDegrees();
		
		//failsafe to keep from tilting wildly
		if(!ControlHandler.leftDown && !ControlHandler.rightDown && !ControlHandler.upDown && !ControlHandler.downDown){
			// Roll beyond ±2 degrees is pushed back. roll/180 is raised to at least 0.1 in
			// magnitude: 10 degrees gives 0.056, raised to 0.1, while 90 degrees stays 0.5. Pitch
			// is treated alike but scaled by 0.1.
			if(roll < -2 || roll > 2){
				float rollPercent = roll / 180f;
				if(rollPercent < 0 && rollPercent > -0.2f){
					rollPercent = -0.1f;
				}
				if(rollPercent > 0 && rollPercent < 0.2f){
					rollPercent = 0.1f;
				}
				body.angularVelocity += Quaternion.identity * body.transform.forward * 1f * -rollPercent;
			}
			if(pitch < -2 || pitch > 2){
				float pitchPercent = pitch / 180f;
				if(pitchPercent < 0 && pitchPercent > -0.2f){
					pitchPercent = -0.1f;
				}
				if(pitchPercent > 0 && pitchPercent < 0.2f){
					pitchPercent = 0.1f;
				}
				body.angularVelocity += Quaternion.identity * body.transform.right * 0.1f * -pitchPercent;
			}
		}
		
		
		// Velocity in body space: z is forward speed and y is vertical speed, negative when moving
		// toward the body's underside.
		Vector3 local = body.transform.InverseTransformDirection(body.velocity);
		
		forwardSpeed = local.z;
		fallingSpeed = local.y;
		
		float lift_speed = forwardSpeed;
		
		if(lift_speed > maxSpeed){
			lift_speed = maxSpeed;
		}
		
		// At speed 3 and engine 0.8, lift is 0.5 × 9.8 × 1.6 = 7.84. At speed 6 and engine 1, it
		// would be 19.6 and is capped at 9.8. Negative forward speed gives downward lift.
		float liftPercent = lift_speed / maxSpeed;
		
		float lift = liftPercent * 9.8f * enginePercent * 2f;
		if(lift > 9.8f){
			lift = 9.8f;
		}
		
		// Applied as an acceleration to the body and both front wheels, except when grounded at
		// the finish.
		if(BodyTrigger.finish == false || onGround == false){
			body.AddForce(Vector3.up * lift, ForceMode.Acceleration);
			wheel_front_left.AddForce(Vector3.up * lift, ForceMode.Acceleration);
			wheel_front_right.AddForce(Vector3.up * lift, ForceMode.Acceleration);
		}
		

		// Each propeller turns by enginePercent × 100 degrees per step, plus a tiny random amount.
		if(propellor1){
			propellor1.transform.localEulerAngles += new Vector3(0,0,enginePercent * 100 + UnityEngine.Random.value*0.01f);
		}
		if(propellor2){
			propellor2.transform.localEulerAngles += new Vector3(0,0,enginePercent * 100 + UnityEngine.Random.value*0.01f);
		}
		if(propellor3){
			propellor3.transform.localEulerAngles += new Vector3(0,0,enginePercent * 100 + UnityEngine.Random.value*0.01f);
		}
		if(propellor4){
			propellor4.transform.localEulerAngles += new Vector3(0,0,enginePercent * 100 + UnityEngine.Random.value*0.01f);
		}
		
		altitude = 0;
		int altitudeFlags = 1<<10 | 1<<12 | 1<<4; //10 is terrain, 12 is mesh, 4 is water.
		bool foundGround = true;
		
		// Each wheel casts straight down up to half its height plus 130. The sum is halved, so 3
		// and 3.2 give 3.1, then 3.05. If one cast misses, foundGround is false and only the other
		// distance counts.
		if (Physics.Raycast (wheel_front_right.position, Vector3.up * -1, out hit, ((wheel_front_right).collider.bounds.extents.y) + 130,altitudeFlags)) {
			altitude += hit.distance;
		}else{
			foundGround = false;
		}
		if (Physics.Raycast (wheel_front_left.position, Vector3.up * -1, out hit, ((wheel_front_left).collider.bounds.extents.y) + 130,altitudeFlags)) {
			altitude += hit.distance;
		}else{
			foundGround = false;
		}
		overWater = false;
		if(hit.collider != null && hit.collider.tag == "Water"){
			overWater = true;
		}
		altitude = altitude / 2;
		altitude -= 0.05f;
		if(altitude < 0) altitude = 0;
		//Minus probable wheel-length so you not hard landing
		
		
		if(onGround){
			altitude = 0;
		}

		
		fold_actual += (fold_targ - fold_actual) / 50;
		flap_actual += (flap_targ - flap_actual) / 70;

		
		// Above 1.47, or with no ground below, the fold parts go to 90 and the flaps to 0;
		// otherwise the reverse.
		if (altitude > 1.47f || foundGround == false) {
			fold_targ = 90;
			flap_targ = 00;
			foldingIn = true;
			foldingOut = false;
		} else {
			fold_targ = 00;
			flap_targ = 90;
			foldingOut = true;
			foldingIn = false;
		}
		// Fold parts keep full size below 20 degrees, shrink by (80 - angle)/80 above that (50
		// gives 0.375), and have zero scale from 80.
		float foldHiddenAngle = 80;
		float foldShrinkAngle = 20;
		
		foreach (GameObject part in flap_left) {
			part.transform.localEulerAngles = new Vector3(0, 0, -flap_actual);
		}

		foreach (GameObject part in flap_right) {
			part.transform.localEulerAngles = new Vector3(0, 0, flap_actual);
		}
		foreach (GameObject part in fold_left) {
			part.transform.localEulerAngles = new Vector3(0, 0, fold_actual);
			if(fold_actual < foldShrinkAngle){
				part.transform.localScale = new Vector3(1,1,1);
			}else{
				float shrink = (foldHiddenAngle-fold_actual) / foldHiddenAngle;
				if(shrink <= 0){
					part.transform.localScale = new Vector3(0,0,0);
				}else{
					part.transform.localScale = new Vector3(shrink,shrink,shrink);
				}
			}
		}
		
		foreach (GameObject part in fold_right) {
			part.transform.localEulerAngles = new Vector3(0, 0, -fold_actual);
			if(fold_actual < foldShrinkAngle){
				part.transform.localScale = new Vector3(1,1,1);
			}else{
				float shrink = (foldHiddenAngle-fold_actual) / foldHiddenAngle;
				if(shrink <= 0){
					part.transform.localScale = new Vector3(0,0,0);
				}else{
					part.transform.localScale = new Vector3(shrink,shrink,shrink);
				}
			}
		}
		
		foreach (GameObject part in fold_mid) {
			part.transform.localEulerAngles = new Vector3(fold_actual, 0, 0);
			if(fold_actual < foldShrinkAngle){
				part.transform.localScale = new Vector3(1,1,1);
			}else{
				float shrink = (foldHiddenAngle-fold_actual) / foldHiddenAngle;
				if(shrink <= 0){
					part.transform.localScale = new Vector3(0,0,0);
				}else{
					part.transform.localScale = new Vector3(shrink,shrink,shrink);
				}
			}
		}
		
		// Gear sounds play only when the state flips. lastFoldingOut starts true, so a start on
		// the ground plays nothing.
		if(foldingIn == true && lastFoldingIn == false){
			SoundHandler.playClip(SoundHandler.self.clip_gear_up, true);
		}
		if(foldingOut == true && lastFoldingOut == false){
			SoundHandler.playClip(SoundHandler.self.clip_gear_down, true);
		}
		
		lastFoldingIn = foldingIn;
		lastFoldingOut = foldingOut;
		
		if(low_alt_timer > -1){
			low_alt_timer--;
			if(low_alt_timer == 10){
				Persistent.Toast(" ");
				SoundHandler.playClip(SoundHandler.self.clip_stall, false);

			}
		}else{
			// The warning needs altitude under 2.5 over water, being airborne, and more than 200
			// fixed steps into the level.
			if(altitude < 2.5f && overWater == true && onGround == false && fixedFrameCount > 200){
				low_alt_timer = 20;
				Persistent.Toast("Low Altitude!");
				SoundHandler.playClip(SoundHandler.self.clip_stall, true);
			}
		}
			
			
	}
	
	
	/// <summary>
	/// Wraps an angle into -180 to 180: 350 becomes -10, 360 becomes 0, and 180 stays 180.
	/// </summary>
	float fixDegrees(float angle) {
		while (angle < 0) {
			angle += 360;
		}
		while (angle > 360) {
			angle -= 360;
		}
		if (angle > 180) {
			angle -= 360;
		}
		return angle;
	}
	public bool validPitch() {
		return true;
	}

	/// <summary>
	/// True while the body's local roll is within 12 degrees of level.
	/// </summary>
	public bool validRoll() {
		float rollD = fixDegrees(body.transform.localEulerAngles.z);
		return Mathf.Abs(rollD) < 12;
	}

	/// <summary>
	/// After wrapping, only a yaw of exactly 180 fails.
	/// </summary>
	public bool validYaw() {
		float yawD = fixDegrees(body.transform.localEulerAngles.y);
		return Mathf.Abs(yawD) < 180;
	}

	public float getRollDegrees() {
		return fixDegrees(body.transform.localEulerAngles.z);
	}

	public float getPitchDegrees() {
		return fixDegrees(body.transform.localEulerAngles.x);
	}

	/// <summary>
	/// Local vertical velocity, set in doRotations and copied to lastFallingSpeed for the landing
	/// check.
	/// </summary>
	private float fallingSpeed;
}
