// Lobby jobs 1-21 of JOBS.md on the example's lobby scene, tapped through the game's InteractiveCamera.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameController;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the lobby scene's GUI by tapping named controls through InteractiveCamera and checks what
/// each window shows and what lands in PlayerPrefs. LobbyTest's constructor resets state, registers
/// the scenes and loads the lobby; its Load reloads the scene and fetches the new LobbyController,
/// needed after changing day, prefs or GameController statics that the lobby reads on start. Probe
/// is a button that logs the pointer events it receives, so their order can be checked. Facts read
/// and write GameController's statics directly and use Slot to write parcel saves before a reload.
/// </summary>
public abstract class LobbyTest {
	/// <summary>
	/// The controller of the current lobby scene; each Load replaces it.
	/// </summary>
	protected LobbyController lc;
	protected LobbyTest () { TestSetup.Fresh(); LobbyScene.Register(); Load(); }
	/// <summary>
	/// Settle lets the scene start and its windows finish opening before anything is tapped.
	/// </summary>
	protected void Load () { Application.LoadLevel("lobby"); LobbyScene.Settle(); lc = Find<LobbyController>(); }
	/// <summary>
	/// Taps the named controls one after another.
	/// </summary>
	protected static void Tap (params string[] names) { foreach (string n in names) LobbyScene.Tap(n); }
	protected static T Find<T> () where T : Object { return Object.FindObjectOfType<T>(); }
	/// <summary>
	/// Index 0 is the front loader, 1 the excavator and 2 the crane.
	/// </summary>
	protected static List<VehicleAsset> Vehicles { get { return GameController.instance.vehicleList; } }
	/// <summary>
	/// Writes a parcel slot's type, level progress and paid materials.
	/// </summary>
	protected static void Slot (int i, int type, int progress, int materials = 0) {
		SaveParcelType(i, type);
		SaveParcelProgress(i, progress);
		SaveParcelMaterialProgress(i, materials);
	}
	/// <summary>
	/// The next income time is kept as a string.
	/// </summary>
	protected static DateTime NextIncome (int slot) { return StringToDate(GetParcelNextIncomeTime(slot)); }
}

// Records what InteractiveCamera tells it.
public class Probe : InteractiveGuiObject {
	public List<string> log = new List<string>();
	/// <summary>
	/// Enter, exit and click call the base so hover and click visuals still apply.
	/// </summary>
	public override void OnMouseEnter () { base.OnMouseEnter(); log.Add("enter"); }
	public override void OnMouseExit () { base.OnMouseExit(); log.Add("exit"); }
	/// <summary>
	/// Down, hold and up only log, leaving the base out.
	/// </summary>
	public override void OnMouseButtonDown () { log.Add("down"); }
	public override void OnMouseHold (Vector3 p) { log.Add("hold"); }
	public override void OnMouseButtonUp () { log.Add("up"); }
	public override void OnMouseClick () { base.OnMouseClick(); log.Add("click"); }
	/// <summary>
	/// Target of the vanishing button's message.
	/// </summary>
	void Ping () { log.Add("ping"); }
}

/// <summary>
/// Each fact begins at the start screen of a freshly loaded lobby.
/// </summary>
public class LobbyTests : LobbyTest {
	[Fact]
	public void Job01_StartScreenOnFirstLoadOnly () {
		GuiWindow[] w = { lc.startGuiWindow, lc.lobbyGuiWindow, lc.portraitGuiWindow, lc.weatherGuiWindow };
		Assert.Equal(new[] { true, false, false, false }, w.Select(x => x.activated));
		Tap("startButton");
		Assert.Equal(new[] { false, true, true, true }, w.Select(x => x.activated));
		Assert.Equal("FirstTutorial", TutorialGuiWindow.currentTutorial.tutorialKey);
		// A reload skips the start screen, which is only for the first load.
		Load();
		Assert.True(lc.lobbyGuiWindow.activated && !lc.startGuiWindow.activated);
	}

