// Stand-in for the Unity engine: renderers, text, meshes, lights, particles, camera, animation
// and audio. Nothing is drawn or played; they hold their values so that a run can read them.
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object {
		public Color color = Color.white;
		internal Renderer owner;
		public Material () {}
		public Material (Material source) { color = source.color; }
		public bool HasProperty (string propertyName) { return propertyName == "_Color"; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material m;
		// Each renderer gets its own material on first use, as Unity instantiates it.
		public Material material {
			get { if (m == null || m.owner != this) m = m == null ? new Material { owner = this } : new Material(m) { owner = this }; return m; }
			set { m = value; if (value != null) value.owner = this; }
		}
	}
	public class MeshRenderer : Renderer {}
	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class LineRenderer : Renderer {
		public List<Vector3> positions = new List<Vector3>();
		public void SetPosition (int index, Vector3 position) {
			while (positions.Count <= index) positions.Add(Vector3.zero);
			positions[index] = position;
		}
	}

	public class Sprite : Object {}
	public class Mesh : Object {
		public Vector3[] vertices = new Vector3[0];
		public Color32[] colors32 = new Color32[0];
		public int vertexCount { get { return vertices.Length; } }
		public void UploadMeshData (bool markNoLongerReadable) {}
	}
	public class MeshFilter : Component { public Mesh mesh; }

	public class TextMesh : Component {
		public string text;
		public Color color = Color.white;
	}
	public class GUIText : Behaviour {
		public string text;
		public Color color = Color.white;
	}
	public class GUITexture : Behaviour { public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f); }

	public enum LightType { Spot, Directional, Point, Area }
	public class Light : Behaviour {
		public LightType type = LightType.Point;
		public Color color = Color.white;
		public float intensity = 1;
	}
	public static class RenderSettings {
		public static Color ambientLight, fogColor;
		public static float fogStartDistance, fogEndDistance;
	}

	public class ParticleSystem : Component { public float emissionRate; }

	public sealed class AnimationEvent {
		public float time;
		public string functionName;
	}
	public class AnimationClip : Object {
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent (AnimationEvent evt) { events.Insert(events.FindLastIndex(e => e.time <= evt.time) + 1, evt); }
	}

	// Play(name) sends each of the clip's events, when its time has passed, to this GameObject's
	// behaviours; the clip ends after its last event. Without such a clip it plays on.
	public class Animation : Behaviour {
		internal static readonly List<Animation> running = new List<Animation>();
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		string playing;
		float start;
		int sent;
		public bool isPlaying { get { return playing != null; } }
		public void AddClip (AnimationClip clip, string newName) { clips[newName] = clip; }
		public bool Play () { return Play(""); }
		public bool Play (string animation) {
			playing = animation;
			start = Time.time;
			sent = 0;
			if (clips.ContainsKey(animation) && !running.Contains(this)) running.Add(this);
			return true;
		}

		// Called by the frame loop after Update.
		internal static void Tick () {
			foreach (Animation a in running.ToArray()) {
				string name = a.playing;
				AnimationClip clip;
				if (!a || name == null || !a.clips.TryGetValue(name, out clip)) { running.Remove(a); continue; }
				if (!a.gameObject.activeInHierarchy) continue;
				while (a.playing == name && a.sent < clip.events.Count && clip.events[a.sent].time <= Time.time - a.start)
					a.gameObject.SendMessage(clip.events[a.sent++].functionName);
				if (a.playing == name && a.sent == clip.events.Count) { a.playing = null; running.Remove(a); }
			}
		}
	}

	public class AudioClip : Object {}
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		public void Play () { isPlaying = true; }
		public void PlayOneShot (AudioClip clip) { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public static class Screen {
		public static int width = 1280, height = 720;
	}

	public class Camera : Behaviour {
		public bool orthographic;
		public float orthographicSize = 5, fieldOfView = 60;

		// Screen pixels (0,0 bottom left) to a ray: from the camera's plane along its forward
		// when orthographic, from the camera through the point otherwise.
		public Ray ScreenPointToRay (Vector3 position) {
			float x = position.x / Screen.width * 2 - 1, y = position.y / Screen.height * 2 - 1, aspect = (float)Screen.width / Screen.height;
			Transform t = transform;
			if (orthographic)
				return new Ray(t.position + t.right * (x * orthographicSize * aspect) + t.up * (y * orthographicSize), t.forward);
			float h = (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Ray(t.position, t.forward + t.right * (x * h * aspect) + t.up * (y * h));
		}
	}
}
