// The site scene of a contract or a parcel mission as the engine would load it (built in code: the
// engine's scene files are not written), from the stage's tasks: the HUD, pause and summary
// windows, and for each machine the tasks need its rig, its GUI prefab and the task objects a
// short drive away, on ground of layer 13. The GUI lies apart from the world, around x 100.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static LobbyScene;
using Object = UnityEngine.Object;

public static class SiteScene {
	public const float GuiX = 100;

	public static void Register (params string[] names) { foreach (string n in names) Engine.AddScene(n, Build); }

	public static BoxCollider Box (GameObject g, float sx = 1, float sy = 1, float sz = 1, bool trigger = false) {
		var b = g.AddComponent<BoxCollider>();
		b.size = new Vector3(sx, sy, sz);
		b.isTrigger = trigger;
		return b;
	}

	static void Build () {
		Transform prefabs = Go("prefabs", null).transform; // inactive: templates to clone
		prefabs.gameObject.SetActive(false);
		Go("gameStates", null).AddComponent<GameStatesController>();
		GuiCamera(GuiX);
		Go("sun", null, 0, 20).AddComponent<Light>().type = LightType.Directional;
		Go("weatherSpot", null).AddComponent<SetToTargetTransform>();
		Go("weatherController", null).AddComponent<WeatherController>();
		Box(Go("ground", null, 0, -0.5f), 60, 1, 30).gameObject.layer = 13;

		// HUD: the current machine's controls at the bottom, objectives top left, tasks top right.
		var gui = Go("guiController", null).AddComponent<GuiController>();
		gui.vehicleGuiSpot = Go("vehicleGuiSpot", null, GuiX, -9);
		var objectives = Go("objectivesController", null).AddComponent<ObjectivesController>();
		var item = objectives.objectivePrefab = Add<ObjectiveContainer>(Go("objective", prefabs));
		item.description.transform.localPosition = new Vector3(2, 0, 0);
		objectives.objectiveSpot = Go("objectives", null, GuiX - 20, 10);
		Box(Go("tasksButton", null, GuiX + 19, 10), 3, 2, 0.2f).gameObject.AddComponent<InteractiveGuiObjectButtonClickTaskContainer>();

		// The pause window lies over the HUD: its panel, behind its buttons, takes the taps on what is under it.
		var pause = gui.pauseGuiWindow = Win<PauseGuiWindow>("pauseWindow", false, GuiX);
		pause.transform.localPosition = new Vector3(GuiX, 0, -1);
		Box(Go("panel", pause.transform, 0, 0, 0.5f), 44, 26, 0.2f);
		pause.objectivePrefab = item;
		pause.objectiveSpot.transform.localPosition = new Vector3(-8, 4, 0);
		Btn("resumeButton", pause, -4, -4, gui, "OnResumeButtonClick");
		Btn("lobbyButton", pause, 4, -4, pause, "OnConfrimYesButtonClick");

		// The summary in a row: the contract's cash and EXP or the mission's EXP, then the level's.
		var summary = Win<SummaryGuiWindow>("summaryWindow", false, GuiX);
		var row = new Component[] { summary.cashGainedText, summary.expGainedText, summary.currentCashText, summary.expGainedParcelText,
			summary.currentLevelText, summary.currentExpText, summary.nextLevelText, summary.levelUpText.transform };
		for (int i = 0; i < row.Length; i++) row[i].transform.localPosition = new Vector3(-10 + 3 * i, 2, 0);
		foreach (Component c in row.Take(3)) c.transform.parent = summary.contractSummary.transform;
		summary.expGainedParcelText.transform.parent = summary.parcelSummary.transform;
		summary.levelUpCCAmountText.transform.parent = summary.levelUpText.transform;
		foreach (Component c in new Component[] { summary.cashGainedText, summary.expGainedText, summary.currentCashText, summary.levelUpText.transform })
			c.gameObject.AddComponent<Animation>();
		Btn("continueButton", summary, 0, -6, pause, "OnConfrimYesButtonClick");

		var vehicles = new List<ControllableVehicle>();
		foreach (TaskAsset task in StageController.lastTasksInContract) {
			if (vehicles.Any(v => v.vehicleAsset == task.requiredVehicle)) continue;
			int id = task.requiredVehicle.id;
			vehicles.Add(id == 0 ? Loader(task, prefabs) : id == 1 ? (ControllableVehicle)Excavator(task, prefabs) : Crane(task, prefabs));
		}
		Go("playerController", null).AddComponent<PlayerController>().vehiclesOnScene = vehicles.ToArray();
	}