	[Fact]
	public void Job02_LobbyNavigation () {
		Tap("startButton");
		GuiWindow lobby = lc.lobbyGuiWindow, parcels = lc.parcelGuiWindow, machines = lc.machinesGuiWindow, city = lc.requestsGuiWindow;
		GuiWindow[] all = { lobby, parcels, lc.parcelToBuyGuiWindow, lc.parcelsSummaryGuiWindow, machines, lc.upgradeGuiWindow, lc.taskGuiWindow, city };
		// Each step pairs a button with the one window expected open after it.
		var steps = new (string, GuiWindow)[] { ("parcelsButton", parcels), ("parcelsToBuyButton", lc.parcelToBuyGuiWindow), ("backButton", parcels),
			("finishedParcelsButton", lc.parcelsSummaryGuiWindow), ("backButton", parcels), ("backButton", lobby), ("machinesButton", machines),
			("upgradeButton", lc.upgradeGuiWindow), ("backButton", machines), ("backButton", lobby), ("contractsButton", lc.taskGuiWindow),
			("backButton", lobby), ("cityProjectsButton", city), ("backButton", lobby) };
		foreach (var (button, window) in steps) {
			Tap(button);
			Assert.Equal(new[] { window }, all.Where(w => w.activated));
			// The options window shows only with the lobby or the city projects window.
			Assert.Equal(window == lobby || window == city, lc.optionsGuiWindow.activated);
		}
	}

	[Fact]
	public void Job03_EscapeAsksToQuit () {
		LobbyScene.Key(KeyCode.Escape);
		Assert.True(lc.confirmGuiWindow.activated);
		Assert.Equal("Quit the game?", lc.confirmGuiWindow.messageText.text);
		Tap("noButton");
		Assert.False(lc.confirmGuiWindow.activated || Engine.quit);
		LobbyScene.Key(KeyCode.Escape);
		Tap("yesButton");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void Job04_MachinesListShowsEachState () {
		// Set before the list is built so the excavator's container picks it up.
		Sprite image = Vehicles[1].vehicleImage = new Sprite();
		Tap("startButton", "machinesButton");
		List<VehicleContainer> c = lc.machinesGuiWindow.tempVehicleList;
		Assert.Equal(new[] { "Front loader", "Excavator", "Crane" }, c.Select(v => v.vehicleName.text));
		Assert.Same(image, c[1].vehicleImage.sprite);
		Assert.Equal(("1500", "30"), (c[1].price.text, c[1].priceCC.text));
		// owned: upgrades; buyable: cash or CC; level 3: CC only, and says so
		Assert.Equal(new[] { true, false, false }, c.Select(v => v.upgradeButton.activeSelf));
		Assert.Equal(new[] { false, true, false }, c.Select(v => v.buyButton.activeSelf));
		Assert.Equal(new[] { false, true, true }, c.Select(v => v.buyForCCButton.activeSelf));
		Assert.Equal(new[] { false, false, true }, c.Select(v => v.lowCLLText.gameObject.activeSelf));
		Assert.Equal("Needs level 3", c[2].lowCLLText.text);
	}

	[Fact]
	public void Job05_BuyMachineForCashAndCC () {
		Tap("startButton", "machinesButton", "buyButton");
		Assert.Equal("Buy Excavator for 1500?", lc.confirmGuiWindow.messageText.text);
		// 3000 cash less the 1500 price leaves 1500.
		Tap("yesButton");
		Assert.Equal((1500, true, 1), (cash, Vehicles[1].isPurchased, PlayerPrefs.GetInt("vehicle 1 purchased")));
		Assert.Equal(1500, PlayerPrefs.GetInt("cash")); // saved with the purchase
		// Reloading checks the effect still plays after a second lobby load.
		Load();   // the buy effect outlives the first lobby
		// 100 CC less the crane's 80 leaves 20.
		cc = 100;
		Tap("machinesButton", "buyForCCButton", "yesButton"); // the crane's, level 3 is no bar for CC
		Assert.Equal((20, true, 1, 20), (cc, Vehicles[2].isPurchased, PlayerPrefs.GetInt("vehicle 2 purchased"), PlayerPrefs.GetInt("cc")));
		Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "buyEffect(Clone)");
	}

