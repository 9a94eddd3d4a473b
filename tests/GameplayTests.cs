// Gameplay jobs 22-27 on the example's site scene, reached from its lobby, with the GUI tapped
// through the game's InteractiveCamera.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static LobbyScene;
using Object = UnityEngine.Object;

public class GameplayTests {
	public GameplayTests () { TestSetup.Fresh(); }

	static T Live<T> () where T : Object { return Object.FindObjectOfType<T>(); }

	// The example's lobby, then the site of these of its tasks (TestSetup.Tasks).
	static ControllableVehicle Site (params int[] tasks) {
		Register();
		Application.LoadLevel("lobby");
		Settle();
		StageController.lastTasksInContract = TestSetup.Tasks(tasks);
		Application.LoadLevel("simulation");
		Frames(1);
		return PlayerController.currentVehicle;
	}

	// The pointer held on the control at (dx, dy) from its centre for frames; Up lets it go.
	static void Hold (string control, float dx = 0, float dy = 0, int frames = 1) {
		Collider c = Buttons().First(b => b.name == control);
		Input.SetMouse(ToScreen(c.transform.position + new Vector3(dx, dy, 0)), true);
		Frames(frames);
	}
	static void Up () { Input.SetMouse(Input.mousePosition, false); Frames(1); }
	static void Tap (string control) { Hold(control); Up(); }

