// Stand-in for the Unity engine: Object (null-on-destroy, Destroy, Find, Instantiate by reflection),
// ScriptableObject and the inspector attributes.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		static int count;
		internal readonly int id = ++count;
		internal bool destroyed;
		string _name;

		public string name {
			get { return this is Component c ? c.gameObject.name : _name; }
			set { if (this is Component c) c.gameObject.name = value; else _name = value; }
		}
		public override string ToString () { return name + " (" + GetType().FullName + ")"; }

		public static implicit operator bool (Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator == (Object a, Object b) { bool x = !a, y = !b; return x || y ? x && y : ReferenceEquals(a, b); }
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object x ? this == x : o == null && !this; }
		public override int GetHashCode () { return base.GetHashCode(); }

		// Done at the end of the frame (at once outside a frame).
		public static void Destroy (Object obj) {
			if (!obj) return;
			if (Engine.inFrame) Engine.pendingDestroy.Add(obj); else Engine.DestroyNow(obj);
		}
		public static void DontDestroyOnLoad (Object target) {
			Transform t = target is Component c ? c.transform : ((GameObject)target).transform;
			while (t.parent != null) t = t.parent;
			t.gameObject.keep = true;
		}

		public static Object FindObjectOfType (System.Type type) {
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T> () where T : Object {
			var found = new List<T>();
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.comps) if (c is T t) found.Add(t);
			return found.ToArray();
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }
		public static Object Instantiate (Object original) { return Clone(original, false, default(Vector3), default(Quaternion)); }
		public static T Instantiate<T> (T original) where T : Object { return (T)Instantiate((Object)original); }

		// Clones the GameObject (of the component) with its children; references into the
		// original hierarchy point at the clone. The clone's root is active (prefabs are kept
		// here as inactive templates). A destroyed or missing original is refused.
		static Object Clone (Object original, bool placed, Vector3 position, Quaternion rotation) {
			if (!original) throw new System.ArgumentException("The object to instantiate is null.");
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<Component>();
			GameObject root = CloneTree(src, null, map, pairs);
			for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
			root.name = src.name + "(Clone)";
			// Unity keeps the original's own active state, so an inactive original gives an
			// inactive clone there. This stub always activates the clone's root.
			root.activeSelf0 = true;
			root.transform.position = placed ? position : src.transform.position;
			root.transform.rotation = placed ? rotation : src.transform.rotation;
			foreach (GameObject go in root.Hierarchy())
				foreach (Component c in go.comps.ToArray())
					if (c is MonoBehaviour b && go.activeInHierarchy) Engine.Wake(b);
			return (Object)map[original];
		}

		static GameObject CloneTree (GameObject src, Transform parent, Dictionary<object, object> map, List<Component> pairs) {
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelf0 = src.activeSelf };
			map[src] = go;
			Transform t = go.transform, s = src.transform;
			map[s] = t;
			if (parent != null) { t.p = parent; parent.children.Add(t); }
			t.lp = s.lp; t.lr = s.lr; t.ls = s.ls;
			foreach (Component c in src.comps) {
				if (c is Transform) continue;
				var n = (Component)System.Activator.CreateInstance(c.GetType(), true);
				n.gameObject = go;
				if (c is Behaviour b) ((Behaviour)n).on = b.on;
				go.comps.Add(n);
				map[c] = n;
				pairs.Add(c); pairs.Add(n);
			}
			foreach (Transform ch in s.children) CloneTree(ch.gameObject, t, map, pairs);
			return go;
		}

		static void CopyFields (object from, object to, Dictionary<object, object> map) {
			// All instance fields except delegates are copied, including private unserialized and
			// [NonSerialized] ones. Unity's Instantiate copies only serialized fields, so in Unity
			// the others are not carried into the clone.
			for (System.Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!typeof(System.Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(to, Copy(f.GetValue(from), map));
		}

		static object Copy (object v, Dictionary<object, object> map) {
			if (v == null) return null;
			object done;
			if (map.TryGetValue(v, out done)) return done;
			System.Type t = v.GetType();
			if (v is Object || t.IsValueType || v is string) return v;
			if (v is System.Array a) {
				var na = System.Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var nl = (IList)System.Activator.CreateInstance(t);
				map[v] = nl;
				foreach (object e in (IList)v) nl.Add(Copy(e, map));
				return nl;
			}
			if (!IsSerializable(t)) return v;
			object n = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = n;
			for (System.Type b = t; b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(n, Copy(f.GetValue(v), map));
			return n;
		}

		static bool IsSerializable (System.Type t) {
			return t.IsDefined(typeof(System.SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(t);
		}

		// As Unity's serialiser does: null List/array/[Serializable] class/string fields that
		// are public or [SerializeField] get an empty value.
		internal static void FillSerialized (object o, int depth) {
			for (System.Type t = o.GetType(); t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(System.NonSerializedAttribute), false) || f.GetValue(o) != null) continue;
					System.Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(o, "");
					else if (ft.IsArray) f.SetValue(o, System.Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, System.Activator.CreateInstance(ft));
					else if (IsSerializable(ft) && !ft.IsAbstract && depth < 7) {
						object n = ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null) != null
							? System.Activator.CreateInstance(ft, true) : RuntimeHelpers.GetUninitializedObject(ft);
						FillSerialized(n, depth + 1);
						f.SetValue(o, n);
					}
				}
		}
	}

	public class ScriptableObject : Object {
		public static T CreateInstance<T> () where T : ScriptableObject {
			var o = (T)System.Activator.CreateInstance(typeof(T), true);
			FillSerialized(o, 0);
			Engine.Call(o, "Awake");
			Engine.Call(o, "OnEnable");
			return o;
		}
	}

	[System.AttributeUsage(System.AttributeTargets.Field)] public class HideInInspector : System.Attribute {}
	[System.AttributeUsage(System.AttributeTargets.Field)] public class SerializeField : System.Attribute {}
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public class RangeAttribute : System.Attribute { public RangeAttribute (float min, float max) {} }
	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : System.Attribute {
		public System.Type m_Type0;
		public RequireComponent (System.Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