	[Fact]
	public void Job06_RepairMachineTimedOrReplacedForCC () {
		VehicleAsset.VehicleDurability d = Vehicles[0].vehicleDurability;
		// At 10% the repair takes three minutes.
		d.durability = 10;
		Tap("startButton", "machinesButton");
		VehicleContainer c = lc.machinesGuiWindow.tempVehicleList[0];
		Assert.Equal("10%", c.GetComponentInChildren<DurabilityGuiWindow>().durabilityText.text);
		Assert.Equal("Repair\n(3 min)", c.repairText.text);
		Tap("repairButton");
		Assert.InRange(d.repairSecondsLeft, 170, 180);
		Assert.False(Vehicles[0].isAvailable || c.repairButton.activeSelf);
		// Just after starting, the minutes left read 2.
		Assert.Matches("^2 : \\d+ $", c.repairTimeLeftText.text);
		Assert.InRange(c.repairBarProgress.transform.localScale.x, 0f, 0.1f);
		// Durability is saved back at 100 once the repair starts.
		Assert.Equal(100f, PlayerPrefs.GetFloat("vehicle 0 durability"));
		Tap("replaceButton");
		Assert.Equal("Replace it now for CC5?", lc.confirmGuiWindow.messageText.text);
		Tap("yesButton");
		// Replacing costs 5 of the 20 CC, leaving 15.
		Assert.Equal((15, true, "Ready"), (cc, Vehicles[0].isAvailable, c.repairTimeLeftText.text));
	}

	[Fact]
	public void Job07_UpgradesListedAndBought () {
		Tap("startButton", "machinesButton", "upgradeButton");
		List<UpgradeContainer> u = lc.upgradeGuiWindow.tempUpgradeList;
		Assert.Equal(new[] { "Engine I", "Engine II" }, u.Select(x => x.upgradeName.text));
		Assert.Equal((true, true, false, false), (u[0].buyButton.activeSelf, u[1].notAvailable.activeSelf, u[1].buyButton.activeSelf, u[1].buyCCButton.activeSelf)); // II needs I
		Tap("buyButton", "yesButton");
		Assert.Equal((2700, 1), (cash, PlayerPrefs.GetInt("vehicle 0 upgrade 0 purchased")));
		// refreshed: I owned; II needs level 2, so CC only
		Assert.False(u[0].buyButton.activeSelf || u[0].buyCCButton.activeSelf || u[1].buyButton.activeSelf);
		Assert.True(u[1].lowCLLText.gameObject.activeSelf && u[1].buyCCButton.activeSelf);
		// Engine II takes all 20 CC.
		Tap("buyCCButton", "yesButton");
		Assert.Equal((0, true), (cc, Vehicles[0].upgradeList[1].isPurchased));
	}

	[Fact]
	public void Job08_ContractsOfTheDay () {
		// Set on the prefab before the list is built from it.
		Sprite photo = lc.taskGuiWindow.taskPrefab.suburbPhotoSprite = new Sprite();
		Tap("startButton", "contractsButton");
		ConcractTemplateAsset first = GameController.instance.concractTemplateList[0];   // listed every day, and first on some
		// Tries days 2 to 7 and passes once any day lists the first template at the top.
		Assert.Contains(Enumerable.Range(2, 6), d => { day = d; Tap("backButton", "contractsButton"); return lc.taskGuiWindow.tempTaskList[0].contractTemplate == first; });
		// Back to day 1 for the rest.
		day = 1;
		Tap("backButton", "contractsButton");
		List<TaskContainer> t = lc.taskGuiWindow.tempTaskList;
		Assert.Equal(2, t.Count); // the gravel job for today, one for later
		// Only two contracts are listed, so the other index is 1 - now.
		int now = t.FindIndex(c => c.contractTemplate.sceneName == "simulation small"), later = 1 - now;
		Assert.Equal("- Move the gravel\n", t[now].taskName.text);
		// Gravel's 200 cash doubled by the bonus is 400.
		Assert.EndsWith(" 400    30 EXP", t[now].rewardText.text); // the bonus doubles the cash
		Assert.Equal("Countryside", t[now].taskPlaceText.text);
		Assert.Same(photo, t[now].contractPhoto.sprite);
		Assert.Contains("<color=red>- Excavator</color>", t[later].requiredVehiclesText.text);
		// The start buttons are numbered from 1 in list order.
		Tap("startContractButton:" + (later + 1));
		Assert.True(t[later].missingReqTextMesh.gameObject.activeSelf);
		Tap("startContractButton:" + (now + 1));
		// Level 1 is the contract scene, started without a parcel.
		Assert.True(Application.loadedLevel == 1 && StageController.currentParcel == null);
		Assert.Equal("Move the gravel", StageController.lastTasksInContract.Single().description.Text);
		Assert.Equal((2, 1), (bonusTaskCashMultiply, bonusTaskExpMultiply));
	}

