using UnityEngine;

/// <summary>
/// The HUD line: a GUIText with a shadow copy in subFont.
/// </summary>
public class iPhoneTextCS : MonoBehaviour {
	public static iPhoneTextCS self;
	public GUIText subFont;

	void Awake () {
		self = this;
	}

	public static void setText (string inString) {
		if (self != null) {
			self.GetComponent<GUIText>().text = inString;
			self.subFont.text = inString;
		}
	}

	public static void clearMe () {
		setText(string.Empty);
	}
}
