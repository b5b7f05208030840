// Stand-in for the Unity engine's cameras, GUI elements, renderers, particles and audio. Nothing is
// drawn or heard: each keeps the state that the game sets and reads.
namespace UnityEngine
{
	/// <summary>Perspective, 60 degrees of vertical view, the screen's aspect.</summary>
	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		/// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.tag == "MainCamera" && go.activeInHierarchy) return c;
				}
				return null;
			}
		}

		/// <summary>Half the view's width and height at a distance of 1.</summary>
		Vector2 halfView
		{
			get
			{
				float h = (float)System.Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				return new Vector2(h * Screen.width / Screen.height, h);
			}
		}

		Vector3 viewDirection(float sx, float sy)
		{
			Vector2 v = halfView;
			return new Vector3((2 * sx / Screen.width - 1) * v.x, (2 * sy / Screen.height - 1) * v.y, 1);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(transform.position, transform.rotation * viewDirection(p.x, p.y)); }

		public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.position + transform.rotation * (viewDirection(p.x, p.y) * p.z); }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			Vector2 v = halfView;
			return new Vector3((l.x / l.z / v.x + 1) * 0.5f * Screen.width, (l.y / l.z / v.y + 1) * 0.5f * Screen.height, l.z);
		}
	}

	/// <summary>Placed in screen space: position x and y are fractions of the screen.</summary>
	public class GUIElement : Behaviour
	{
	}

	public class GUITexture : GUIElement
	{
		public Rect pixelInset;

		public Rect GetScreenRect()
		{
			return new Rect(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		}

		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
	}

	public class GUIText : GUIElement
	{
		public string text = string.Empty;

		/// <summary>10 pixels a character of the longest line, 20 a line.</summary>
		public Rect GetScreenRect()
		{
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach (string l in lines) if (l.Length > longest) longest = l.Length;
			return new Rect(transform.position.x * Screen.width, transform.position.y * Screen.height, longest * 10, lines.Length * 20);
		}
	}

	public class Material : Object
	{
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public void Stop() { }
	}

	public class ParticleEmitter : Component
	{
		public bool enabled = true;
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>Remembers the last clip played; it makes no sound.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public AudioClip lastPlayed;
		public float pitch = 1;
		public float volume = 1;

		public void Play() { lastPlayed = clip; }
		public void PlayOneShot(AudioClip c) { lastPlayed = c; }
	}
}