	[Fact]
	public void Job09_BuyParcel () {
		Tap("startButton", "parcelsButton", "parcelsToBuyButton");
		List<ParcelContainer> p = lc.parcelToBuyGuiWindow.tempParcelList;
		// Parcels to buy cost 800 and 2500.
		Assert.Equal(new[] { "800", "2500" }, p.Select(x => x.parcelPrice.text));
		Assert.EndsWith(" 300", p[1].parcelProfitPerTurn.text);
		Assert.Equal("- Front loader\n", p[0].requiredVehiclesText.text);
		Assert.Contains("<color=red>- Crane</color>", p[1].requiredVehiclesText.text);
		Tap("buyParcelButton", "yesButton");
		// 3000 less 800 leaves 2200; the new parcel sits at level 1 with no materials.
		Assert.Equal((2200, 0, 1, 0), (cash, GetParcelType(0), GetParcelProgress(0), GetParcelMaterialProgress(0)));
	}

	[Fact]
	public void Job10_MyParcelPayMaterialsAndStartMission () {
		// Slot 0 holds parcel type 1 at level 1, materials unpaid.
		Slot(0, 1, 1);
		Tap("startButton", "parcelsButton");
		BoughtParcelContainer b = lc.parcelGuiWindow.tempBoughtParcelList.Single();
		Assert.Equal(("Riverside plot", "Level 1", "- Move the gravel\n", "45 EXP"), (b.parcelName.text, b.currentLevel.text, b.availableTasks.text, b.expText.text));
		Assert.Equal(("Gravel \n", "- Front loader\n"), (b.requiredMaterialsText.text, b.requiredVehiclesText.text));
		Assert.Equal((true, false), (b.containerMaterials.activeSelf, b.containerMission.activeSelf));
		Tap("payMaterialsButton", "yesButton");
		// The materials cost 500, leaving 2500.
		Assert.Equal((2500, 1), (cash, GetParcelMaterialProgress(0)));
		// The list is rebuilt after paying, so the container is fetched again.
		b = lc.parcelGuiWindow.tempBoughtParcelList.Single();
		Assert.True(b.containerMission.activeSelf && !b.containerMaterials.activeSelf);
		Tap("missionButton");
		Assert.Same(GameController.instance.parcelList[1], StageController.currentParcel);
		// Level 2 is the parcel's mission scene.
		Assert.Equal((2, 0, 1), (Application.loadedLevel, StageController.currentParcelId, StageController.currentParcelLevel));
		Assert.Equal("Move the gravel", StageController.lastTasksInContract.Single().description.Text);
	}

	[Fact]
	public void Job11_CollectIncomeOfFinishedParcels () {
		Slot(0, 0, 2, 1);
		Slot(1, 1, 3, 2); // both finished, income never collected
		Tap("startButton", "parcelsButton", "finishedParcelsButton");
		List<BoughtParcelContainer> f = ((ParcelsGuiWindow)lc.parcelsSummaryGuiWindow).tempBoughtParcelList;
		Assert.Equal(2, f.Count(b => b.collectButton.activeSelf));
		Tap("collectButton");
		// Parcel type 0 earns 100: 3000 becomes 3100.
		Assert.Equal(3100, cash);
		Assert.True(NextIncome(0) > DateTime.Now.AddMinutes(59));
		Assert.False(f[0].collectButton.activeSelf);
		// The second tap finds nothing due; type 1's 300 brings 3400.
		Tap("collectAllButton", "collectAllButton");
		Assert.Equal((3400, 3400), (cash, PlayerPrefs.GetInt("cash")));
	}

