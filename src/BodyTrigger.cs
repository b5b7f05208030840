/*
 * Trigger collider on the player vehicle that sorts overlaps by tag and turns them into game
 * events. Hoops, the landing area, out-of-bounds zones and the start line each get their own
 * handling, and any other tag causes a crash. Its static flags finish and started are shared with
 * the rest of the game and reset in Start. doCrash sets Motorcycle_Controller.crash and notifies
 * Menu_LevelSelect, and does nothing once crash or finish is already set.
 */
using UnityEngine;

public class BodyTrigger : MonoBehaviour {

	public static bool finish = false;
	public GUIText winText,crashText;
	public Color winTextColor;
	public Color crashTextColor;
	
	public bool isFrontTrigger = false;
	public static BodyTrigger currentTrigger;
	
	public static bool inLandingArea = false;
	
	public static bool started = true; // set to true to not trigger the start
	
	void Start(){
		finish = false;
		started = false;
		currentTrigger = this;
		// Stops the trigger from reacting to the parent's own collider.
		if (transform.parent.collider != null){
			Physics.IgnoreCollision(collider, transform.parent.collider);
		}
	}

    private int enterCount = 0;
	void OnTriggerStay (Collider obj) {
        // A hoop stay is passed on every 10th OnTriggerStay call, and the counter is shared across
        // all colliders in contact.
        if (enterCount%10 == 0) {
       
            if (!finish && !Motorcycle_Controller.crash){
                if (obj.gameObject.tag == "HoopTrigger") {
                    obj.GetComponent<LoopScript>().planeContact();
                }
            }
           
            enterCount = 0;
        }
        enterCount++;
    }
	
	private int inTriggerCount = 0;
	
	void OnTriggerExit (Collider obj){
		if (obj.gameObject.tag == "LandingTrigger"){
			inLandingArea = false;
		} else if (obj.gameObject.tag == "OOBTrigger"){
			// Counts overlapping out-of-bounds volumes, so inNoFlyZone fires on entering the first
			// one and outNoFlyZone only when the last one is left.
			inTriggerCount--;
			if (inTriggerCount == 0){
				Motorcycle_Controller.self.outNoFlyZone();
			}
		}
	}
	
	void OnTriggerEnter (Collider obj) {
		if (obj.gameObject.tag == "LandingTrigger") {
			
			inLandingArea = true;
			
		} else if (obj.gameObject.tag == "OOBTrigger"){
			if (inTriggerCount <= 0){
				Motorcycle_Controller.self.inNoFlyZone();
			}
			inTriggerCount++;
		} else if (obj.gameObject.tag == "IgnorePlane") { // ignore checkpoint
			
		} else if (obj.gameObject.tag == "HoopTrigger") {
			if (!finish && !Motorcycle_Controller.crash){
				obj.GetComponent<LoopScript>().planeContact();
			}
		}else if (obj.gameObject.tag == "StartTrigger") {
			if (!started) {
				started = true;
				Motorcycle_Controller.started();
			}
		} else {
			
			// Touching Finish during a live run returns here instead of crashing.
			if (obj.gameObject.tag == "Finish" && !Motorcycle_Controller.crash && !finish){
				return;
			}
			
			Debug.Log("hit object:"+obj);
			if (!finish && !Motorcycle_Controller.crash){
				doCrash();
			}
		}
	}
	
	public void doCrash(){
		if (!Motorcycle_Controller.crash && !finish){
			Motorcycle_Controller.crash = true;
			// A too-close reason is upgraded to a plain crash; any other reason already set is
			// kept.
			if (Persistent.crash_reason == Persistent.CRASH_REASON_TOOCLOSE){
				Persistent.crash_reason = Persistent.CRASH_REASON_CRASH;
			}
			SoundHandler.playClip(SoundHandler.self.clip_crash,true);
			SoundHandler.playClip(SoundHandler.self.clip_crash_2,true);

			Menu_LevelSelect.LevelCrash();
		}
	}
}
