// Stand-in for the Unity engine: GameObject (components, activation, messages, tags).
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> comps = new List<Component>();
		internal bool activeSelf0 = true, keep;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject () : this("New Game Object") {}
		public GameObject (string name, params System.Type[] components) {
			this.name = name;
			transform = new Transform { gameObject = this };
			comps.Add(transform);
			Engine.objects.Add(this);
			foreach (System.Type t in components) AddComponent(t);
		}

		public bool activeSelf { get { return activeSelf0; } }
		public bool activeInHierarchy { get { return activeSelf0 && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		// Awake/OnEnable or OnDisable on the behaviours whose activeInHierarchy changes.
		public void SetActive (bool value) {
			if (value == activeSelf0) return;
			List<GameObject> all = Hierarchy();
			var before = all.ConvertAll(g => g.activeInHierarchy);
			activeSelf0 = value;
			for (int i = 0; i < all.Count; i++) {
				if (all[i].activeInHierarchy == before[i]) continue;
				foreach (Component c in all[i].comps.ToArray())
					if (c is MonoBehaviour b && !b.destroyed) {
						if (value) Engine.Wake(b);
						else if (b.on && b.awoken) Engine.Call(b, "OnDisable");
					}
			}
		}

		internal List<GameObject> Hierarchy () {
			var all = new List<GameObject> { this };
			for (int i = 0; i < all.Count; i++)
				foreach (Transform t in all[i].transform.children) all.Add(t.gameObject);
			return all;
		}

		public Component AddComponent (System.Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!r.m_Type0.IsAbstract && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)System.Activator.CreateInstance(type, true);
			c.gameObject = this;
			FillSerialized(c, 0);
			comps.Add(c);
			if (c is MonoBehaviour b && activeInHierarchy) Engine.Wake(b);
			return c;
		}
		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent (System.Type type) {
			foreach (Component c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T> () {
			foreach (Component c in comps) if (c is T t) return t;
			return default(T);
		}
		public T[] GetComponents<T> () {
			var r = new List<T>();
			foreach (Component c in comps) if (c is T t) r.Add(t);
			return r.ToArray();
		}
		// First found on self or an active descendant (depth first), as Unity.
		public T GetComponentInChildren<T> () {
			if (!activeInHierarchy) return default(T);
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform t in transform.children) {
				found = t.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) {
			var r = new List<T>();
			foreach (GameObject g in Hierarchy())
				if (includeInactive || g.activeInHierarchy) r.AddRange(g.GetComponents<T>());
			return r.ToArray();
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		// Calls the method (private and inherited ones too) on every MonoBehaviour here.
		public void SendMessage (string methodName, object value = null) {
			bool any = false;
			if (activeInHierarchy && !destroyed)
				foreach (Component c in comps.ToArray()) {
					if (!(c is MonoBehaviour)) continue;
					MethodInfo m = Engine.Find(c.GetType(), methodName, value);
					if (m == null) continue;
					any = true;
					Engine.Invoke(c, m, value);
				}
			if (!any) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject FindWithTag (string tag) {
			// Any tag string is accepted here and no match gives null, unlike Unity, which throws
			// for a tag not defined in the project.
			foreach (GameObject go in Engine.objects) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
	}
}
