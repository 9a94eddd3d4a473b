// Stand-in for the Unity engine: Time, Application, PlayerPrefs (in memory), Debug.
using System.Collections.Generic;

namespace UnityEngine {
	// Advanced only by Engine.Frame.
	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Application {
		public static int loadedLevel { get; internal set; }
		/// <summary>
		/// Always LinuxPlayer in this stub, unlike Unity, which reports the platform actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static void LoadLevel (string name) { Engine.LoadLevel(name); }
		public static void Quit () { Engine.quit = true; }
		public static void OpenURL (string url) { Engine.openedURLs.Add(url); }
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static T Get<T> (string key, T defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is T t ? t : defaultValue; }
		public static int GetInt (string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat (string key, float defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString (string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt (string key, int value) { prefs[key] = value; }
		public static void SetFloat (string key, float value) { prefs[key] = value; }
		public static void SetString (string key, string value) { prefs[key] = value; }
		public static void DeleteAll () { prefs.Clear(); }
		/// <summary>
		/// Writes nothing in this stub, unlike Unity, which stores the preferences on disk.
		/// </summary>
		public static void Save () {}
	}

	public static class Debug {
		public static void Log (object message) { System.Console.WriteLine(message); }
		public static void DrawRay (Vector3 start, Vector3 dir) {}
	}
}
