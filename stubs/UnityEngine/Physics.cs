// Stand-in for the Unity engine: colliders, raycasts and trigger events (no simulation).
using System.Collections.Generic;

namespace UnityEngine {
	public struct RaycastHit {
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		/// <summary>
		/// The base class has zero-size bounds at the object's position and is never hit by a ray.
		/// In Unity, every collider's bounds and raycast follow its shape.
		/// </summary>
		public virtual bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default(RaycastHit); return false; }
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// World-space box around the (rotated, scaled) collider.
		public override Bounds bounds {
			get {
				var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size, new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f))));
				return b;
			}
		}

		// Slab test in the box's own space; a ray starting inside misses, as in Unity.
		public override bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = default(RaycastHit);
			Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			for (int i = 0; i < 3; i++) {
				float lo = center[i] - size[i] / 2, hi = center[i] + size[i] / 2;
				if (d[i] == 0) { if (o[i] < lo || o[i] > hi) return false; continue; }
				float a = (lo - o[i]) / d[i], b = (hi - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(a, b));
				far = Mathf.Min(far, Mathf.Max(a, b));
			}
			if (near > far || near < 0 || near > maxDistance) return false;
			hitInfo = new RaycastHit { point = ray.GetPoint(near), distance = near, collider = this };
			return true;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public float mass = 1;
		public bool freezeRotation;
		/// <summary>
		/// Force over mass is added to velocity at once, like Unity's ForceMode.Impulse. Unity's
		/// default ForceMode.Force also scales it by the fixed time step.
		/// </summary>
		public void AddForce (Vector3 force) { velocity += force / mass; }
		public void AddTorque (Vector3 torque) { angularVelocity += torque; }
	}

	public static class Physics {
		// The nearest enabled collider on an active object whose layer is in the mask
		// (default: all but layer 2, "Ignore Raycast"). Triggers are hit too.
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = ~4) {
			hitInfo = default(RaycastHit);
			bool any = false;
			foreach (Collider c in Colliders()) {
				RaycastHit h;
				if ((layerMask & 1 << c.gameObject.layer) != 0 && c.Raycast(ray, out h, maxDistance) && (!any || h.distance < hitInfo.distance)) {
					hitInfo = h;
					any = true;
				}
			}
			return any;
		}
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = ~4) {
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		static List<Collider> Colliders () {
			var r = new List<Collider>();
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.comps) if (c is Collider k && k.enabled) r.Add(k);
			return r;
		}

		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		// OnTriggerEnter/OnTriggerExit(Collider) on both objects when a trigger's bounds start or
		// stop overlapping another collider's (sent to disabled behaviours too, as Unity does).
		internal static void Triggers () {
			List<Collider> all = Colliders();
			List<Bounds> bounds = all.ConvertAll(c => c.bounds);
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					// No Rigidbody is required here. Unity sends trigger messages only when at
					// least one of the two objects has a Rigidbody.
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && bounds[i].Intersects(bounds[j]))
						now.Add(a.id < b.id ? (a, b) : (b, a));
				}
			foreach (var t in now) if (!touching.Contains(t)) Send(t, "OnTriggerEnter");
			foreach (var t in touching) if (!now.Contains(t) && all.Contains(t.Item1) && all.Contains(t.Item2)) Send(t, "OnTriggerExit");
			touching = now;
		}
		internal static void Clear () { touching.Clear(); }

		static void Send ((Collider, Collider) t, string message) {
			foreach (Component c in t.Item1.gameObject.comps.ToArray()) if (c is MonoBehaviour) Engine.Call(c, message, t.Item2);
			foreach (Component c in t.Item2.gameObject.comps.ToArray()) if (c is MonoBehaviour) Engine.Call(c, message, t.Item1);
		}
	}
}