	// A machine of the task in its rig at x, facing +z, with its camera behind and above it, and
	// its GUI prefab holding the steer, the camera-rotate control and the vehicle toggle.
	static T Rig<T> (TaskAsset task, string name, float x, Transform prefabs) where T : ControllableVehicle {
		Transform rig = Go(name + "Rig", null, x).transform;
		T v = Go(name, rig).AddComponent<T>();
		v.vehicleAsset = task.requiredVehicle;
		v.brokenParticleSystem = v.gameObject.AddComponent<ParticleSystem>();
		Go("camera", rig, 0, 3, -6).AddComponent<SimpleVehicleCamera>().target = v.transform;
		v.vehicleGuiPrefab = Go(name + "Gui", prefabs);
		var steer = Control<InteractiveGuiObjectSteer>(v, "steer", -18);
		steer.marker = steer.transform.GetChild(0).gameObject;
		Control<InteractiveGuiObjectCameraRotate>(v, "cameraRotate", 18);
		Control<InteractiveGuiObjectVehicleToggle>(v, "vehicleToggle", 14).gameObject.AddComponent<MeshRenderer>();
		return v;
	}

	// A 3 x 2 control at x on the machine's GUI prefab, with a child (its marker or its visuals).
	static T Control<T> (ControllableVehicle v, string name, float x) where T : InteractiveGuiObject {
		GameObject g = Go(name, v.vehicleGuiPrefab.transform, x);
		Box(g, 3, 2, 0.2f);
		Go("visuals", g.transform);
		return g.AddComponent<T>();
	}

	// The machine's upgrade components, as its prefab carries them, with these of its parts (weakest first).
	static void Upgrades<T> (ControllableVehicle v, IEnumerable<PartUpgradeAsset> parts) where T : VehicleUpgrade {
		v.gameObject.AddComponent<T>().upgradeEntries = parts.Select(p => new VehicleUpgrade.UpgradeEntry { upgradeAsset = p }).ToList();
	}

	// The gas (forward only: the lower half is idle) for the machines that drive.
	static void Gas (ControllableVehicle v) {
		var gas = Control<InteractiveGuiObjectGas>(v, "gas", -14);
		gas.marker = gas.transform.GetChild(0).gameObject;
		gas.valueChangeCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
	}

	// The task's heap at (x, z), half full, and a drop spot at (dropX, dropZ).
	static void Heap (TaskAsset task, float x, float z, float dropX, float dropZ) {
		GameObject g = Go("heap", null, x, 0.5f, z);
		Box(g, 2, 1, 2, true);
		var heap = g.AddComponent<ExcavatorDigSpot>();
		(heap.taskAsset, heap.fullness) = (task, 0.5f);
		g = Go("dropSpot", null, dropX, 0.5f, dropZ);
		Box(g, 2, 1, 2, true);
		g.AddComponent<ExcavatorDropSpot>();
	}

	// The front loader at x -15: a heap 4 ahead, its drop spot 6 beyond it; two loads empty the heap.
	static ControllableVehicle Loader (TaskAsset task, Transform prefabs) {
		var v = Rig<FrontEndVehicle>(task, "loader", -15, prefabs);
		Box(v.gameObject, 2, 2, 3).center = new Vector3(0, 1, 0);
		v.loadSize = 0.25f;
		Upgrades<EngineVehicleUpgrade>(v, task.requiredVehicle.upgradeList);
		Gas(v);
		Control<InteractiveGuiObjectButtonFrontLoader>(v, "loadButton", -3);
		Control<InteractiveGuiObjectButton0>(v, "unloadButton", 3).buttonFunction = InteractiveGuiObjectButton0.ButtonFunctions.Button1;
		Heap(task, -15, 5, -15, 11);
		return v;
	}

	// The excavator at x 0: a house under its shovel, a heap and a drop spot side by side 5 ahead.
	static ControllableVehicle Excavator (TaskAsset task, Transform prefabs) {
		var v = Rig<ExcavatorVehicle>(task, "excavator", 0, prefabs);
		Box(v.gameObject, 2, 2, 3).center = new Vector3(0, 1, 0);
		v.turretObject = Go("turret", v.transform, 0, 1.5f);
		v.armObject = Go("arm", v.turretObject.transform);
		GameObject shovel = Go("shovel", v.armObject.transform, 0, 0, 2.2f);
		shovel.AddComponent<ExcavatorDemolishController>().excavator = v;
		var digging = v.gameObject.AddComponent<ExcavatorDiggingController>();
		(digging.excavator, digging.shovelSize) = (v, 0.25f);
		digging.shovelSand = Go("sand", shovel.transform);
		digging.shovelSand.AddComponent<MeshRenderer>().enabled = false;
		digging.shovelSandParticle = Go("sandParticle", shovel.transform).AddComponent<ParticleSystem>();
		digging.shovelSandParticle.gameObject.AddComponent<AudioSource>();
		// The clips and the events that ExcavatorDiggingController takes.
		var clips = v.gameObject.AddComponent<Animation>();
		Clip(clips, "Dig", (0.3f, "FillShovel"));
		Clip(clips, "Drop", (0.1f, "EmptyShovelStart"), (0.3f, "EmptyShovelEnd"), (0.4f, "DroppingAnimationEnd"));
		Clip(clips, "Demolish", (0.4f, "DemolishingAnimationEnd"));
		// The data set lists the excavator's hydraulics part, then its shovel part.
		Upgrades<ExcavatorHydraulicsVehicleUpgrade>(v, task.requiredVehicle.upgradeList.Take(1));
		Upgrades<ExcavatorShovelVehicleUpgrade>(v, task.requiredVehicle.upgradeList.Skip(1));
		Gas(v);
		string[] buttons = { "enterButton", "leaveButton", "digButton", "dropButton", "demolishButton" };
		for (int i = 0; i < buttons.Length; i++)
			Control<InteractiveGuiObjectButton0Excavator>(v, buttons[i], -8 + 3.5f * i).buttonFunction = (InteractiveGuiObjectButton0.ButtonFunctions)i;
		GameObject house = Go("house", null, 0, 0.5f, 2.2f);
		house.layer = 12;
		Box(house, 2, 1, 1.6f, true);
		house.AddComponent<DemolishObject>().taskAsset = task;
		Heap(task, -1.6f, 7, 1.6f, 7);
		return v;
	}