	// The site's summary window, opened as ObjectivesController opens it (TestSetup.Tasks).
	SummaryGuiWindow Summary (ParcelAsset parcel, int level, params int[] tasks) {
		(StageController.currentParcel, StageController.currentParcelId, StageController.currentParcelLevel) = (parcel, 0, level);
		// Settle lets the site scene start before the summary is opened.
		StageController.lastTasksInContract = TestSetup.Tasks(tasks);
		LoadingController.LoadScene("simulation");
		LobbyScene.Settle();
		var w = Find<SummaryGuiWindow>();
		w.OnActivate();
		// Gives the summary's counters time to run to their end values.
		LobbyScene.Frames(150);
		return w;
	}

	[Fact]
	public void Job12_SummaryAfterContractAndMission () {
		Tap("startButton");
		// Level 1 with 50 EXP.
		experience = 50;
		bonusTaskCashMultiply = 2; // as a contract with the cash bonus left it
		SummaryGuiWindow s = Summary(null, 0, 0, 1); // gravel 200 + digging 400 cash, 30 + 60 EXP
		Assert.Equal(("1200", "90 EXP", "40/200"), (s.cashGainedText.text.Split(' ').Last(), s.expGainedText.text, s.currentExpText.text));
		// Cash rises by 1200 to 4200; 50 plus 90 EXP is 140, level 2, shown as 40 of 200; CC 20
		// plus 10 is 30.
		Assert.Equal((4200, 140, 30), (cash, experience, cc)); // level 2: +10 CC
		Assert.True(s.levelUpText.GetComponent<Animation>().isPlaying);
		Load();
		// The bonus multiplier is reset on reload and the bonus timer set half an hour ahead.
		Assert.Equal(1, bonusTaskCashMultiply);
		Assert.True(StringToDate(GetBonusContractTime()) > DateTime.Now.AddMinutes(29));
		Assert.True(lc.daySummaryGuiWindow.activated && lc.levelSummaryGuiWindow.activated && !lc.parcelCompletedGuiWindow.activated);
		s = Summary(GameController.instance.parcelList[1], 2, 1, 2); // the plot's last level: digging and lifting
		Assert.Equal("225 EXP", s.expGainedParcelText.text);
		// 140 plus 225 EXP is 365; the parcel's progress reaches 3 and its type is kept as
		// finished.
		Assert.Equal((365, 40, 3, 1), (experience, cc, GetParcelProgress(0), StageController.finishedParcelType));
		Load();
		Assert.True(lc.daySummaryGuiWindow.activated && lc.parcelCompletedGuiWindow.activated && lc.levelSummaryGuiWindow.activated);
	}

	[Fact]
	public void Job13_PortraitFiguresShopAndDebug () {
		// 150 EXP is level 2, 50 of 200, so the bar stands at 0.25.
		experience = 150;
		Tap("startButton");
		var p = (PortraitGuiWindow)lc.portraitGuiWindow;
		Assert.Equal(("2 lvl", "3000", "20", "50/200 EXP"), (p.levelCounter.text, p.cashCounter.text, p.ccCounter.text, p.expCounter.text));
		Assert.Equal((0.25f, false), (p.expBar.transform.localScale.x, p.addExpGuiButton.activeSelf));
		Tap("shopButton");
		Assert.True(Find<GetCoinsGuiWindow>().activated);
		GameController.instance.isDebug = true;
		Load();
		Tap("debugExpButton", "debugCashButton", "debugCCButton");
		// The debug buttons add 45 EXP, 1000 cash and 100 CC.
		Assert.Equal((195, 4000, 120), (experience, cash, cc));
	}

