/*
 * Drives an on-screen forward/reverse gear button, short status messages and flashing hint arrows
 * through one static instance, self. Update polls clicked(), which recognises a press-and-release
 * on the indicator_on texture. It toggles goingForward only while a level is running and the bike
 * is on the ground, and forces forward while airborne. FixedUpdate counts down two timers:
 * textCount hides the message shown by setText, and flashCount blinks whichever arrow flashArrow
 * picked. setText, flashArrow and hideAll require self, which Awake sets.
 */
using UnityEngine;

public class BatteryIndicator : MonoBehaviour {
	public static BatteryIndicator self;
	public GameObject indicator_on;
	public GameObject indicator_off;
	public GUIText textBit1,textBit2;
	private int flashCount = -1;
	private GameObject flashTarg = null;
	
	public GameObject arrow_left;
	public GameObject arrow_stick;
	public GameObject arrow_gps;
	public GameObject arrow_switch;
	
	private bool wasDownInside = false;
	private int lastNumTouches = 0;
	private bool had_period_where_no_fingers_down = false;
	
	public static bool goingForward = true;
	
	private int frameCount = 0;
	private int fixedFrameCount = 0;
	
	/// <summary>
	/// Debounce counted in Update frames. clicked() ignores input until this reaches -1, so the
	/// first 21 frames after load and the 40 frames after each accepted click do nothing.
	/// </summary>
	private int clickTimer = 20;
	
