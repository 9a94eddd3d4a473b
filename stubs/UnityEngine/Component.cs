// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour (coroutines), Transform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Component GetComponent (System.Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T> () { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T> () { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage (string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Behaviour : Component {
		internal bool on = true;
		public bool enabled {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine) {
			var co = new Coroutine { owner = this, routine = routine };
			Engine.coroutines.Add(co);
			// On an inactive GameObject this stub marks the routine done without running it and
			// without any message, unlike Unity, which logs an error and does not start it.
			Engine.Step(co);
			return co;
		}
		public Coroutine StartCoroutine (string methodName) {
			return StartCoroutine((IEnumerator)Engine.Invoke(this, Engine.Find(GetType(), methodName, null), null));
		}
		public static void print (object message) { Debug.Log(message); }
	}

	public class YieldInstruction {}
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float until;
		internal int frame;
		internal Coroutine wait;
		internal bool done;
	}

	public class Transform : Component, IEnumerable {
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform p;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get { return p; } set { SetParent(value); } }
		public void SetParent (Transform value, bool worldPositionStays = true) {
			if (value == p) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (p != null) p.children.Remove(this);
			p = value;
			if (p != null) p.children.Add(this);
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			Vector3 ps = p != null ? p.lossyScale : Vector3.one;
			ls = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
		}
		public Transform GetChild (int index) { return children[index]; }
		public IEnumerator GetEnumerator () { return children.ToArray().GetEnumerator(); }

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
		public Vector3 position {
			get { return p != null ? p.TransformPoint(lp) : lp; }
			set { lp = p != null ? p.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation {
			get { return p != null ? p.rotation * lr : lr; }
			set { lr = p != null ? Quaternion.Inverse(p.rotation) * value : value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return p != null ? Vector3.Scale(p.lossyScale, ls) : ls; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Matrix4x4 localToWorldMatrix {
			get { Matrix4x4 m = Matrix4x4.TRS(lp, lr, ls); return p != null ? p.localToWorldMatrix * m : m; }
		}

		public Vector3 TransformPoint (Vector3 point) {
			Vector3 v = lr * Vector3.Scale(ls, point) + lp;
			return p != null ? p.TransformPoint(v) : v;
		}
		public Vector3 InverseTransformPoint (Vector3 point) {
			Vector3 v = Quaternion.Inverse(lr) * ((p != null ? p.InverseTransformPoint(point) : point) - lp);
			return new Vector3(v.x / ls.x, v.y / ls.y, v.z / ls.z);
		}
		public void Translate (Vector3 translation) { position += rotation * translation; }
		public void Rotate (Vector3 eulerAngles) { lr = lr * Quaternion.Euler(eulerAngles); }
		public void LookAt (Transform target) { rotation = Quaternion.LookRotation(target.position - position, Vector3.up); }
	}
}
