using UnityEngine;

/// <summary>
/// Speed gauge. Placed on screen like the radar, its needle turns with the plane's forward speed.
/// </summary>
public class MeshVelo : MonoBehaviour {
	public static MeshVelo self;
	public Camera mainCam;
	/// <summary>
	/// Degrees the gauge turns for each unit of forward speed.
	/// </summary>
	const float degreesPerSpeed = 30f;

	void Awake () {
		self = this;
	}

	public static void setPos () {
		if (self != null) {
			self.transform.position = self.mainCam.ScreenToWorldPoint(new Vector3(
				Screen.width * 0.73778f,
				Screen.height * 0.1432f,
				0.666f));
		}
	}

	void Update () {
		if (Motorcycle_Controller.self != null && Motorcycle_Controller.isControllable && !BodyTrigger.finish && !Motorcycle_Controller.crash) {
			setPos();
			transform.localEulerAngles = new Vector3(0f, 0f, -Motorcycle_Controller.forwardSpeed * degreesPerSpeed);
		}
	}
}
