// Gameplay jobs 22-27 on the smallest scenes, with the engine's calls made as the engine makes them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static GameplayScene;
using Object = UnityEngine.Object;
using Fn = InteractiveGuiObjectButton0.ButtonFunctions;

public class GameplayTests {
	public GameplayTests () { TestSetup.Fresh(); }

	static T Live<T> () where T : Object { return Object.FindObjectOfType<T>(); }

	ExcavatorVehicle a, e;

	[Fact]
	public void Job22_GuiControlsDriveTheCurrentVehicleTurnItsCameraAndToggleToTheNext () {
		GameObject ga = Prefab(), gb = Prefab();
		Control<InteractiveGuiObjectSteer>(ga, -6);
		Control<InteractiveGuiObjectGas>(ga, -2).valueChangeCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		Control<InteractiveGuiObjectCameraRotate>(ga, 2);
		Control<InteractiveGuiObjectVehicleToggle>(ga, 6);
		Control<InteractiveGuiObjectRail>(gb, -6);
		Control<InteractiveGuiObjectButton0>(gb, -2).buttonFunction = Fn.Button4;
		Stage(() => { a = Vehicle<ExcavatorVehicle>(0, ga); e = Vehicle<ExcavatorVehicle>(10, gb); });

		Hold(Live<InteractiveGuiObjectSteer>(), 0.5f, 0, 2);
		Assert.Equal(0.5f, a.axisX, 3);
		Up();
		Hold(Live<InteractiveGuiObjectGas>(), 0, 0, 2);   // mid-gas: curve(0.5)
		Assert.Equal(0.5f, a.axisY, 3);
		Up();
		var rotate = Live<InteractiveGuiObjectCameraRotate>();
		Hold(rotate, -0.5f); Hold(rotate, 0.5f, 0, 20); Up();   // a slow drag turns the camera by the drag
		Assert.Equal(1f, a.thirdPersonCamera.targetRotation, 3);
		Assert.Equal(1f, a.thirdPersonCamera.transform.eulerAngles.y, 2);
		Tap(rotate);   // a quick tap resets it
		Assert.Equal(0f, a.thirdPersonCamera.targetRotation);

		Tap(Live<InteractiveGuiObjectVehicleToggle>());
		Assert.Same(e, PlayerController.currentVehicle);
		Assert.False(a.thirdPersonCamera.gameObject.activeSelf);
		Hold(Live<InteractiveGuiObjectRail>(), 0, 0.5f, 2);   // its GUI came with it
		Assert.Equal(0.5f, e.axisY, 3);
		Up();
		Tap(Live<InteractiveGuiObjectButton0>());
		Assert.True(e.isDemolishing);
	}

	[Fact]
	public void DrivingInputIsBlockedWhilePausedInATutorialInRepairOrFinishedAndForOtherVehicles () {
		RepairSimulationGuiWindow repair = null;
		Stage(() => {
			a = Vehicle<ExcavatorVehicle>(0, Prefab());
			e = Vehicle<ExcavatorVehicle>(10, a.vehicleGuiPrefab);
			repair = Window<RepairSimulationGuiWindow>();
		});
		Input.SetAxis("Horizontal", 0.25f);
		Input.SetAxis("Vertical", 0.75f);
		a.joyAxisY = 0.5f;   // keys and controls add up to at most 1
		Run(1);
		Assert.Equal(new[] { 0.25f, 1f, 0f }, new[] { a.axisX, a.axisY, e.axisX });
		void Blocked (Action block, Action unblock) {
			block(); Run(1);
			Assert.Equal(0f, a.axisX);
			unblock(); Run(1);
			Assert.Equal(0.25f, a.axisX);
		}
		Blocked(() => GameStatesController.isPaused = true, () => GameStatesController.isPaused = false);
		Blocked(() => TutorialGuiWindow.currentTutorial = new TutorialGuiWindow.TutorialElement(), () => TutorialGuiWindow.currentTutorial = null);
		Blocked(repair.OnActivate, repair.OnDeactivate);
		Blocked(() => GameStatesController.state = GAME_STATE.FINISHED, () => GameStatesController.state = GAME_STATE.NORMAL);
	}

