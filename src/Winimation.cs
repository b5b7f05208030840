using UnityEngine;

/// <summary>
/// Win screen animation: on reset it shows each wing that was earned.
/// </summary>
public class Winimation : MonoBehaviour {
	public static bool leftWing = true;
	public static bool rightWing = true;
	public static bool shouldReset = false;
	public GameObject leftWingObject;
	public GameObject rightWingObject;

	void Update () {
		if (shouldReset) {
			shouldReset = false;
			leftWingObject.SetActive(leftWing);
			rightWingObject.SetActive(rightWing);
		}
	}
}