	static void Clip (Animation animation, string name, params (float time, string function)[] events) {
		var clip = new AnimationClip();
		foreach (var e in events) clip.AddEvent(new AnimationEvent { time = e.time, functionName = e.function });
		animation.AddClip(clip, name);
	}

	// The crane at x 15, its hook 5 ahead at height 6; two loads, each a quarter turn from its marker.
	static ControllableVehicle Crane (TaskAsset task, Transform prefabs) {
		var v = Rig<CraneVehicle>(task, "crane", 15, prefabs);
		v.transform.localPosition = new Vector3(0, 6, 0);
		v.turretObject = Go("turret", v.transform);
		GameObject jib = Go("jib", v.turretObject.transform);
		jib.transform.localRotation = Quaternion.Euler(-90, 0, 0); // the trolley runs along -y, the hook drops along -z
		v.railedObject = Go("trolley", jib.transform, 0, -5);
		v.hookObject = Go("hook", v.railedObject.transform);
		v.targetObject = Go("target", null);
		v.targetObject.AddComponent<MeshRenderer>();
		v.hydraulicsAudio = Go("hydraulics", v.transform).AddComponent<AudioSourceController>();
		(v.turretRotationSpeed, v.railedObjectSpeed) = (90, 4);
		var rail = Control<InteractiveGuiObjectRail>(v, "rail", -14);
		rail.marker = rail.transform.GetChild(0).gameObject;
		Control<InteractiveGuiObjectButton0>(v, "hookButton", 0);
		Load(task, 15, 5, 20, 0);
		Load(task, 10, 0, 15, -5);
		return v;
	}

	// A crane load standing at (x, z), its marker at (mx, mz).
	static void Load (TaskAsset task, float x, float z, float mx, float mz) {
		GameObject g = Go("load", null, x, 0.5f, z);
		g.tag = "craneLiftedObject";
		Box(g);
		var load = g.AddComponent<LiftedObject>();
		load.taskAsset = task;
		load.constructionMarker = Go("marker", null, mx, 0, mz).AddComponent<ConstructionMarker>();
		load.constructionMarker.visuals = Go("visuals", load.constructionMarker.transform);
		load.constructionMarker.visuals.SetActive(false);
	}

	// The current machine and the state its buttons follow, the day's weather and where its particles
	// are, the machine's controls in view, the objectives.
	public static string Describe () {
		ControllableVehicle v = PlayerController.currentVehicle;
		string state = "";
		if (v is FrontEndVehicle f) state = f.isLoadFull ? " | load full" : " | load empty";
		if (v is ExcavatorVehicle e) state = (e.isShovelFull ? " | shovel full" : " | shovel empty") + (e.isDigging ? " | digging" : "") + (e.isDropping ? " | dropping" : "");
		WeatherAsset weather = WeatherController.currentWeather;
		GameObject particles = Object.FindObjectOfType<WeatherController>().weatherParticle;
		state += " | " + weather.weatherName.Text + (particles ? ", " + particles.name + " at " + particles.transform.position : "");
		var inWindows = Object.FindObjectsOfType<GuiWindow>().SelectMany(w => w.GetComponentsInChildren<Collider>());
		return "machine: " + v.vehicleAsset.vehicleName.Text + " at " + v.transform.position + state
			+ " [" + string.Join(" ", Buttons().Except(inWindows).Select(c => c.name)) + "]\n"
			+ "objectives: " + string.Join(" | ", ObjectivesController.GetObjectivesProgress().Select(o => o.objectiveContainer.counter.text + " " + o.objectiveContainer.description.text)) + "\n";
	}
}