	CraneVehicle c;
	LiftedObject load;
	InteractiveGuiObjectButton0 drop;

	void CraneSite () {
		var gui = Prefab();
		Control<InteractiveGuiObjectButton0>(gui, 0);
		Stage(() => {
			c = Crane(gui);
			load = Lifted(0, 5, 0, -5);
			Box(Go("crate", null, 5, 0.5f, 0));   // not ground (layer 0)
		});
		drop = Live<InteractiveGuiObjectButton0>();
	}

	static void Turn (float axis, int frames) { Input.SetAxis("Horizontal", axis); Run(frames); Input.SetAxis("Horizontal", 0); }

	[Fact]
	public void Job23_CraneLiftsTheLoadAndSetsItDownOnItsMarker () {
		CraneSite();
		Tap(drop); Run(70);   // the hook drops onto the load, picks it up and comes back up
		Assert.Same(c.hookObject.transform, load.transform.parent);
		Assert.True(load.constructionMarker.visuals.activeSelf);
		Turn(1, 100);   // half a turn at 90 degrees a second
		Tap(drop); Run(70);
		Assert.Null(load.transform.parent);
		Assert.True(load.isPlaced);
		Near(load.constructionMarker.transform.position, load.transform.position);
		Assert.False(load.constructionMarker.visuals.activeSelf);
	}

	[Fact]
	public void CraneMovesOnlyIdleWithinItsLimitsAndSetsLoadsDownOnGroundCountingOnlyOnTheMarker () {
		CraneSite();
		Transform hook = c.hookObject.transform, trolley = c.railedObject.transform;
		FieldInfo turret = typeof(CraneVehicle).GetField("currentTurretRotation", BindingFlags.NonPublic | BindingFlags.Instance);
		Tap(drop);
		Input.SetAxis("Vertical", 1); Turn(1, 10);   // neither turret nor trolley moves while the hook drops
		Input.SetAxis("Vertical", 0);
		Assert.Equal(0f, (float)turret.GetValue(c));
		Assert.Equal(-5f, trolley.localPosition.y);
		Run(25);
		Hold(drop);   // pressed while the hook comes up: it goes on up
		float z = hook.localPosition.z;
		Up(); Run(1);
		Assert.True(hook.localPosition.z > z + 0.2f);
		Run(40);
		Turn(1, 50); Tap(drop); Run(70);   // onto the crate: the hook stops and keeps the load
		Assert.Same(hook, load.transform.parent);
		Turn(1, 100); Tap(drop); Run(70);   // onto ground away from the marker: set down, not counted
		Assert.Null(load.transform.parent);
		Assert.False(load.isPlaced);
		Near(new Vector3(-5, 0, 0), load.transform.position);
		Turn(1, 100);   // 270 + 180 wraps to 90, 90 - 180 to 270
		Assert.Equal(90f, (float)turret.GetValue(c), 1);
		Turn(-1, 100);
		Assert.Equal(270f, (float)turret.GetValue(c), 1);
		c.railedObjectSpeed = 100;
		Input.SetAxis("Vertical", 1); Run(3);
		Assert.Equal(0f, trolley.localPosition.y);
		Input.SetAxis("Vertical", -1); Run(8);
		Assert.Equal(-13f, trolley.localPosition.y);
	}

	// An excavator on a dig spot (soil), a drop spot and a house to demolish (layer 12, under the
	// shovel), with its buttons 0-4; and which of them show.
	ExcavatorDiggingController d;
	ExcavatorDigSpot dig;
	ExcavatorDropSpot dump;
	DemolishObject house;
	InteractiveGuiObjectButton0Excavator[] b;

