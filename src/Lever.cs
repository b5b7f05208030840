using UnityEngine;

/// <summary>
/// Throttle lever: follows its touch like the stick, but stays where it is left.
/// </summary>
public class Lever : Joystick {
	public static Vector2 otherStaticPosition = new Vector2(0, -1);

	/// <summary>
	/// Puts the lever at the bottom, idle.
	/// </summary>
	public static new void restartJoysticks () {
		otherStaticPosition = new Vector2(0, -1);
	}

	protected override void setPosition (Vector2 pos) {
		otherStaticPosition = pos;
	}

	protected override void release () {
	}
}
