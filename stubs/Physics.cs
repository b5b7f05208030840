// Stand-in for the Unity engine's physics, boxes only: colliders, rigidbodies, gravity, resting on
// static colliders, trigger messages and raycasts.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration }
	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal bool live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }

		/// <summary>The Rigidbody on this object or the nearest one above it.</summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody r = t.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
	}

	/// <summary>An axis-aligned box from the world position and scale; rotation is ignored.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(transform.lossyScale, size);
				return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>Radians a second about each world axis.</summary>
		public Vector3 angularVelocity;
		public RigidbodyConstraints constraints;
		public bool isKinematic;
		internal Vector3 acceleration;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		/// <summary>The mass is 1, so both modes add the same.</summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { acceleration += force; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		static HashSet<(Collider, Collider)> ignoredPairs = new HashSet<(Collider, Collider)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void IgnoreCollision(Collider a, Collider b) { ignoredPairs.Add((a, b)); }

		static bool ignored(Collider a, Collider b) { return ignoredPairs.Contains((a, b)) || ignoredPairs.Contains((b, a)); }

		static List<Collider> colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.objects) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) if (c is Collider && ((Collider)c).live) list.Add((Collider)c);
			}
			return list;
		}

		/// <summary>One fixed step: move the bodies, lift them out of static colliders, then send
		/// the trigger messages.</summary>
		internal static void step()
		{
			float dt = Time.fixedDeltaTime;
			List<Collider> all = colliders();
			foreach (GameObject go in Engine.objects.ToArray()) {
				Rigidbody rb = go.GetComponent<Rigidbody>();
				if (rb == null || !go.activeInHierarchy) continue;
				Vector3 a = rb.acceleration;
				rb.acceleration = Vector3.zero;
				if (rb.isKinematic || rb.constraints == RigidbodyConstraints.FreezeAll) continue;
				a.y -= 9.81f;
				rb.velocity += a * dt;
				rb.transform.position += rb.velocity * dt;
				float angle = rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg;
				if (angle > 0) rb.transform.rotation = (Quaternion.AngleAxis(angle, rb.angularVelocity) * rb.transform.rotation).normalized;
				rest(rb, all);
			}
			triggers(all);
		}

		static void rest(Rigidbody rb, List<Collider> all)
		{
			float lift = 0;
			foreach (Collider own in all) {
				if (own.isTrigger || own.attachedRigidbody != rb) continue;
				Bounds b = own.bounds;
				foreach (Collider other in all) {
					if (other.isTrigger || other.attachedRigidbody != null || ignored(own, other)) continue;
					Bounds o = other.bounds;
					if (b.Intersects(o)) lift = Mathf.Max(lift, o.max.y - b.min.y);
				}
			}
			if (lift <= 0) return;
			rb.transform.position += new Vector3(0, lift, 0);
			if (rb.velocity.y < 0) rb.velocity.y = 0;
		}

		static void triggers(List<Collider> all)
		{
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if ((ra == null && rb == null) || ra == rb) continue;
					if (ignored(a, b) || !a.bounds.Intersects(b.bounds)) continue;
					now.Add((a, b));
					send(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
				}
			}
			foreach ((Collider a, Collider b) in touching) {
				if (!now.Contains((a, b)) && a.live && b.live) send(a, b, "OnTriggerExit");
			}
			touching = now;
		}

		static void send(Collider a, Collider b, string message)
		{
			foreach (Component c in a.gameObject.components.ToArray()) if (c is MonoBehaviour) Engine.Send(c, message, b);
			foreach (Component c in b.gameObject.components.ToArray()) if (c is MonoBehaviour) Engine.Send(c, message, a);
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask = DefaultRaycastLayers)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			foreach (Collider c in colliders()) {
				if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				if (b.Contains(origin)) continue;
				float t;
				if (enters(b, origin, d, out t) && t <= best) {
					best = t;
					hit.collider = c;
					hit.distance = t;
					hit.point = origin + d * t;
				}
			}
			return hit.collider != null;
		}

		static bool enters(Bounds b, Vector3 o, Vector3 d, out float t)
		{
			float near = 0, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, mins = { b.min.x, b.min.y, b.min.z }, maxs = { b.max.x, b.max.y, b.max.z };
			t = 0;
			for (int i = 0; i < 3; i++) {
				if (Mathf.Abs(ds[i]) < 1e-7f) {
					if (os[i] < mins[i] || os[i] > maxs[i]) return false;
					continue;
				}
				float t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
				near = Mathf.Max(near, System.Math.Min(t1, t2));
				far = System.Math.Min(far, System.Math.Max(t1, t2));
				if (near > far) return false;
			}
			t = near;
			return true;
		}
	}
}
