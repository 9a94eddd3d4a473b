// Stand-in for the Unity engine: Input, fed by the host (SetMouse, SetKey, SetAxis); the state is
// latched at the start of each frame, and down/up edges compare it with the previous frame's.
using System.Collections.Generic;

namespace UnityEngine {
	public enum KeyCode { Escape = 27, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input {
		static HashSet<KeyCode> fed = new HashSet<KeyCode>(), now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		static bool fedMouse, mouseNow, mouseBefore;
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get { return new Touch[0]; } }

		// Host side: the pointer (button 0) and keys as they are now, axis values.
		public static void SetMouse (Vector3 position, bool buttonDown) { mousePosition = position; fedMouse = buttonDown; }
		public static void SetKey (KeyCode key, bool down) { if (down) fed.Add(key); else fed.Remove(key); }
		public static void SetAxis (string name, float value) { axes[name] = value; }

		internal static void Latch () {
			before = now;
			now = new HashSet<KeyCode>(fed);
			mouseBefore = mouseNow;
			mouseNow = fedMouse;
		}
		internal static void Clear () {
			fed.Clear(); now.Clear(); before.Clear(); axes.Clear();
			fedMouse = mouseNow = mouseBefore = false;
			mousePosition = Vector3.zero;
		}

		public static bool GetKey (KeyCode key) { return now.Contains(key); }
		public static bool GetKeyUp (KeyCode key) { return !now.Contains(key) && before.Contains(key); }
		public static bool GetMouseButton (int button) { return button == 0 && mouseNow; }
		public static bool GetMouseButtonDown (int button) { return button == 0 && mouseNow && !mouseBefore; }
		public static bool GetMouseButtonUp (int button) { return button == 0 && !mouseNow && mouseBefore; }
		public static float GetAxis (string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
	}
}
