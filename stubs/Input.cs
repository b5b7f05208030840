// Stand-in for the Unity engine's input. The host says what is held, where the mouse is and which
// touches are down; each frame's presses and releases are worked out from that.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { Return, Escape, Space, A, D, R, S, T, W, Y, UpArrow, DownArrow, RightArrow, LeftArrow, F6, LeftAlt }
	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		/// <summary>Set by the host: what is held now.</summary>
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static bool[] mouseHeld = new bool[3];
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static bool multiTouchEnabled;

		static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), last = new HashSet<KeyCode>();
		static bool[] mouseLast = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];

		internal static void beginFrame()
		{
			down = new HashSet<KeyCode>(held);
			down.ExceptWith(last);
			up = new HashSet<KeyCode>(last);
			up.ExceptWith(held);
			last = new HashSet<KeyCode>(held);
			for (int i = 0; i < 3; i++) {
				mouseDown[i] = mouseHeld[i] && !mouseLast[i];
				mouseUp[i] = !mouseHeld[i] && mouseLast[i];
				mouseLast[i] = mouseHeld[i];
			}
		}

		public static int touchCount { get { return touches.Length; } }
		public static bool GetKey(KeyCode k) { return held.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
		public static bool GetMouseButton(int b) { return mouseHeld[b]; }
		public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
		public static bool GetMouseButtonUp(int b) { return mouseUp[b]; }

		public static float GetAxisRaw(string axis)
		{
			float v = 0;
			if (axis == "Horizontal") {
				if (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D)) v += 1;
				if (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A)) v -= 1;
			} else if (axis == "Vertical") {
				if (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W)) v += 1;
				if (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S)) v -= 1;
			}
			return v;
		}

		public static bool GetButton(string button)
		{
			if (button == "Jump") return GetKey(KeyCode.Space);
			if (button == "Fire2") return GetKey(KeyCode.LeftAlt) || mouseHeld[1];
			return false;
		}
	}
}
