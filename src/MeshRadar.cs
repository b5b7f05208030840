/*
 * Draws a radar on a quad. Each registered target gets a pooled dot parented to the radar. While
 * the plane is controllable, Update turns the radar with the plane's heading and places each dot
 * from the target's offset on the ground plane. targetList and texes are parallel lists, where
 * index i belongs to the same target in both, and every add or remove touches both at the same
 * index.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshRadar : MonoBehaviour {
	
	public static float boundaryScalar = 0.48f;
	public static float dotScale = 0.05f;

    public Material mat_yellow;
    public Material mat_green;
    public Material mat_white;
    public Material mat_red;
    public Material mat_grey;
	
	public static Vector2 staticPosition;
	private Rect defaultRect;
	public Camera mainCam;

	public static MeshRadar self;
	public static List<GameObject> texes = new List<GameObject>();
	public static List<GameObject> targetList = new List<GameObject>();
	
	public static int frameCount = 0;
	
	void Start () {
		self = this;
	}
	void Awake () {
		self = this;
	}

    public static void setPos () {
        if (self != null) {
            // Converts a fixed fraction of the screen size into a world point in front of mainCam,
            // so the radar keeps its place on screen at any resolution.
            self.transform.position = self.mainCam.ScreenToWorldPoint(new Vector3(
                Screen.width * 0.26222f,
                Screen.height * 0.1432f,
                0.666f));
        }

    }
    void Update () {
		if (Motorcycle_Controller.self != null && Motorcycle_Controller.isControllable && !BodyTrigger.finish && !Motorcycle_Controller.crash) {
            setPos();
			transform.localEulerAngles = new Vector3 (0f, 0f, Motorcycle_Controller.self.body.transform.eulerAngles.y);
			for (int i = 0; i < targetList.Count; i++){
				if (targetList[i] != null) {
					Vector2 myPos = new Vector2(Motorcycle_Controller.self.body.position.x, Motorcycle_Controller.self.body.position.z);
					// The offset uses x and z, so height is ignored. Dividing by 100 maps 100
					// units to the radar's edge, and farther targets are clamped to unit length
					// and drawn at 0.8 scale.
					Vector2 tarPos = new Vector2(targetList[i].transform.position.x, targetList[i].transform.position.z) - myPos;
					tarPos /= 100f;
					if (tarPos.magnitude > 1f) {
						tarPos = tarPos.normalized;
						texes[i].transform.localScale = new Vector3(1f,1f,2f) * dotScale * 0.8f;
					}
					else {
						texes[i].transform.localScale = new Vector3(1f,1f,2f) * dotScale;
					}
					// Example: a target 50 units away gives 0.5, times sin(pi/4) of about 0.707 is
					// 0.354, and times 0.48 is about 0.17; a clamped target lands at 0.48.
					tarPos *= Mathf.Sin((tarPos.magnitude * Mathf.PI / 2f));
					tarPos *= boundaryScalar;
					texes[i].transform.localPosition = new Vector3(tarPos.x, tarPos.y, -0.06f);
				}
			}
		}
		frameCount++;
	}
	
	public static void registerTarget (GameObject inObj, bool forceGreen = false) {
		// Falls back to the radar quad's component, because ClearLevel deactivates that quad and
		// Awake may not have set self yet.
		if (self == null) self = Persistent.self.radar_quad.GetComponent<MeshRadar>();
		if (self != null) {
			GameObject go = PoolManager.make("radarsphere");
            go.transform.parent = self.transform;
			targetList.Add(inObj);
			texes.Add(go);
			go.transform.localPosition = new Vector3 (0f, 0f, -0.04f);
			go.transform.localScale = new Vector3(1f,1f,1f) * dotScale;
			go.transform.localEulerAngles = new Vector3 (0f, 0f, 0f);
			LoopScript lps = inObj.GetComponent<LoopScript>();
			// Only objects with a LoopScript get a material here: beacons are white, and the
			// others are grey unless forceGreen is set.
			if (lps != null) {
				if (lps.isBeacon) go.renderer.material = self.mat_white;
				else {
				if (!forceGreen) go.renderer.material = self.mat_grey;
				else go.renderer.material = self.mat_green;
				}
			}
		}
	}

	public static void removeTarget (GameObject inObj) {
		// IndexOf finds only the first match, and an object that is not registered leaves both
		// lists unchanged.
		int listIndex = targetList.IndexOf(inObj);
		if (listIndex > -1) {
			GameObject dot = texes[listIndex];
			if (dot != null) Destroy (dot);
			targetList.RemoveAt (listIndex);
			texes.RemoveAt (listIndex);
		}
	}
	
	public static void clearTargets () {
		frameCount = 0;
		if (targetList != null) {
			// Iterates backwards so that each RemoveAt shifts only entries that have already been
			// visited.
			for (int i = targetList.Count - 1; i >= 0; i--) removeTarget(targetList[i]);
		}
		targetList = new List<GameObject>();
		texes = new List<GameObject>();
	}
}