	void Site () {
		var gui = Prefab();
		for (int i = 0; i < 5; i++) Control<InteractiveGuiObjectButton0Excavator>(gui, 3 * i - 6).buttonFunction = (Fn)i;
		Stage(() => {
			d = Excavator(gui);
			Go("shovel", d.transform, 0, 1).AddComponent<ExcavatorDemolishController>().excavator = d.excavator;
			dig = Spot<ExcavatorDigSpot>();
			dig.fullness = 0.1f;
			dump = Spot<ExcavatorDropSpot>();
			house = Spot<DemolishObject>();
			house.gameObject.layer = 12;
		});
		b = Object.FindObjectsOfType<InteractiveGuiObjectButton0Excavator>();
	}
	string Shown () {
		return string.Concat(b.Where(x => x.transform.GetChild(0).gameObject.activeSelf && x.collider.enabled).Select(x => (int)x.buttonFunction));
	}

	[Fact]
	public void Job24_ExcavatorDigsMovesSoilFromSpotToSpotAndDemolishes () {
		Site();
		e = d.excavator;
		Assert.Equal("024", Shown());
		Tap(b[2]);   // dig: the clip's FillShovel event fills the shovel from the spot
		Assert.True(e.GetComponentInChildren<Animation>().IsPlaying("Dig"));
		d.FillShovel(); Run(1);
		Assert.True(d.shovelSand.renderer.enabled);
		Assert.Equal(0f, dig.fullness);
		Assert.Equal("034", Shown());
		Tap(b[3]);   // drop: the clip's events empty it onto the drop spot
		Assert.Equal("4", Shown());
		d.EmptyShovelStart(); d.EmptyShovelEnd(); d.DroppingAnimationEnd(); Run(1);
		Assert.Equal(0.1f, dump.fullness);
		Assert.False(d.shovelSand.renderer.enabled);
		Assert.Equal("04", Shown());   // no soil left to dig
		Tap(b[4]); Run(1);   // demolish: what lies under the shovel is damaged
		Assert.True(house == null);
		d.DemolishingAnimationEnd();
		Assert.False(e.isDemolishing);
	}

	[Fact]
	public void ExcavatorEnterAndLeaveButtonsFollowEachOtherAndLeavingTheZoneHidesAll () {
		Site();
		Tap(b[0]);
		Assert.Equal("14", Shown());
		Tap(b[1]);
		Assert.Equal("024", Shown());
		d.transform.parent.position = new Vector3(0, 0, 5); Run(1);
		Assert.Equal("", Shown());
	}

	[Fact]
	public void Job24_FrontLoaderFillsAtTheDigSpotEmptiesAtTheDropSpotAndItsButtonHidesWhenFull () {
		var gui = Prefab();
		Control<InteractiveGuiObjectButtonFrontLoader>(gui, -3);
		Control<InteractiveGuiObjectButton0>(gui, 3).buttonFunction = Fn.Button1;
		Stage(() => {
			Box(Vehicle<FrontEndVehicle>(0, gui).gameObject);
			dig = Spot<ExcavatorDigSpot>();
			dump = Spot<ExcavatorDropSpot>(3);
		});
		var load = Object.FindObjectsOfType<InteractiveGuiObjectButton0>();
		GameObject full = load[0].transform.GetChild(0).gameObject;
		Tap(load[0]);
		Assert.Equal(0.9f, dig.fullness, 3);
		Assert.False(full.activeSelf);
		Input.SetAxis("Vertical", 1); Run(30); Input.SetAxis("Vertical", 0);   // drive 3 on to the drop spot
		Tap(load[1]);
		Assert.Equal(0.1f, dump.fullness, 3);
		Assert.True(full.activeSelf);
	}

