using UnityEngine;

/// <summary>
/// Root of a level prefab.
/// </summary>
public class Wrapper : MonoBehaviour {
	public static Wrapper self;

	void Awake () {
		self = this;
	}

	public static void cleanup () {
		if (self != null) {
			self = null;
		}
	}
}