	[Fact]
	public void Job14_OptionsSoundMusicLanguage () {
		Tap("startButton");
		var o = (OptionsGuiWindow)lc.optionsGuiWindow;
		AudioSource music = Find<AudioSourceController>().music;
		// The shown sound button is the on one; tapping it turns sound off.
		Tap("soundOn");
		Assert.True(!GameController.instance.isSoundOn && o.soundOff.activeSelf && !o.soundOn.activeSelf);
		Tap("musicOn");
		Assert.Equal((false, 0, 0), (music.isPlaying, PlayerPrefs.GetInt("sound", 1), PlayerPrefs.GetInt("music", 1)));
		Tap("musicOff");
		Assert.True(music.isPlaying && GameController.instance.isMusicOn);
		// One tap moves the language to Deutsch, which relabels the lobby.
		Tap("languageButton");
		Assert.Equal("Deutsch", PlayerPrefs.GetString("language"));
		Assert.Equal("Baubüro", lc.lobbyGuiWindow.GetComponentInChildren<TextMesh>().text);
		var w = (WeatherGuiWindow)lc.weatherGuiWindow;
		Assert.Equal(("Sonnig", "Tag 1"), (w.currentWeatherText.text, w.dayTextMesh.text));
	}

	[Fact]
	public void Job15_WeatherOfTheDayAndStorms () {
		Assert.Equal("Sunny", WeatherController.currentWeather.weatherName.Text);
		day = 2;
		Load();
		var wc = Find<WeatherController>();
		Assert.Equal(("Rain", 0.6f, "rain(Clone)"), (((WeatherGuiWindow)lc.weatherGuiWindow).currentWeatherText.text, wc.currentLight.intensity, wc.weatherParticle.name));
		var storm = ScriptableObject.CreateInstance<WeatherAsset>();
		(storm.isStorm, storm.lightIntensity, storm.ambientColor, storm.fogColor) = (true, 0.5f, Color.red, Color.blue);
		storm.lightIntensityMax = new AnimationCurve(new Keyframe(0, 3), new Keyframe(68, 3));
		// A bare scene with a light and a WeatherController is enough to apply the storm.
		Engine.AddScene("site", () => { new GameObject("sun").AddComponent<Light>(); new GameObject("weather").AddComponent<WeatherController>(); });
		WeatherController.currentWeather = storm;
		Application.LoadLevel("site");
		LobbyScene.Frames(1);
		Light sun = Find<Light>();
		Assert.Equal((0.5f, Color.red, Color.blue), (sun.intensity, RenderSettings.ambientLight, RenderSettings.fogColor));
		// Waits up to 1000 frames for a lightning flash to reach the curve's 3.
		for (int i = 0; i < 1000 && sun.intensity < 3; i++) LobbyScene.Frames(1);
		Assert.Equal(3f, sun.intensity); // lightning
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.name == "Sound2D" && a.isPlaying); // thunder
		// After the flash the light returns to the storm's base intensity.
		LobbyScene.Frames(30);
		Assert.Equal(0.5f, sun.intensity);
	}

	[Fact]
	public void Job16_CityProjectShownOrNone () {
		Tap("startButton", "cityProjectsButton");
		var w = (CityProjectsGuiWindow)lc.requestsGuiWindow;
		Assert.Equal(("Build: Corner lot", "100 EXP", "Days left: 10"), (w.parcelTypeText.text, w.rewardExpText.text, w.finishInText.text));
		Assert.EndsWith(" 1600", w.rewardCashText.text);
		Tap("resumeButton");
		Assert.True(lc.parcelGuiWindow.activated && !w.activated);
		// A project finished after its deadline day is dropped with no reward.
		day = 12; // finished a day past the deadline: dropped, no reward
		StageController.finishedParcelType = 0;
		Load();
		Assert.Equal(-1, StageController.finishedParcelType);
		Tap("cityProjectsButton");
		w = (CityProjectsGuiWindow)lc.requestsGuiWindow;
		Assert.Equal(("No project now", ""), (w.parcelTypeText.text, w.finishInText.text));
		// Cash stays at the starting 3000.
		Assert.Equal((false, 3000), (w.resumeButton.activeSelf, cash));
	}

	[Fact]
	public void Job17_TutorialShowsAndClosesOnClick () {
		Tap("startButton");
		var t = Find<TutorialGuiWindow>();
		GameObject mask = TutorialGuiWindow.currentTutorial.tutorialMask;
		Assert.True(t.activated && mask.activeSelf);
		Assert.Equal("Welcome! Your machines wait in Machines.", t.tutorialTextMesh.text);
		Tap("tutorialOkButton");
		Assert.True(TutorialGuiWindow.currentTutorial == null && !t.activated && !mask.activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("tutorial FirstTutorial"));
	}

	[Fact]
	public void Job18_ShopPacksBuyThroughBilling () {
		Tap("startButton", "shopButton");
		GameObject loading = Find<ShopItemsSystem>().loadingCollider;
		// Turned on so the tap's outcome can be seen turning it off.
		loading.SetActive(true);
		Tap("pack1Button"); // unpaid: the error path
		Assert.Equal((false, 20), (loading.activeSelf, cc));
		loading.SetActive(true);
		GoogleIAB.testPurchasesPaid = true;
		// The paid flag is reset even if the tap throws.
		try { Tap("pack2Button"); } finally { GoogleIAB.testPurchasesPaid = false; }
		Assert.Equal((false, 320), (loading.activeSelf, cc));
	}

	[Fact]
	public void Job19_AdsFromDayThreeEveryTenMinutes () {
		// Ad requests are counted from the failure line each writes to the console.
		var log = new StringWriter();
		TextWriter was = Console.Out;
		Console.SetOut(log);
		var asked = new List<int>();
		try {
			// Days 2, 3 and 3 again, then the same day after Engine.Frame(600).
			foreach (int d in new[] { 2, 3, 3, -1 }) {
				if (d < 0) Engine.Frame(600); else day = d;
				Load();
				asked.Add(log.ToString().Split("InterstitialFailedToLoad event received with message: No ad network").Length - 1);
			}
		} finally { Console.SetOut(was); }
		// No request on day 2, one on day 3, none on a second day-3 load, and another after the
		// wait.
		Assert.Equal(new[] { 0, 1, 1, 2 }, asked);
		var h = new GoogleMobileAdsHandler();
		Assert.Equal((true, false), (h.IsValidPurchase("android.test.purchased"), h.IsValidPurchase("com.dranoria.ccpack1")));
	}

	[Fact]
	public void Job20_LoadingFadesLoadsAndClosesTutorial () {
		Engine.AddScene("next", () => new GameObject("next"));
		Tap("startButton"); // the first tutorial is open
		LoadingController l = LoadingController.instance;
		// Starting a load closes any open tutorial at once.
		LoadingController.LoadScene("next");
		Assert.Null(TutorialGuiWindow.currentTutorial);
		LobbyScene.Frames(5);
		Assert.True(LoadingController.isLoading && l.loadingGraphics.activeSelf && Application.loadedLevel == 0);
		Assert.InRange(l.loadingGraphicsTexture.color.a, 0.2f, 0.3f); // fading in
		LobbyScene.Frames(10);
		Assert.NotEqual(0, Application.loadedLevel);
		Assert.InRange(l.loadingGraphicsTexture.color.a, 0.1f, 0.45f); // fading back from 0.5
		LobbyScene.Settle();
		Assert.False(LoadingController.isLoading || l.loadingGraphics.activeSelf);
		// The same instance survives the scene change.
		Assert.Same(l, LoadingController.instance);
	}

	/// <summary>
	/// Each button is a 2 by 1 box at y -6; x places it.
	/// </summary>
	static T Button<T> (string name, float x) where T : Component {
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, -6, 0);
		g.AddComponent<BoxCollider>().size = new Vector3(2, 1, 0.2f);
		return g.AddComponent<T>();
	}
	static void Mouse (float x, bool down, int frames = 1, float y = -6) {
		Input.SetMouse(LobbyScene.ToScreen(new Vector3(x, y, 0)), down);
		LobbyScene.Frames(frames);
	}
	/// <summary>
	/// Presses for hold frames, then releases on the same spot.
	/// </summary>
	static void Click (float x, int hold = 1, float y = -6) { Mouse(x, true, hold, y); Mouse(x, false, 1, y); }

	[Fact]
	public void Job21_TapsThroughInteractiveCamera () {
		Probe p = Button<Probe>("probe", 0);
		TextMesh text = p.gameObject.AddComponent<TextMesh>();
		SpriteRenderer sprite = p.gameObject.AddComponent<SpriteRenderer>();
		Animation anim = p.gameObject.AddComponent<Animation>();
		Sprite normal = sprite.sprite = new Sprite();
		(p.overSprite, p.clickSprite, p.overColor, p.clickColor, p.interactSound) = (new Sprite(), new Sprite(), Color.red, Color.green, new AudioClip());
		Button<InteractiveGuiObjectUrl>("urlButton", 4).urlAndroid = "https://example.org/";
		var vanish = Button<InteractiveGuiObjectMessageButtonVanish>("vanishButton", 8);
		(vanish.target, vanish.message) = (p.gameObject, "Ping");
		// Hovering gives the over colour and sprite; moving to the url button restores the normal
		// ones.
		Mouse(0, false);
		Assert.Equal((Color.red, p.overSprite), (text.color, sprite.sprite));
		Mouse(4, false);
		Assert.Equal((Color.white, normal), (text.color, sprite.sprite));
		Click(0, 2);
		// Hover at 0, exit at 4, then enter, down, a hold for each of the two frames, and click
		// before up.
		Assert.Equal("enter exit enter down hold hold click up", string.Join(" ", p.log));
		Assert.Equal((Color.green, p.clickSprite, true), (text.color, sprite.sprite, anim.isPlaying));
		Assert.Contains(Object.FindObjectsOfType<AudioSource>(), a => a.name == "Sound2D" && a.isPlaying);
		Tap("urlButton", "vanishButton");
		Assert.Equal(new[] { "https://example.org/" }, Engine.openedURLs);
		Assert.False(vanish.gameObject.activeSelf);
		// Pings are counted before the log is cleared.
		int pings = p.log.Count(s => s == "ping");
		// the start tap makes windows fade in: a tap meanwhile is ignored
		p.log.Clear();
		// Taps the start button.
		Click(-6, 1, 0);
		Click(0);
		Assert.True(InteractiveCamera.busy && lc.lobbyGuiWindow.activated);
		Assert.Equal("enter", string.Join(" ", p.log));
		// a blocking camera with something below the pointer takes the tap
		LobbyScene.Settle();
		InteractiveCamera main = Find<InteractiveCamera>();
		Probe cover = Button<Probe>("cover", 1000);
		Camera hud = new GameObject("hud").AddComponent<Camera>();
		(hud.orthographic, hud.orthographicSize) = (true, main.camera.orthographicSize);
		hud.transform.position = new Vector3(1000, 0, -10);
		// The hud camera is placed over the cover button, so it sees something below the pointer.
		main.blockingCamera = hud.gameObject.AddComponent<InteractiveCamera>();
		Click(0, 2);
		Assert.DoesNotContain("click", p.log);
		Assert.Contains("click", cover.log);
		// With the cover's collider off, the hud camera finds nothing and the tap goes through to
		// p.
		cover.collider.enabled = false;
		Click(0);
		Assert.Contains("click", p.log);
		Assert.Equal(1, pings); // the vanish kind sends its message once
		// The list's parent window sits at x 3.
		Engine.AddScene("list", () => {   // a list in a window at x 3 keeps its place
			GameObject list = LobbyScene.Go("list", LobbyScene.Go("window", null, 3).transform);
			var s = list.AddComponent<InteractiveGuiObjectSwipe>();
			(s.swipableObject, s.xMin) = (list, -10);
		});
		Application.LoadLevel("list");
		LobbyScene.Frames(10);
		Assert.Equal(3f, Find<InteractiveGuiObjectSwipe>().transform.position.x, 3);
	}
}