	[Fact]
	public void Job25_EngineHydraulicsAndShovelUpgradesApplyTheBestOwnedPart () {
		var parts = new List<VehicleUpgrade.UpgradeEntry>();
		foreach (float p in new[] { 1.2f, 1.5f, 2f }) {
			var a = ScriptableObject.CreateInstance<PartUpgradeAsset>();
			a.upgradeFirstParameter = p;
			a.isPurchased = p < 2;
			parts.Add(new VehicleUpgrade.UpgradeEntry { upgradeAsset = a });
		}
		Stage(() => {
			d = Excavator(Prefab());
			foreach (Type t in new[] { typeof(EngineVehicleUpgrade), typeof(ExcavatorHydraulicsVehicleUpgrade), typeof(ExcavatorShovelVehicleUpgrade) })
				((VehicleUpgrade)d.gameObject.AddComponent(t)).upgradeEntries = parts;
		});
		Assert.Equal(new[] { 1.5f, 1.5f, 1.5f }, new[] { d.excavator.speedUpgradeModifier, d.excavator.hydraulicsSpeedModifier, d.shovelSize });
	}

	static TaskAsset Task (string text) {
		var t = ScriptableObject.CreateInstance<TaskAsset>();
		t.description = LobbyScene.L(text);
		t.requiredVehicle = ScriptableObject.CreateInstance<VehicleAsset>();
		t.reward = 100;
		return t;
	}

	[Fact]
	public void Job26_ObjectivesCountTheTaskButtonPausesResumesOrLeavesAndAllDoneEndsTheContract () {
		TaskAsset place = Task("Place the loads"), raze = Task("Raze the house");
		StageController.lastTasksInContract = new List<TaskAsset> { place, raze };
		LiftedObject a = null, b2 = null;
		PauseGuiWindow pause = null;
		SummaryGuiWindow summary = null;
		Component task = null, resume = null, leave = null;
		Stage(() => {
			Go("game").AddComponent<GameController>();
			Vehicle<ExcavatorVehicle>(0, Prefab());
			a = Go("a").AddComponent<LiftedObject>();
			b2 = Go("b").AddComponent<LiftedObject>();
			a.taskAsset = b2.taskAsset = place;
			house = Spot<DemolishObject>(9);
			house.taskAsset = raze;
			var item = Go("objective");
			item.SetActive(false);
			LobbyScene.Fill(objectives.objectivePrefab = item.AddComponent<ObjectiveContainer>());
			objectives.objectiveSpot = Go("hud");
			LobbyScene.Fill(pause = Window<PauseGuiWindow>());
			pause.objectivePrefab = objectives.objectivePrefab;
			resume = Button(pause, -3, 3, gui, "OnResumeButtonClick");
			leave = Button(pause, 3, 3, pause, "OnConfrimYesButtonClick");
			task = Go("tasks", null, Cam.x + 6, 4).AddComponent<InteractiveGuiObjectButtonClickTaskContainer>();
			Box(task.gameObject, 2, 1, 0.2f);
			LobbyScene.Fill(summary = Window<SummaryGuiWindow>());
		});
		string[] Counters (IEnumerable<ObjectiveContainer> l) { return l.Select(o => o.counter.text).ToArray(); }
		Assert.Equal(new[] { "0/2", "0/1" }, Counters(ObjectivesController.GetObjectivesProgress().Select(o => o.objectiveContainer)));
		a.LoadPlaced();
		Tap(task); Run(25);
		Assert.True(GameStatesController.isPaused);
		Assert.Equal(new[] { "1/2", "0/1" }, Counters(pause.tempObjList));
		Assert.Equal("Raze the house", pause.tempObjList[1].description.text);
		Tap(resume); Run(25);
		Assert.False(GameStatesController.isPaused);
		Assert.Empty(pause.tempObjList);
		b2.LoadPlaced();
		house.SendMessage("DamageObject", 1000f);
		Assert.Equal(GAME_STATE.FINISHED, GameStatesController.state);
		Assert.Equal(2, GameController.day);
		Assert.True(summary.activated);
		Tap(task); Run(25); Tap(leave);
		Assert.Equal(0, Application.loadedLevel);
		Assert.False(GameStatesController.isPaused);
	}

