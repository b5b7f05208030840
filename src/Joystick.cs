/*
 * Moves the stick from a press that began on its GUITexture: on mobile it claims that finger and
 * follows it until the finger ends, cancels or disappears, and off mobile it follows the left
 * mouse button the same way. Positions go to setPosition and letting go goes to release, both
 * virtual, so a subclass can keep its own value instead of staticPosition.
 */
using UnityEngine;

/// <summary>
/// Analogue stick. It follows the touch that began on its GUITexture (the mouse off mobile), as
/// -1..1 from the texture's centre, and springs back to 0 when let go.
/// </summary>
public class Joystick : MonoBehaviour {
	public static Vector2 staticPosition = Vector2.zero;
	int fingerId = -1;
	bool mouseHeld = false;

	public static void restartJoysticks () {
		staticPosition = Vector2.zero;
	}

	void Update () {
		GUITexture tex = GetComponent<GUITexture>();
		if (Persistent.isMobile()) {
			bool held = false;
			foreach (Touch t in Input.touches) {
				if (fingerId == -1 && t.phase == TouchPhase.Began && tex.HitTest(t.position)) fingerId = t.fingerId;
				if (t.fingerId == fingerId && t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled) {
					held = true;
					follow(tex, t.position);
				}
			}
			if (!held && fingerId != -1) {
				fingerId = -1;
				release();
			}
		} else {
			if (Input.GetMouseButtonDown(0) && tex.HitTest(Input.mousePosition)) mouseHeld = true;
			if (mouseHeld && !Input.GetMouseButton(0)) {
				mouseHeld = false;
				release();
			}
			if (mouseHeld) follow(tex, Input.mousePosition);
		}
	}

	void follow (GUITexture tex, Vector2 point) {
		Rect r = tex.GetScreenRect();
		// Scales the offset by half the rect: for a rect at x 100 with width 200, a point at x 250
		// gives (250 - 100 - 100) / 100 = 0.5.
		float x = (point.x - r.x - r.width / 2) / (r.width / 2);
		float y = (point.y - r.y - r.height / 2) / (r.height / 2);
		setPosition(new Vector2(Mathf.Clamp(x, -1, 1), Mathf.Clamp(y, -1, 1)));
	}

	protected virtual void setPosition (Vector2 pos) {
		staticPosition = pos;
	}

	protected virtual void release () {
		staticPosition = Vector2.zero;
	}
}