	bool anyFingersDown(){
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			foreach (Touch t in Input.touches) {
				if (indicator_on.GetComponent<GUITexture>().HitTest(t.position)) {
					return true;
				}
			}
			return false;
		} else {
			return indicator_on.GetComponent<GUITexture>().HitTest(Input.mousePosition);
		}
	}
	
	bool clicked(){
		if (Persistent.self.secondCamera.enabled){
			return false;
		}
		// A click only counts after the button has once been seen untouched, so a finger already
		// resting on it at scene start cannot toggle the gear. Once set, the flag stays true.
		if (!had_period_where_no_fingers_down){
			had_period_where_no_fingers_down = !anyFingersDown();
		} else {
			if (clickTimer > -1){
				wasDownInside = false;
				return false;
			}
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
				bool nothing_found = true;
				int numTouches = Input.touches.Length;
				foreach (Touch t in Input.touches) {
					if (indicator_on.GetComponent<GUITexture>().HitTest(t.position)) {
						nothing_found = false;
					}
				}
				if (!nothing_found){
					wasDownInside = true;
				}
				// On touch devices a click is a finger that was on the button followed by a drop
				// in the touch count. For example, touches going from 1 to 0 after a hit on the
				// button returns true.
				if (wasDownInside && lastNumTouches > numTouches){
					wasDownInside = false;
					lastNumTouches = numTouches;
					return true;
				} else if (nothing_found) {
					wasDownInside = false;
				}
				lastNumTouches = numTouches;
			} else {
				// With a mouse, press and release must both happen over the button; moving off it
				// clears wasDownInside.
				if (indicator_on.GetComponent<GUITexture>().HitTest(Input.mousePosition)) {
					if (Input.GetMouseButtonDown(0)){
						wasDownInside = true;
					}
					if (Input.GetMouseButtonUp(0) && wasDownInside){
						wasDownInside = false;
						return true;
					} else if (Input.GetMouseButtonUp(0)) {
						wasDownInside = false;
					}
				} else {
					wasDownInside = false;
				}
			}
			return false;
		}
		return false;
	}
	
	void Awake(){
		self = this;
	}
	
	// Use this for initialization
	void Start () {
		self = this;
	}
	
	public static void force_update(){
		if (self != null){
			setForward(goingForward);
		}
	}
	
	public static void setForward(bool isForward = true){
		if (self != null){
			self.indicator_on.SetActive(isForward);
			self.indicator_off.SetActive(!isForward);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (clicked()){
			clickTimer = 40;
			SoundHandler.playClip(SoundHandler.self.clip_typewriter,true);
			if (safeToChange()){
				if (grounded()){
					goingForward = !goingForward;
					setForward(goingForward);
				} else {
					setText("Must be on the ground\n to change the gear!");
				}
			}
		}
		
		if (Menu_LevelSelect.currentLevelID > 0){
			if (!BodyTrigger.finish && !Motorcycle_Controller.crash){
				// While airborne the gear is forced back to forward every frame, so reverse only
				// lasts while grounded.
				if (Motorcycle_Controller.self != null && !Motorcycle_Controller.self.onGround){ // in the air
					setForward(true);
				}
			}
		}
		if (clickTimer > -1){
			clickTimer--;
		}
		frameCount++;
	}
	
	static bool safeToChange(){
		return (Menu_LevelSelect.currentLevelID > 0 && !BodyTrigger.finish && !Motorcycle_Controller.crash && Motorcycle_Controller.self != null);
	}
	
	static bool grounded(){
		if (safeToChange()){
			return Motorcycle_Controller.self.onGround;
		}
		return false;
	}
	
	void FixedUpdate () { // similar to update, but constant
		if (textCount > -1){
			textCount--;
			if (textCount == -1){
				self.textBit1.gameObject.SetActive(false);
				self.textBit2.gameObject.SetActive(false);
			}
		}
		if (flashCount > -1){
			// At 666 the count is not decremented and never reaches -1, so the arrow flashes until
			// another flashArrow call replaces it.
			if (flashCount < 666){
				flashCount--;
			}
			if (flashTarg != null){
				// Blinks on a 20-step cycle: the arrow is visible when the remainder is 11 to 19
				// and hidden for 0 to 10.
				if (fixedFrameCount%20 > 10){
					flashTarg.SetActive(true);
				} else {
					flashTarg.SetActive(false);
				}
			}
			if (flashCount == -1 && flashTarg != null){
				flashTarg.SetActive(false);
			}
		}
		fixedFrameCount++;
	}
	int textCount = -1;
	
	public static void setText(string inString){
		if (Motorcycle_Controller.self != null && !Motorcycle_Controller.crash && !BodyTrigger.finish){
			// A message stays for 100 FixedUpdate steps before FixedUpdate hides both texts.
			// Nothing is shown after a crash or finish.
			self.textCount = 100;
			self.textBit1.text = inString;
			self.textBit2.text = inString;
			self.textBit1.gameObject.SetActive(true);
			self.textBit2.gameObject.SetActive(true);
		}
	}
	
	public static void updateValues(){
	}
	
	/// <summary>
	/// The previous arrow is hidden before switching, and a null target stops flashing. A real
	/// target flashes for 81 fixed steps unless the caller then raises the count, as the Left,
	/// Stick and GPS variants do with 666.
	/// </summary>
	public static void flashArrow(GameObject go){
		if (self.flashTarg != null){
			self.flashTarg.gameObject.SetActive(false);
		}
		self.flashTarg = go;
		if (go != null){
			go.gameObject.SetActive(true);
			self.flashCount = 80;
		} else {
			self.flashCount = -1;
		}
	}
	
	public static void hideAll(){
		self.textBit1.text = string.Empty;
		self.textBit2.text = string.Empty;
		self.textBit1.gameObject.SetActive(false);
		self.textBit2.gameObject.SetActive(false);
		
		if (self.flashTarg != null){
			self.flashTarg.gameObject.SetActive(false);
		}
	}
	
	public static void flashArrowLeft(){
		flashArrow(self.arrow_left);
		if (self){
			self.flashCount = 666;
		}
	}
	public static void flashArrowStick(){
		flashArrow(self.arrow_stick);
		if (self){
			self.flashCount = 666;
		}
	}
	public static void flashArrowGPS(){
		flashArrow(self.arrow_gps);
		if (self){
			self.flashCount = 666;
		}
	}
	public static void flashArrowSwitch(){
		flashArrow(self.arrow_switch);
	}
}
