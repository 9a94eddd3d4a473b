// The smallest gameplay scenes, built as a scene file holds them, and taps on the GUI through the
// game's InteractiveCamera (orthographic, far from the world).
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public static class GameplayScene {
	public const float Dt = 0.02f;
	public static readonly Vector3 Cam = new Vector3(100, 0, -10);
	public static GuiController gui;
	public static ObjectivesController objectives;
	static Vector3 mouse;

	public static GameObject Go (string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		var g = new GameObject(name);
		g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	public static BoxCollider Box (GameObject g, float sx = 1, float sy = 1, float sz = 1, bool trigger = false) {
		var b = g.AddComponent<BoxCollider>();
		b.size = new Vector3(sx, sy, sz);
		b.isTrigger = trigger;
		return b;
	}

	// Loads level "stage" (level 0 is the lobby): states, GUI camera, GUI spot, objectives, what
	// build adds, the player; then runs a frame.
	public static void Stage (Action build) {
		Engine.AddScene("lobby", () => {});
		Engine.AddScene("stage", () => {
			Go("states").AddComponent<GameStatesController>();
			var cam = Go("gui camera", null, Cam.x, Cam.y, Cam.z);
			cam.AddComponent<Camera>().orthographic = true;
			cam.AddComponent<InteractiveCamera>();
			gui = Go("gui").AddComponent<GuiController>();
			gui.vehicleGuiSpot = Go("spot", null, Cam.x, -3);
			objectives = Go("objectives").AddComponent<ObjectivesController>();
			build();
			Go("player").AddComponent<PlayerController>();
		});
		Application.LoadLevel("stage");
		Run(1);
	}

	// A vehicle in its rig beside its SimpleVehicleCamera, with its GUI prefab.
	public static T Vehicle<T> (float x, GameObject gui) where T : ControllableVehicle {
		var rig = Go("rig", null, x);
		Go("camera", rig.transform, 0, 3, -6).AddComponent<SimpleVehicleCamera>();
		var v = Go(typeof(T).Name, rig.transform).AddComponent<T>();
		v.brokenParticleSystem = v.gameObject.AddComponent<ParticleSystem>();
		v.vehicleGuiPrefab = gui;
		if (v is ExcavatorVehicle e) {
			e.turretObject = Go("turret", v.transform);
			e.armObject = Go("arm", e.turretObject.transform);
			Go("model", v.transform).AddComponent<Animation>();
		}
		return v;
	}

	// A crane at height 6, its hook 5 ahead (trolley at -5 on a jib turned down); ground (layer 13) below y 0.
	public static CraneVehicle Crane (GameObject gui) {
		var c = Vehicle<CraneVehicle>(0, gui);
		c.transform.localPosition = new Vector3(0, 6, 0);
		c.turretObject = Go("turret", c.transform);
		var jib = Go("jib", c.turretObject.transform);
		jib.transform.localRotation = Quaternion.Euler(-90, 0, 0);
		c.railedObject = Go("trolley", jib.transform, 0, -5);
		c.hookObject = Go("hook", c.railedObject.transform);
		c.targetObject = Go("target");
		c.targetObject.AddComponent<MeshRenderer>();
		c.hydraulicsAudio = Go("hydraulics", c.transform).AddComponent<AudioSourceController>();
		c.turretRotationSpeed = 90;
		Box(Go("ground", null, 0, -0.5f), 40, 1, 40).gameObject.layer = 13;
		return c;
	}

	// A crane load standing on the ground at (x, z), its marker at (mx, mz).
	public static LiftedObject Lifted (float x, float z, float mx, float mz) {
		var g = Go("load", null, x, 0.5f, z);
		g.tag = "craneLiftedObject";
		Box(g);
		var l = g.AddComponent<LiftedObject>();
		l.constructionMarker = Go("marker", null, mx, 0, mz).AddComponent<ConstructionMarker>();
		l.constructionMarker.visuals = Go("visuals", l.constructionMarker.transform);
		return l;
	}

	// An excavator (a unit box) at the origin with its digging controller.
	public static ExcavatorDiggingController Excavator (GameObject gui) {
		var e = Vehicle<ExcavatorVehicle>(0, gui);
		Box(e.gameObject);
		var d = e.gameObject.AddComponent<ExcavatorDiggingController>();
		d.excavator = e;
		d.shovelSand = Go("sand", e.transform);
		d.shovelSand.AddComponent<MeshRenderer>();
		d.shovelSandParticle = Go("sand particle", e.transform).AddComponent<ParticleSystem>();
		d.shovelSandParticle.gameObject.AddComponent<AudioSource>();
		return d;
	}

	// A unit trigger at (0, 0, z) holding T.
	public static T Spot<T> (float z = 0) where T : Component {
		var g = Go(typeof(T).Name, null, 0, 0, z);
		Box(g, trigger: true);
		return g.AddComponent<T>();
	}

	// An inactive prefab (kept across loads, as an asset); a GUI control on it at (x, y): a 3 x 2
	// collider, a child marker.
	public static GameObject Prefab () {
		var p = Go("prefab");
		p.SetActive(false);
		Object.DontDestroyOnLoad(p);
		return p;
	}
	public static T Control<T> (GameObject prefab, float x, float y = 0) where T : InteractiveGuiObject {
		var g = Go(typeof(T).Name, prefab.transform, x, y);
		Box(g, 3, 2, 0.2f);
		var marker = Go("marker", g.transform);
		T c = g.AddComponent<T>();
		typeof(T).GetField("marker")?.SetValue(c, marker);
		return c;
	}

	// A closed window in the GUI camera's view; a button sending message to target.
	public static T Window<T> () where T : GuiWindow {
		var w = Go(typeof(T).Name, null, Cam.x, 1000, -1).AddComponent<T>();
		w.activated = false;
		return w;
	}
	public static InteractiveGuiObjectMessage Button (Component parent, float x, float y, Component target, string message) {
		var g = Go(message, parent?.transform, x, y);
		Box(g, 2, 1, 0.2f);
		var b = g.AddComponent<InteractiveGuiObjectMessage>();
		b.target = target.gameObject;
		b.message = message;
		return b;
	}

	// Presses the pointer on c (offset by dx, dy) for frames; Up releases it.
	public static void Hold (Component c, float dx = 0, float dy = 0, int frames = 1) {
		Vector3 p = c.transform.position + new Vector3(dx, dy, 0) - Cam;
		float h = 5, w = h * Screen.width / Screen.height;
		mouse = new Vector3((p.x / w + 1) * Screen.width / 2, (p.y / h + 1) * Screen.height / 2, 0);
		Input.SetMouse(mouse, true);
		Run(frames);
	}
	public static void Up () { Input.SetMouse(mouse, false); Run(1); }
	public static void Tap (Component c) { Hold(c); Up(); }

	public static void Run (int frames) { for (int i = 0; i < frames; i++) Engine.Frame(Dt); }

	public static void Near (Vector3 expected, Vector3 actual) {
		Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", got " + actual);
	}
}