	[Fact]
	public void Job27_ArrowKeysDriveTheMoverATriggerSendsItsMessageOnceAndLookAtRopeAndForceFollow () {
		var car = Go("car");
		car.tag = "Player";
		Box(car);
		car.AddComponent<Mover>();
		var gate = Go("gate", null, 0, 0, 3);
		Box(gate, trigger: true);
		var m = gate.AddComponent<MessageOnTriggerEnter>();
		m.triggerTag = "Player"; m.messageTarget = car; m.message = "Gas";
		var eye = Go("eye", null, 3, 0, 0);
		eye.AddComponent<LookAtCube>().target = car.transform;
		var rope = Go("rope").AddComponent<RopeController>();
		rope.nodes = new[] { eye, car };
		var body = Go("body").AddComponent<Rigidbody>();
		body.gameObject.AddComponent<RigidbodyForceAtStart>().force = 2;
		Input.SetKey(KeyCode.UpArrow, true); Run(60); Input.SetKey(KeyCode.UpArrow, false);
		Near(new Vector3(0, 0, 6.1f), car.transform.position);   // 5 a second, and one Gas in the gate
		Near(new Vector3(-0.4413f, 0, 0.8974f), eye.transform.forward);
		Assert.Equal(new[] { eye.transform.position, car.transform.position }, rope.GetComponent<LineRenderer>().positions);
		Input.SetKey(KeyCode.DownArrow, true); Run(60); Input.SetKey(KeyCode.DownArrow, false);
		Near(new Vector3(0, 0, 0.1f), car.transform.position);   // back through it: no second Gas
		Input.SetKey(KeyCode.LeftArrow, true); Run(9);
		Assert.Equal(351f, car.transform.eulerAngles.y, 1);
		Assert.All(new[] { body.velocity.x, body.velocity.y, body.velocity.z }, v => Assert.InRange(v, -2f, 2f));
		Assert.NotEqual(Vector3.zero, body.velocity);
		Assert.NotEqual(Vector3.zero, body.angularVelocity);
	}

	[Fact]
	public void Job27_VehicleCameraOrbitsZoomsAndIsPulledInByObstacles () {
		var car = Go("car");
		var cam = Go("camera", car.transform).AddComponent<VehicleCamera>();
		cam.target = car.transform;
		cam.mouseButtonOrbit = MOUSE_BUTTON.MOUSE_NUN;
		Run(1);
		Near(new Vector3(0, 0, -7), cam.transform.localPosition);
		Input.SetAxis("Horizontal2", 1); Run(18); Input.SetAxis("Horizontal2", 0);   // 5 degrees a frame
		Near(new Vector3(-7, 0, 0), cam.transform.localPosition);
		Input.SetAxis("Mouse ScrollWheel", 2); Run(1); Input.SetAxis("Mouse ScrollWheel", 0);
		Near(new Vector3(-5, 0, 0), cam.transform.localPosition);
		Box(Go("wall", null, -3)).gameObject.layer = 9;
		Run(1);
		Near(new Vector3(-2.5f, 0, 0), cam.transform.localPosition);
	}

	[Fact]
	public void Job27_WeatherIsAppliedAndItsParticlesFollowTheCurrentVehicle () {
		var weather = ScriptableObject.CreateInstance<WeatherAsset>();
		weather.lightIntensity = 0.4f;
		weather.particleEffect = Prefab();
		WeatherController.currentWeather = weather;
		Light sun = null;
		Stage(() => {
			e = Vehicle<ExcavatorVehicle>(5, Prefab());
			sun = Go("sun").AddComponent<Light>();
			Go("weather spot").AddComponent<SetToTargetTransform>();
			Go("weather").AddComponent<WeatherController>();
		});
		e.transform.position = new Vector3(5, 0, 7); Run(1);
		WeatherController.currentWeather = null;
		Assert.Equal(0.4f, sun.intensity);
		Near(new Vector3(5, 8, 7), Object.FindObjectOfType<WeatherController>().weatherParticle.transform.position);
	}
}
