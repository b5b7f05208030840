/*
 * Moves and aims the game camera in LateUpdate, after other objects have moved, in one of two
 * modes toggled with the Y key. The default old mode eases the camera toward camPosTarget and
 * looks at camLookTarget. The other mode orbits a point behind camPosTarget's heading and turns
 * toward the look target; the player can drag the orbit angle while Persistent.testing is set.
 * Static fields hold the last registered instance and the start pose, which setCamPos and
 * instantUpdate use to snap the camera.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]

public class CameraFollow2D : MonoBehaviour {
    public Transform camLookTarget;
    public GameObject camPosTarget;
	
	public static CameraFollow2D self;
	
	public static Vector3 startPos;
	public static Vector3 startAngle;
	
	[HideInInspector]
	public bool oldMode = true;
	
	public static void cleanup(){
		if (self != null){
			self = null;
		}
	}
	
	private static float targX,targY,targZ;
	private static float followX,followY,followZ;
	
	public bool isTracking(){
		if (camLookTarget != null && Menu_LevelSelect.playing){
			return true;
		} else {
			return false;
		}
	}
	
	public bool isFollowing(){
		if (!BodyTrigger.finish && !Motorcycle_Controller.crash){
			return true;
		} else {
			return false;
		}
	}
	
	// Use this for initialization
	void Start () {
		startPos = transform.position;
		startAngle = transform.eulerAngles;
		// Only one instance is expected; a second one logs an error and replaces the static
		// reference.
		if (self != null){
			Debug.LogError("Don't dupe CameraFollow2D - "+name);
		}
		self = this;
	}
	
  
	// Update is called once per frame
	void LateUpdate () {
		if (oldMode){
			oldUpdate ();
		} else {
			if (isFollowing()){
				doChase ();	
			}
			if (isTracking() && !BodyTrigger.finish && !Motorcycle_Controller.crash){
				if (Persistent.testing){
					checkOrbit ();
				} else {
					orbitOffset = 0;
				}
				doTracking ();
			}
		}
		
		if (Input.GetKeyDown (KeyCode.Y)) {
			Debug.Log ("CameraFollow2D - switching cam modes");
			oldMode = !oldMode;
		}
	}
	
	
	

    public void oldUpdate() {
        if (camLookTarget != null && camPosTarget != null && Menu_LevelSelect.playing) {
            // Each frame closes a share of the remaining gap; at 0.02 s per frame that is 7.2% of
            // the distance to camPosTarget.
            float scalar = Time.deltaTime*3.6f;

            targX = camPosTarget.transform.position.x;
            targY = camPosTarget.transform.position.y;
			targZ = camPosTarget.transform.position.z;
			
			// have a smooth and dampened cam that was sadly slower than the bike...
			followX += (targX-followX)*scalar;
			followY += (targY-followY)*scalar;
			followZ += (targZ-followZ)*scalar;
			
			// The camera height is clamped at -7 after smoothing.
			if (followY < -7){ //to stop cam being in ground...	
				followY = -7;
			}
			if (targY < -7){
				targY = -7;
			}
			
			transform.position = new Vector3(followX,followY,followZ);
			transform.LookAt(camLookTarget);
        }
    }
    
    public static int orbitAutoResetCountdown = -1;
    public static float chaseDistance = 3;
    public static float orbitOffset = 0;
	public static bool autoResetCam = false;
	public static float camChaseHeight = 0;
	
	bool mouseDown = false;
	bool lastMouseDown = false;
	float lastX = 0;
	float lastDelta = 0;
	int drag_lifted_countdown = -1;
	/// <summary>
	/// Horizontal drags count only inside the band from 50% to 65% of screen height. Movements over
	/// 4 pixels per frame turn the orbit by -0.5 degrees per pixel, so 10 pixels right gives -5,
	/// and restart the auto-reset countdown. A release keeps the offset if a qualifying drag
	/// happened during that press or within about four frames before it. Otherwise the release
	/// resets the offset to 0.
	/// </summary>
	public void checkOrbit(){
		mouseDown = Input.GetMouseButton(0);
		if (Input.mousePosition.y < Screen.height*0.5f || Input.mousePosition.y > Screen.height*0.65f){
			mouseDown = false;
		}
		if (!mouseDown && drag_lifted_countdown > -1){
			drag_lifted_countdown--;
		}
		if (!mouseDown && lastMouseDown && drag_lifted_countdown == -1){
			orbitOffset = 0;
		}
		if (mouseDown && lastMouseDown){
			float dX = Input.mousePosition.x-lastX;
			lastDelta = dX;
			if (Mathf.Abs(dX) > 4){
				orbitOffset += dX*-0.5f;
				orbitAutoResetCountdown = 50;
				drag_lifted_countdown = 4;
			}
		}
		if (mouseDown){
			lastX = Input.mousePosition.x;
		}
		lastMouseDown = mouseDown;
	}
	public void doTracking(){
		Vector3 actualPos = this.transform.position;
		
		Vector3 d = actualPos - camLookTarget.position;
		
		// Yaw comes from the horizontal offset, converted to Unity's heading, and pitch from the
		// height offset. A camera above the target gets positive pitch, which tilts it down.
		float y = Mathf.Atan2(d.z, d.x) * Mathf.Rad2Deg*-1 - 90;
		float p = Mathf.Atan2(d.y, d.magnitude) * Mathf.Rad2Deg;
		
		//wrap around
		if (y - lerpYaw > 180){
			y -= 360;
		}
		if (y - lerpYaw < -180){
			y += 360;
		}
		
		lerpYaw += (y - lerpYaw) * Time.deltaTime * 2f;
		lerpPitch += (p - lerpPitch) * Time.deltaTime * 2f;
		
		// Overwrites the blended yaw, so only pitch is actually smoothed.
		lerpYaw = y;
		this.transform.localEulerAngles = new Vector3(lerpPitch,lerpYaw,0);
	}
	
	private float lerpYaw = 0,lerpPitch = 0;
	
	public void doChase(){
		if (camLookTarget != null){
			if (orbitAutoResetCountdown > -1){
				orbitAutoResetCountdown--;
				if (orbitAutoResetCountdown == -1){
					if (autoResetCam){
						orbitOffset = 0;
					}
					orbitAutoResetCountdown = -1;
				}
			}
			
			Vector3 followPos = camPosTarget.transform.position;
			// Places the camera behind the target's heading. With a heading of 0 and no orbit
			// offset, h is -90 and the offset is (0, camChaseHeight, -chaseDistance).
			float h = -camPosTarget.transform.eulerAngles.y-90+orbitOffset;
			Vector3 orbitPos = new Vector3(Mathf.Cos(h*Mathf.Deg2Rad)*chaseDistance,camChaseHeight,Mathf.Sin(h*Mathf.Deg2Rad)*chaseDistance);
			Vector3 targetPos = followPos + orbitPos;
		
		
			// Each frame the camera covers 3.5×deltaTime of the remaining way.
			transform.position += (targetPos - transform.position)*3.5f*Time.deltaTime;
		}
	}
	public static void instantUpdate(){
		if (self != null){
			if (self.camPosTarget != null){
					// Snaps 10 units behind the position target without smoothing.
					self.transform.position = self.camPosTarget.transform.position + self.camPosTarget.transform.forward*-10;
			}
			
			if (self.camLookTarget != null){
					self.transform.LookAt(self.camLookTarget.transform);
			}
		}
	}
	
	public static void setCamPos(){
		// Applies only in old mode. The follow values are seeded with the start position so
		// smoothing does not glide in from a stale point.
		if (self != null && self.oldMode){
			self.gameObject.transform.position = startPos;
			self.gameObject.transform.localEulerAngles = startAngle;
			targX = startPos.x;
			targY = startPos.y;
			targZ = startPos.z;
			followX = targX;
			followY = targY;
			followZ = targZ;
		}
	}
}
