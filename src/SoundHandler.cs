using UnityEngine;

/// <summary>
/// Plays the game's sound effects on its own AudioSource.
/// </summary>
public class SoundHandler : MonoBehaviour {
	public static SoundHandler self;
	public AudioClip clip_typewriter;
	public AudioClip clip_crash;
	public AudioClip clip_crash_2;
	public AudioClip clip_button;
	public AudioClip clip_pop;
	public AudioClip clip_touch;
	public AudioClip clip_gear_up;
	public AudioClip clip_gear_down;
	public AudioClip clip_stall;

	void Awake () {
		self = this;
	}

	/// <summary>
	/// A one-shot plays over whatever is playing; otherwise the clip replaces it.
	/// </summary>
	public static void playClip (AudioClip clip, bool oneShot) {
		AudioSource source = self.GetComponent<AudioSource>();
		if (oneShot) {
			source.PlayOneShot(clip);
		} else {
			source.clip = clip;
			source.Play();
		}
	}
}
