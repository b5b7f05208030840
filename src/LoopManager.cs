using UnityEngine;

/// <summary>
/// Holds the materials of the live and the spent rings of a level.
/// </summary>
public class LoopManager : MonoBehaviour {
	public static LoopManager self;
	public Material mat_loop_enabled;
	public Material mat_loop_disabled;

	void Awake () {
		self = this;
	}
}