	static void Near (Vector3 expected, Vector3 actual) {
		Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", got " + actual);
	}

	[Fact]
	public void Job22_GuiControlsDriveTheCurrentVehicleTurnItsCameraAndToggleToTheNext () {
		var e = (ExcavatorVehicle)Site(1, 2);
		Hold("steer", 0.5f, 0, 2);
		Assert.Equal(0.5f, e.axisX, 3);
		Up();
		Hold("gas", 0, 0, 2);   // mid-gas: curve(0.5)
		Assert.Equal(0.5f, e.axisY, 3);
		Up();
		Hold("cameraRotate", -0.5f); Hold("cameraRotate", 0.5f, 0, 8); Up();   // a slow drag turns the camera by the drag
		SimpleVehicleCamera camera = e.thirdPersonCamera;
		Assert.Equal(1f, camera.targetRotation, 3);
		Assert.Equal(1f, camera.transform.eulerAngles.y - e.transform.eulerAngles.y, 2);
		Tap("cameraRotate");   // a quick tap resets it
		Assert.Equal(0f, camera.targetRotation);

		Tap("vehicleToggle");
		var c = (CraneVehicle)PlayerController.currentVehicle;
		Assert.False(camera.gameObject.activeSelf);
		Hold("rail", 0, 0.5f, 2);   // its GUI came with it
		Assert.Equal(0.5f, c.axisY, 3);
		Up();
		Tap("hookButton");
		Assert.True(c.hookObject.transform.localPosition.z < 0);   // Button0 drops the hook
	}

	[Fact]
	public void DrivingInputIsBlockedWhilePausedInATutorialInRepairOrFinishedAndForOtherVehicles () {
		ControllableVehicle a = Site(1, 2), other = PlayerController.playerController.vehiclesOnScene[1];
		var repair = new GameObject("repair").AddComponent<RepairSimulationGuiWindow>();
		Hold("gas", 0, 0); Up();   // the gas stays at half
		Input.SetAxis("Horizontal", 0.25f);
		Input.SetAxis("Vertical", 0.75f);   // keys and controls add up to at most 1
		Frames(1);
		Assert.Equal(new[] { 0.25f, 1f, 0f }, new[] { a.axisX, a.axisY, other.axisX });
		void Blocked (Action block, Action unblock) {
			block(); Frames(1);
			Assert.Equal(0f, a.axisX);
			unblock(); Frames(1);
			Assert.Equal(0.25f, a.axisX);
		}
		Blocked(() => GameStatesController.isPaused = true, () => GameStatesController.isPaused = false);
		Blocked(() => TutorialGuiWindow.currentTutorial = new TutorialGuiWindow.TutorialElement(), () => TutorialGuiWindow.currentTutorial = null);
		Blocked(repair.OnActivate, repair.OnDeactivate);
		Blocked(() => GameStatesController.state = GAME_STATE.FINISHED, () => GameStatesController.state = GAME_STATE.NORMAL);
	}

	// The crane at x 15 with its hook 5 ahead; its first load under the hook, the load's marker a
	// quarter turn on.
	static void Turn (float axis, int frames) { Axis("Horizontal", axis, frames); }

	[Fact]
	public void Job23_CraneLiftsTheLoadAndSetsItDownOnItsMarker () {
		var c = (CraneVehicle)Site(2);
		LiftedObject load = Object.FindObjectsOfType<LiftedObject>()[0];
		Tap("hookButton"); Frames(30);   // the hook drops onto the load, picks it up and comes back up
		Assert.Same(c.hookObject.transform, load.transform.parent);
		Assert.True(load.constructionMarker.visuals.activeSelf);
		Turn(1, 20);   // a quarter turn at 90 degrees a second
		Tap("hookButton"); Frames(30);
		Assert.Null(load.transform.parent);
		Assert.True(load.isPlaced);
		Near(load.constructionMarker.transform.position, load.transform.position);
		Assert.False(load.constructionMarker.visuals.activeSelf);
		Assert.Equal("1/2", ObjectivesController.GetObjectivesProgress()[0].objectiveContainer.counter.text);
	}

	[Fact]
	public void CraneMovesOnlyIdleWithinItsLimitsAndSetsLoadsDownOnGroundCountingOnlyOnTheMarker () {
		var c = (CraneVehicle)Site(2);
		LiftedObject load = Object.FindObjectsOfType<LiftedObject>()[0];
		Transform hook = c.hookObject.transform, trolley = c.railedObject.transform;
		FieldInfo turret = typeof(CraneVehicle).GetField("currentTurretRotation", BindingFlags.NonPublic | BindingFlags.Instance);
		float d = 5 * Mathf.Sin(Mathf.PI / 4);
		SiteScene.Box(Go("crate", null, 15 + d, 0.5f, d));   // at 45 degrees; not ground (layer 0)
		Tap("hookButton");
		Input.SetAxis("Vertical", 1); Turn(1, 4);   // neither turret nor trolley moves while the hook drops
		Input.SetAxis("Vertical", 0);
		Assert.Equal(0f, (float)turret.GetValue(c));
		Assert.Equal(-5f, trolley.localPosition.y);
		Frames(12);
		Hold("hookButton");   // pressed while the hook comes up: it goes on up
		float z = hook.localPosition.z;
		Up();
		Assert.True(hook.localPosition.z > z + 0.2f);
		Frames(20);
		Turn(1, 10); Tap("hookButton"); Frames(30);   // onto the crate: the hook stops and keeps the load
		Assert.Same(hook, load.transform.parent);
		Turn(1, 20); Tap("hookButton"); Frames(30);   // onto ground away from the marker: set down, not counted
		Assert.Null(load.transform.parent);
		Assert.False(load.isPlaced);
		Near(new Vector3(15 + d, 0, -d), load.transform.position);
		Turn(1, 60);   // 135 + 270 wraps to 45, 45 - 270 to 135
		Assert.Equal(45f, (float)turret.GetValue(c), 1);
		Turn(-1, 60);
		Assert.Equal(135f, (float)turret.GetValue(c), 1);
		c.railedObjectSpeed = 60;   // 3 a frame
		Axis("Vertical", 1, 2);
		Assert.Equal(0f, trolley.localPosition.y);
		Axis("Vertical", -1, 5);
		Assert.Equal(-13f, trolley.localPosition.y);
	}

	// The excavator's buttons that show (visuals and collider on), by name.
	static string Shown () {
		return string.Join(" ", Object.FindObjectsOfType<InteractiveGuiObjectButton0Excavator>()
			.Where(x => x.transform.GetChild(0).gameObject.activeSelf && x.collider.enabled).Select(x => x.name));
	}

	[Fact]
	public void Job24_ExcavatorDemolishesDrivesToTheHeapWorksItsArmDigsAndDropsTheSoil () {
		var e = (ExcavatorVehicle)Site(1);
		ExcavatorDigSpot heap = Live<ExcavatorDigSpot>();
		ExcavatorDropSpot drop = Live<ExcavatorDropSpot>();
		DemolishObject house = Live<DemolishObject>();
		Assert.Equal("demolishButton", Shown());   // the house under its shovel
		Tap("demolishButton"); Frames(10);   // what lies under the shovel is damaged; the clip's event ends it
		Assert.True(house == null);
		Assert.False(e.isDemolishing);
		Axis("Vertical", 1, 20);   // driven 5 on, to the heap and the drop spot beside it
		Near(new Vector3(0, 0, 5), e.transform.position);
		Assert.Equal("enterButton digButton", Shown());
		Tap("enterButton");   // working: the axes turn the turret, not the machine
		Assert.Equal("leaveButton", Shown());
		Turn(1, 10);
		Assert.Equal(15f, e.turretObject.transform.localEulerAngles.y, 2);
		Assert.Equal(0f, e.transform.eulerAngles.y);
		Tap("leaveButton");
		Assert.Equal("enterButton digButton", Shown());
		Tap("digButton"); Frames(10);   // the Dig clip's event fills the shovel from the heap
		Assert.Equal((true, 0.25f), (e.isShovelFull, heap.fullness));
		Assert.Equal("enterButton dropButton", Shown());
		Tap("dropButton");
		Assert.Equal("", Shown());   // dropping
		Frames(10);   // the Drop clip's events empty it onto the drop spot
		Assert.Equal((false, 0.25f), (e.isShovelFull, drop.fullness));
		Assert.Equal("enterButton digButton", Shown());
		Tap("digButton"); Frames(10);   // the heap is empty: the contract is done
		Assert.Equal("2/2", ObjectivesController.GetObjectivesProgress()[0].objectiveContainer.counter.text);
		Assert.Equal("enterButton dropButton", Shown());
	}

	[Fact]
	public void Job24_FrontLoaderFillsAtTheHeapEmptiesAtTheDropSpotAndItsButtonHidesWhenFull () {
		Site(0);
		ExcavatorDigSpot heap = Live<ExcavatorDigSpot>();
		ExcavatorDropSpot drop = Live<ExcavatorDropSpot>();
		GameObject visuals = Live<InteractiveGuiObjectButtonFrontLoader>().transform.GetChild(0).gameObject;
		Axis("Vertical", 1, 16);   // 4 on, at the heap
		Tap("loadButton");
		Assert.Equal(0.25f, heap.fullness);
		Assert.False(visuals.activeSelf);
		Axis("Vertical", 1, 24);   // 6 on, at the drop spot
		Tap("unloadButton");
		Assert.Equal(0.25f, drop.fullness);
		Assert.True(visuals.activeSelf);
	}

	[Fact]
	public void Job25_EngineHydraulicsAndShovelUpgradesApplyTheBestOwnedPart () {
		Site(0, 1);
		List<VehicleAsset> v = GameController.instance.vehicleList;
		v[0].upgradeList[0].isPurchased = v[1].upgradeList[0].isPurchased = v[1].upgradeList[1].isPurchased = true;   // Engine I, not II
		Application.LoadLevel("simulation");
		Frames(1);
		var e = Live<ExcavatorVehicle>();
		Assert.Equal(new[] { 1.2f, 1f, 1.5f, 0.5f }, new[] { Live<FrontEndVehicle>().speedUpgradeModifier, e.speedUpgradeModifier, e.hydraulicsSpeedModifier, e.GetComponent<ExcavatorDiggingController>().shovelSize });
	}

	[Fact]
	public void Job26_ObjectivesCountTheTaskButtonPausesResumesOrLeavesAndAllDoneEndsTheContract () {
		Site(0, 1);   // gravel: its heap; digging: its heap and the house
		string[] Counters (IEnumerable<ObjectiveContainer> l) { return l.Select(o => o.counter.text).ToArray(); }
		Assert.Equal(new[] { "0/1", "0/2" }, Counters(ObjectivesController.GetObjectivesProgress().Select(o => o.objectiveContainer)));
		Live<DemolishObject>().SendMessage("DamageObject", 1000f);
		Tap("tasksButton"); Frames(10);
		Tap("tasksButton"); Frames(10);   // the open window's panel takes it
		var pause = Live<PauseGuiWindow>();
		Assert.True(GameStatesController.isPaused);
		Assert.Equal(new[] { "0/1", "1/2" }, Counters(pause.tempObjList));
		Assert.Equal("Dig the foundation", pause.tempObjList[1].description.text);
		Tap("resumeButton"); Frames(10);
		Assert.False(GameStatesController.isPaused);
		Assert.Empty(pause.tempObjList);
		foreach (ExcavatorDigSpot heap in Object.FindObjectsOfType<ExcavatorDigSpot>()) heap.OnDig(0.5f);
		Assert.Equal(GAME_STATE.FINISHED, GameStatesController.state);
		Assert.Equal(2, GameController.day);
		Assert.True(Live<SummaryGuiWindow>().activated);
		Tap("tasksButton"); Frames(10); Tap("lobbyButton"); Settle();
		Assert.Equal(0, Application.loadedLevel);
		Assert.False(GameStatesController.isPaused);
	}

	[Fact]
	public void Job27_ArrowKeysDriveTheMoverATriggerSendsItsMessageOnceAndLookAtRopeAndForceFollow () {
		var car = Go("car", null);
		car.tag = "Player";
		SiteScene.Box(car);
		car.AddComponent<Mover>();
		var gate = Go("gate", null, 0, 0, 3);
		SiteScene.Box(gate, trigger: true);
		var m = gate.AddComponent<MessageOnTriggerEnter>();
		m.triggerTag = "Player"; m.messageTarget = car; m.message = "Gas";
		var eye = Go("eye", null, 3, 0, 0);
		eye.AddComponent<LookAtCube>().target = car.transform;
		var rope = Go("rope", null).AddComponent<RopeController>();
		rope.nodes = new[] { eye, car };
		var body = Go("body", null).AddComponent<Rigidbody>();
		body.gameObject.AddComponent<RigidbodyForceAtStart>().force = 2;
		Key(KeyCode.UpArrow, 24);
		Near(new Vector3(0, 0, 6.25f), car.transform.position);   // 5 a second, and one Gas in the gate
		Near(new Vector3(-0.4327f, 0, 0.9015f), eye.transform.forward);
		Assert.Equal(new[] { eye.transform.position, car.transform.position }, rope.GetComponent<LineRenderer>().positions);
		Key(KeyCode.DownArrow, 24);
		Near(new Vector3(0, 0, 0.25f), car.transform.position);   // back through it: no second Gas
		Key(KeyCode.LeftArrow, 4);
		Assert.Equal(350f, car.transform.eulerAngles.y, 1);
		Assert.All(new[] { body.velocity.x, body.velocity.y, body.velocity.z }, v => Assert.InRange(v, -2f, 2f));
		Assert.NotEqual(Vector3.zero, body.velocity);
		Assert.NotEqual(Vector3.zero, body.angularVelocity);
	}

	[Fact]
	public void Job27_VehicleCameraOrbitsZoomsAndIsPulledInByObstacles () {
		var car = Go("car", null);
		var cam = Go("camera", car.transform).AddComponent<VehicleCamera>();
		cam.target = car.transform;
		cam.mouseButtonOrbit = MOUSE_BUTTON.MOUSE_NUN;
		Frames(1);
		Near(new Vector3(0, 0, -7), cam.transform.localPosition);
		Axis("Horizontal2", 1, 18);   // 5 degrees a frame
		Near(new Vector3(-7, 0, 0), cam.transform.localPosition);
		Axis("Mouse ScrollWheel", 2, 1);
		Near(new Vector3(-5, 0, 0), cam.transform.localPosition);
		GameObject wall = Go("wall", null, -3);
		SiteScene.Box(wall).gameObject.layer = 9;
		Frames(1);
		Near(new Vector3(-2.5f, 0, 0), cam.transform.localPosition);
		cam.mouseButtonOrbit = MOUSE_BUTTON.MOUSE_RIGHT;   // not held: the distance is kept
		Frames(1);
		wall.SetActive(false);
		Frames(1);
		Near(new Vector3(-5, 0, 0), cam.transform.localPosition);   // back once the wall is gone
	}

	[Fact]
	public void Job27_WeatherIsAppliedAndItsParticlesFollowTheCurrentVehicle () {
		PlayerPrefs.SetInt("day", 2);   // rain: its template outlives the lobby
		Site(1);
		Axis("Vertical", 1, 10);
		Frames(1);
		Assert.Equal(0.6f, Live<Light>().intensity);
		Near(new Vector3(0, 8, 2.5f), Live<WeatherController>().weatherParticle.transform.position);
	}
}
