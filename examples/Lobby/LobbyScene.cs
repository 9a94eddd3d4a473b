// The lobby scene as the engine would load it (built in code: the engine's scene files are not
// written), and a player's taps and keys on it, fed through the game's own InteractiveCamera.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;

public static class LobbyScene {
	/// <summary>
	/// Each Engine.Frame call advances the game by this many seconds, so 20 frames are about one
	/// second; Frames, Settle, Push, Key and Axis all count in these steps.
	/// </summary>
	public const float FrameTime = 0.05f;

	// The lobby, and the site under every scene name the data set's contracts and parcel levels use.
	public static void Register () {
		// Build runs when the engine loads the scene named "lobby", which is the name Program
		// loads at start.
		Engine.AddScene("lobby", Build);
		// These names must be the sceneName values of the contracts made in Build, so that
		// starting any of those contracts loads a site.
		SiteScene.Register("simulation small", "simulation", "simulation city");
	}

	// A text in English and German.
	public static SoLocalizationText L (string en, string de = null) {
		// "English" is always set and "Deutsch" only when given, so the texts Fill makes from
		// field names have no German; both keys match the options window's availableLanguages.
		var t = ScriptableObject.CreateInstance<SoLocalizationText>();
		t.texts.Add("English", en);
		if (de != null) t.texts.Add("Deutsch", de);
		return t;
	}

	/// <summary>
	/// Creates the asset and lets the caller's lambda set its fields before it is returned; every
	/// data asset in Build is made through this.
	/// </summary>
	static T So<T> (Action<T> set) where T : ScriptableObject { T o = ScriptableObject.CreateInstance<T>(); set(o); return o; }

	// A child at (x, y, z) of its parent, or a scene root (parent null). Awake waits till the scene is built.
	public static GameObject Go (string name, Transform parent, float x = 0, float y = 0, float z = 0) {
		var g = new GameObject(name);
		// Passing false keeps the local position meaningful, so the x, y and z set next are
		// relative to the parent, or are world coordinates for a root.
		g.transform.SetParent(parent, false);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// Fill runs right after the component is added, so the child objects its fields point at exist
	/// before Build reads them; fields Build sets later replace what Fill put there.
	/// </summary>
	internal static T Add<T> (GameObject g) where T : Component { T c = g.AddComponent<T>(); Fill(c); return c; }

	// Gives a component's unset GameObject, engine component and SoLocalizationText fields new
	// children named after the field (a text holds the field's name), as a scene file would.
	static void Fill (Component c) {
		// Only public instance fields are visited, so any other field keeps the value the
		// component gives it.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			Type t = f.FieldType;
			// The cast gives null for non-engine values such as lists and numbers, and Unity's !=
			// also treats a destroyed object as null; an already assigned reference is skipped,
			// and a field matching none of the branches below is left alone.
			if (f.GetValue(c) as Object != null) continue;
			if (t == typeof(GameObject)) f.SetValue(c, Go(f.Name, c.transform));
			else if (t == typeof(SoLocalizationText)) f.SetValue(c, L(f.Name));
			else if (typeof(Component).IsAssignableFrom(t) && !typeof(MonoBehaviour).IsAssignableFrom(t) && t != typeof(Transform))
				f.SetValue(c, Go(f.Name, c.transform).AddComponent(t));
		}
	}

	// Makes g a button at (x, y): a collider w wide that sends msg to the target when clicked.
	static GameObject Btn (GameObject g, float x, float y, Component to, string msg, float w = 2.8f, InteractiveGuiObjectMessage b = null) {
		// The position is local to g's parent, so a button made under a container sits relative to
		// that container.
		g.transform.localPosition = new Vector3(x, y, 0);
		// The box is 1.2 high and 0.2 deep; this collider is what the camera's taps hit and what
		// Buttons lists.
		g.AddComponent<BoxCollider>().size = new Vector3(w, 1.2f, 0.2f);
		// A caller may pass in a subclass already on g (as the upgrade button does), so no second
		// message component is added.
		b = b ?? g.AddComponent<InteractiveGuiObjectMessage>();
		b.message = msg;
		// With no target the message component keeps its own target.
		if (to != null) b.target = to.gameObject;
		return g;
	}
	/// <summary>
	/// Makes a new child named name under parent, then makes it a button as above.
	/// </summary>
	internal static GameObject Btn (string name, Component parent, float x, float y, Component to, string msg, float w = 2.8f) {
		return Btn(Go(name, parent.transform), x, y, to, msg, w);
	}

	/// <summary>
	/// The text mesh starts empty and gets its words from LocalizedStringOnAwake when the finished
	/// scene wakes.
	/// </summary>
	static void Label (Component parent, string name, SoLocalizationText text) {
		GameObject g = Go(name, parent.transform);
		g.AddComponent<TextMesh>();
		g.AddComponent<LocalizedStringOnAwake>().localizedText = text;
	}

	/// <summary>
	/// A window is a scene root at x; only the start, lobby, portrait and weather windows are built
	/// open.
	/// </summary>
	internal static T Win<T> (string name, bool open = false, float x = 0) where T : GuiWindow {
		T w = Add<T>(Go(name, null, x));
		w.activated = open;
		return w;
	}

	// A window's list: its spot (where containers are added, from the left) inside a swipable holder.
	static InteractiveGuiObjectSwipe List (GuiWindow w, GameObject spot) {
		// The spot, which Fill made under the window, moves into a new "list" child, and the swipe
		// component moves that whole child, so the containers added at the spot scroll together.
		GameObject list = Go("list", w.transform);
		spot.transform.parent = list.transform;
		spot.transform.localPosition = new Vector3(-16, 1, 0);
		var s = list.AddComponent<InteractiveGuiObjectSwipe>();
		s.swipableObject = list;
		return s;
	}

	/// <summary>
	/// Every vehicle gets the same repair cost of 5.
	/// </summary>
	static VehicleAsset Vehicle (int id, string en, string de, int price, int cc, int level, GameObject effect, params PartUpgradeAsset[] parts) {
		return So<VehicleAsset>(v => { v.id = id; v.vehicleName = L(en, de); v.price = price; v.CCprice = cc; v.CCrepairCost = 5; v.requiredCCLevel = level; v.particleBuyEffect = effect; v.upgradeList.AddRange(parts); });
	}
	/// <summary>
	/// before names the part that must be bought first, or null when there is none; every part has
	/// the same description.
	/// </summary>
	static PartUpgradeAsset Part (string en, string de, int price, int cc, int level, PartUpgradeAsset before, float parameter) {
		return So<PartUpgradeAsset>(p => { p.partName = L(en, de); p.description = L("More power", "Mehr Leistung"); p.price = price; p.CCprice = cc; p.requiredCCLevel = level; p.preRequiredUpgrade = before; p.upgradeFirstParameter = parameter; });
	}
	static TaskAsset Task (string en, string de, int reward, int exp, VehicleAsset v, SoLocalizationText material) {
		return So<TaskAsset>(t => { t.description = L(en, de); t.reward = reward; t.exp = exp; t.requiredVehicle = v; t.requiredMaterial.Add(material); });
	}
	static ConcractTemplateAsset Contract (string scene, params TaskAsset[] tasks) {
		return So<ConcractTemplateAsset>(c => { c.sceneName = scene; foreach (TaskAsset t in tasks) c.availableTasks.Add(new ConcractTemplateAsset.AvailableTask { taskAsset = t }); });
	}
	/// <summary>
	/// materialsPrice is what a parcel level costs to build; the tasks are what that level offers.
	/// </summary>
	static ParcelAsset.PracelProgressLevel Level (int materials, params TaskAsset[] tasks) {
		var l = new ParcelAsset.PracelProgressLevel { materialsPrice = materials };
		foreach (TaskAsset t in tasks) l.availableTasks.Add(new ParcelAsset.PracelProgressLevel.AvailableTask { taskAsset = t });
		return l;
	}
	/// <summary>
	/// The cash award is twice the price, so the corner lot at 800 pays 1600; every parcel pays its
	/// profit every 60 minutes and awards 100 EXP.
	/// </summary>
	static ParcelAsset Parcel (int id, string en, string de, int price, int profit, params ParcelAsset.PracelProgressLevel[] levels) {
		return So<ParcelAsset>(p => { p.id = id; p.parcelName = L(en, de); p.parcelPrice = price; p.parcelProfitPerTurn = profit; p.incomeTimeMinutesDelay = 60; p.parcelCashAward = 2 * price; p.parcelExperienceAward = 100; p.parcelProgressLevel.AddRange(levels); });
	}

	// The templates the data set's assets refer to: prefab assets, made once for the run and kept
	// across scene loads, inactive.
	static GameObject buyEffect, rain;

	// Screen layout (world units, camera at the origin): top row portrait (left), tutorial, weather
	// (right); middle the start, lobby or one list window (x < 8; lists from x -16 at steps of 5 or 7,
	// their back buttons below at y -6) and confirm, deny, shop (x > 9); bottom row options (left)
	// and the summaries (right).
	static void Build () {
		// The root is made inactive before anything is added under it, so the containers built
		// there stay out of the running scene.
		Transform prefabs = new GameObject("prefabs").transform; // inactive: templates to clone
		prefabs.gameObject.SetActive(false);

		// The fields are static and the holder survives scene loads, so this runs on the first
		// build only and later lobby builds reuse the same two objects.
		if (!buyEffect) {
			Transform assets = new GameObject("assets").transform;
			assets.gameObject.SetActive(false);
			Object.DontDestroyOnLoad(assets);
			(buyEffect, rain) = (Go("buyEffect", assets), Go("rain", assets));
		}
		// A part's parameter: the engine's speed factor; the excavator's hydraulics speed factor, then its shovel size.
		PartUpgradeAsset engine1 = Part("Engine I", "Motor I", 300, 8, 1, null, 1.2f);
		// The ids 0, 1 and 2 matter: the site builds a loader rig for id 0, an excavator for id 1
		// and a crane for any other id.
		VehicleAsset loader = Vehicle(0, "Front loader", "Radlader", 0, 0, 1, buyEffect, engine1, Part("Engine II", "Motor II", 900, 20, 2, engine1, 1.5f)),
			digger = Vehicle(1, "Excavator", "Bagger", 1500, 30, 1, buyEffect, Part("Hydraulics", "Hydraulik", 400, 10, 1, null, 1.5f),
				Part("Big shovel", "Große Schaufel", 600, 15, 1, null, 0.5f)),
			crane = Vehicle(2, "Crane", "Kran", 4000, 80, 3, buyEffect);
		// The loader costs nothing and is owned from the start.
		loader.isPurchasedAtStart = true;
		// Each task's vehicle decides which machines a site builds: gravel needs the loader, dig
		// the excavator and lift the crane.
		TaskAsset gravel = Task("Move the gravel", "Kies umladen", 200, 30, loader, L("Gravel", "Kies")),
			dig = Task("Dig the foundation", "Fundament ausheben", 400, 60, digger, L("Concrete", "Beton")),
			lift = Task("Lift the beams", "Träger heben", 700, 90, crane, L("Steel", "Stahl"));
		var game = Add<GameController>(Go("gameController", null));
		(game.startingCash, game.startingCC) = (3000, 20);
		game.vehicleList.AddRange(new[] { loader, digger, crane });
		// The scene names are the three registered in Register; the city contract needs both the
		// excavator and the crane.
		game.concractTemplateList.AddRange(new[] { Contract("simulation small", gravel), Contract("simulation", gravel, dig), Contract("simulation city", dig, lift) });
		game.parcelList.Add(Parcel(0, "Corner lot", "Eckgrundstück", 800, 100, Level(300, gravel)));
		// The riverside plot has two levels; the second costs 900 in materials and offers the dig
		// and lift tasks.
		game.parcelList.Add(Parcel(1, "Riverside plot", "Flussgrundstück", 2500, 300, Level(500, gravel), Level(900, dig, lift)));

		Add<LoadingController>(Go("loadingController", null));
		// The lobby's GUI camera sits at x 0, so the windows below are laid out around the origin.
		GuiCamera(0);
		Add<WeatherController>(Go("weatherController", null));
		Add<CityProjectsController>(Go("cityProjectsController", null));
		// Fill made loadingCollider as a child, and it starts inactive.
		Add<ShopItemsSystem>(Go("shopItemsSystem", null)).loadingCollider.SetActive(false);
		// Added directly, not through Add, so this component's fields are not filled.
		Go("ads", null).AddComponent<GoogleMobileAdsScript>();
		Add<AudioSourceController>(Go("audio", null));
		var lc = Add<LobbyController>(Go("lobbyController", null));
		// The window fields of the LobbyController are assigned one by one below as each window is
		// built.
		lc.quitMessage = L("Quit the game?", "Spiel beenden?");

		var start = lc.startGuiWindow = Win<GuiWindow>("startWindow", true);
		Label(start, "title", L("Tap to start", "Tippen zum Starten"));
		// A 6-wide button centred at x -6 that sends OnStartTouch to the lobby controller.
		Btn("startButton", start, -6, 0, lc, "OnStartTouch", 6);
		var lobby = lc.lobbyGuiWindow = Win<GuiWindow>("lobbyWindow", true);
		Label(lobby, "title", L("Site office", "Baubüro"));
		// Name and message pairs: even entries are button names, each followed by the message that
		// button sends.
		string[] lb = { "parcelsButton", "OnParcelButtonClick", "machinesButton", "OnMachinesButtonClick", "contractsButton", "OnTaskButtonClick", "cityProjectsButton", "OnRequestsButtonClick" };
		// With i at 0, 2, 4 and 6 the buttons sit at x -16, -10, -4 and 2; being 5 wide and 6
		// apart, they leave 1-unit gaps.
		for (int i = 0; i < lb.Length; i += 2) Btn(lb[i], lobby, -16 + 3 * i, 2, lc, lb[i + 1], 5);

		var portrait = Win<PortraitGuiWindow>("portraitWindow", true);
		lc.portraitGuiWindow = portrait;
		Btn("shopButton", portrait, -18, 9, portrait, "OnOpenShopButton");
		// The three debug buttons are children of addExpGuiButton, so showing or hiding that
		// object does the same for all of them; their positions are local to it, which Fill placed
		// at the window's origin.
		Btn("debugExpButton", portrait.addExpGuiButton.transform, -15, 9, portrait, "AddDebugExp");
		Btn("debugCashButton", portrait.addExpGuiButton.transform, -12, 9, portrait, "AddDebugCash");
		Btn("debugCCButton", portrait.addExpGuiButton.transform, -9, 9, portrait, "AddDebugCC");
		var weather = Win<WeatherGuiWindow>("weatherWindow", true);
		lc.weatherGuiWindow = weather;
		weather.dayText = L("Day", "Tag");
		weather.weatherList.Add(So<WeatherAsset>(w => w.weatherName = L("Sunny", "Sonnig")));
		// Rain dims the light to 0.6 and uses the kept rain object as its particle effect.
		weather.weatherList.Add(So<WeatherAsset>(w => { w.weatherName = L("Rain", "Regen"); w.lightIntensity = 0.6f; w.particleEffect = rain; }));

		var tut = Win<TutorialGuiWindow>("tutorialWindow");
		// All tutorial steps share this one mask, which starts hidden.
		GameObject mask = Go("tutorialMask", tut.transform);
		mask.SetActive(false);
		// The entries come in threes: a key, its English text and its German text; no text may
		// contain '|'.
		string[] tk = ("FirstTutorial|Welcome! Your machines wait in Machines.|Willkommen! Deine Maschinen warten.|ParcelButton|Parcels earn money: open Parcels.|Grundstücke bringen Geld.|"
			+ "ContractSelect|Choose a contract you have the machines for.|Wähle einen Auftrag.|ParcelsInvest|Pay the materials to build.|Bezahle das Material.|"
			+ "ParcelGetMore|Buy more parcels.|Kaufe mehr Grundstücke.|ParcelsToBuy|Pick a parcel to buy.|Wähle ein Grundstück.|"
			+ "RepairLobby|A machine needs a repair.|Eine Maschine braucht Reparatur.|CityProjects|Build the city's project in time.|Baue das Stadtprojekt rechtzeitig.").Split('|');
		// 24 entries give 8 elements; element i takes entries 3i to 3i + 2, so element 1 is
		// "ParcelButton" with its two texts.
		tut.tutorialElements = Enumerable.Range(0, tk.Length / 3).Select(i => new TutorialGuiWindow.TutorialElement { tutorialKey = tk[3 * i], tutorialText = L(tk[3 * i + 1], tk[3 * i + 2]), tutorialMask = mask }).ToArray();
		Btn("tutorialOkButton", tut, 0, 9, tut, "NoAction");

		var options = Win<OptionsGuiWindow>("optionsWindow");
		lc.optionsGuiWindow = options;
		Label(options, "title", L("Options", "Optionen"));
		options.availableLanguages.AddRange(new[] { "English", "Deutsch" });
		// The sound on and off objects share one spot and both toggle sound; Btn makes buttons of
		// the children Fill made.
		Btn(options.soundOn, -17, -10, options, "OnToggleSound");
		Btn(options.soundOff, -17, -10, options, "OnToggleSound");
		Btn(options.musicOn, -13, -10, options, "OnToggleMusic");
		Btn(options.musicOff, -13, -10, options, "OnToggleMusic");
		Btn("languageButton", options, -9, -10, options, "OnToggleLanguage");

		// The machines list and its VehicleContainer prefab.
		var machines = lc.machinesGuiWindow = Win<MachinesGuiWindow>("machinesWindow");
		machines.lowCLL = L("Needs level [lvl]", "Ab Stufe [lvl]");
		// The window's objectiveSpot becomes its list's spot, where machine containers are added.
		machines.interactiveGuiObjectSwipe = List(machines, machines.objectiveSpot);
		Btn("backButton", machines, -16, -6, lc, "OnBackButtonClick");
		// The container is built under the inactive prefabs root.
		var vc = machines.machinePrefab = Add<VehicleContainer>(Go("vehicleContainer", prefabs));
		// [item] and [price] are placeholders; the upgrade and parcel containers reuse this same
		// text.
		vc.confirmText = L("Buy [item] for [price]?", "[item] für [price] kaufen?");
		vc.confirmRepairText = L("Replace it now for [price]?", "Jetzt für [price] ersetzen?");
		vc.repairLocalisedText = L("Repair", "Reparieren");
		vc.replaceLocalisedText = L("Replace", "Ersetzen");
		vc.minutesLocalisedText = L("min");
		vc.repairsCompleteLocalisedText = L("Ready", "Bereit");
		// The two buy buttons sit at x -1.5 and 1.5 and are 2.8 wide, leaving a 0.2 gap between
		// them.
		Btn(vc.buyButton, -1.5f, -1, vc, "OnBuyVehicleButtonClick");
		Btn(vc.buyForCCButton, 1.5f, -1, vc, "OnBuyCCVehicleButtonClick");
		Btn(vc.repairButton, -1.5f, -4, vc, "OnRepair");
		Btn(vc.replaceButton, 1.5f, -4, vc, "OnReplace");
		// Each text moves under its button: Covers never counts a button's own children as
		// covered, so Describe keeps these texts.
		vc.priceCC.transform.parent = vc.buyForCCButton.transform;
		vc.repairText.transform.parent = vc.repairButton.transform;
		vc.replaceText.transform.parent = vc.ccText.transform.parent = vc.replaceButton.transform;
		// Repair and replace start hidden.
		vc.repairButton.SetActive(false);
		vc.replaceButton.SetActive(false);
		vc.upgradeButton.transform.localPosition = new Vector3(0, -2.5f, 0);
		GameObject up = Go("upgradeButton", vc.upgradeButton.transform);
		// The upgrade button component is passed in, so it receives the message itself and Btn
		// leaves its target unset.
		Btn(up, 0, 0, null, "OnShowUpgradeButtonClick", 5, up.AddComponent<InteractiveGuiObjectUpgradeButton>());
		Add<DurabilityGuiWindow>(Go("durability", vc.transform));

		var upgrades = lc.upgradeGuiWindow = Win<UpgradeGuiWindow>("upgradeWindow");
		upgrades.lowCLL = machines.lowCLL;
		upgrades.purchased = L("Owned", "Gekauft");
		upgrades.interactiveGuiObjectSwipe = List(upgrades, upgrades.objectiveSpot);
		Btn("backButton", upgrades, -16, -6, lc, "OnBackFromUpgradeButtonClick");
		var uc = upgrades.upgradePrefab = Add<UpgradeContainer>(Go("upgradeContainer", prefabs));
		uc.confirmText = vc.confirmText;
		// "Owned" lies under the buy buttons and the lock (notAvailable), which hide it while shown.
		Btn(uc.buyButton, -1.1f, -1, uc, "OnBuyUpgradeButtonClick", 2.2f);
		Btn(uc.buyCCButton, 1.1f, -1, uc, "OnBuyCCUpgradeButtonClick", 2.2f);
		// As with the machine container, the price texts become the buttons' own, so Describe
		// keeps them.
		uc.priceTextMesh.transform.parent = uc.buyButton.transform;
		uc.priceCCTextMesh.transform.parent = uc.buyCCButton.transform;
		uc.purchasedText.transform.localPosition = uc.notAvailable.transform.localPosition = new Vector3(0, -1, 0);
		// The lock's collider is 4.4 wide, spanning both buy buttons from -2.2 to 2.2.
		uc.notAvailable.AddComponent<BoxCollider>().size = new Vector3(4.4f, 1.2f, 0.2f);
		uc.notAvailable.SetActive(false);
		// The label is a child of the lock, so Describe keeps it while the lock is shown.
		Label(uc.notAvailable.transform, "text", L("Needs the one before", "Braucht das vorige"));
		uc.lowCLLText.transform.localPosition = new Vector3(0, -2.3f, 0);

		var tasks = lc.taskGuiWindow = Win<TaskGuiWindow>("contractsWindow");
		tasks.missingReq = L("Machines missing!", "Maschinen fehlen!");
		tasks.interactiveGuiObjectSwipe = List(tasks, tasks.objectiveSpot);
		Btn("backButton", tasks, -16, -6, lc, "OnBackButtonClick");
		var tc = tasks.taskPrefab = Add<TaskContainer>(Go("contractContainer", prefabs));
		tc.citySoText = L("City", "Stadt");
		tc.countrySoText = L("Countryside", "Land");
		tc.suburbsSoText = L("Suburbs", "Vorort");
		// Three icons, each a new child with its own MeshFilter.
		tc.vehicleIcons = Enumerable.Range(0, 3).Select(i => Go("vehicleIcon", tc.transform).AddComponent<MeshFilter>()).ToArray();
		Btn("startContractButton", tc, 0, -4, tc, "OnStartContractButtonClick", 5);

		// My parcels, finished parcels and parcels to buy.
		var bpc = Add<BoughtParcelContainer>(Go("parcelContainer", prefabs));
		// This one container is the bought-parcel prefab of both parcel windows, set in the loop
		// below.
		bpc.confirmText = L("Pay [price] for the materials of [item]?", "[price] für das Material von [item] zahlen?");
		// Each button is placed under its container part, so it shows and hides with that part.
		Btn("payMaterialsButton", bpc.containerMaterials.transform, 0, -3, bpc, "OnPayMaterialsButtonClick", 5);
		Btn("missionButton", bpc.containerMission.transform, 0, -3, bpc, "OnStartMissionButtonClick", 5);
		// The collect button moves under doneItems first, so the (0, -3) that Btn sets next is
		// relative to doneItems.
		bpc.collectButton.transform.parent = bpc.doneItems.transform;
		Btn(bpc.collectButton, 0, -3, bpc, "OnCollectMoneyButtonClick", 5);
		var parcels = lc.parcelGuiWindow = Win<ParcelsGuiWindow>("parcelsWindow");
		var finished = Win<ParcelsSummaryGuiWindow>("finishedParcelsWindow");
		lc.parcelsSummaryGuiWindow = finished;
		// The loop treats both windows as ParcelsGuiWindow; each gets its own list.
		foreach (ParcelsGuiWindow w in new[] { parcels, finished }) {
			w.boughtParcelPrefab = bpc;
			w.currentLevel = L("Level", "Stufe");
			w.done = L("Done", "Fertig");
			w.interactiveGuiObjectSwipe = List(w, w.objectiveSpot);
		}
		parcels.parcelSummaryGuiWindow = finished;
		Btn("backButton", parcels, -16, -6, lc, "OnBackButtonClick");
		// Beside the back button at -16, these sit at -12 and -8.
		Btn("parcelsToBuyButton", parcels, -12, -6, lc, "OnShowParcelsToBuyButtonClick");
		Btn("finishedParcelsButton", parcels, -8, -6, lc, "OnShowFinishedParcelsButtonClick");
		Btn("backButton", finished, -16, -6, lc, "OnBackFromFinishedParcelsButtonClick");
		// CollectAll goes to the finished parcels window itself, not to the lobby controller.
		Btn("collectAllButton", finished, -12, -6, finished, "CollectAll");
		var toBuy = lc.parcelToBuyGuiWindow = Win<ParcelsToBuyGuiWindow>("parcelsToBuyWindow");
		toBuy.interactiveGuiObjectSwipe = List(toBuy, toBuy.objectiveSpot);
		Btn("backButton", toBuy, -16, -6, lc, "OnBackFromParcelsToBuyButtonClick");
		var pc = toBuy.parcelPrefab = Add<ParcelContainer>(Go("parcelToBuyContainer", prefabs));
		pc.confirmText = vc.confirmText;
		Btn("buyParcelButton", pc, 0, -3, pc, "OnBuyParcelButtonClick", 5);

		var city = Win<CityProjectsGuiWindow>("cityProjectsWindow");
		lc.requestsGuiWindow = city;
		city.buildaLocalizedText = L("Build", "Baue");
		city.daysLeftInLocalizedText = L("Days left", "Tage übrig");
		city.noProjectsLocalizedText = L("No project now", "Kein Projekt");
		Btn(city.resumeButton, -6, -3, lc, "OnParcelFromRequestsButtonClick", 5);
		Btn("backButton", city, -16, -6, lc, "OnBackButtonClick");

		// Dialogs on the right, summaries at the bottom right.
		var confirm = lc.confirmGuiWindow = Win<ConfirmGuiWindow>("confirmWindow");
		Btn("yesButton", confirm, 12, 4, confirm, "OnYesButtonClick");
		// Yes is handled by the confirm window, while no goes to the lobby controller.
		Btn("noButton", confirm, 17, 4, lc, "OnNoButtonClick");
		var deny = lc.denyGuiWindow = Win<DenyGuiWindow>("denyWindow");
		Label(deny, "text", L("Not enough cash", "Nicht genug Geld"));
		Btn("okButton", deny, 14.5f, 0, deny, "OnDeactivateFast");
		var coins = Win<GetCoinsGuiWindow>("getCoinsWindow");
		Label(coins, "text", L("Get CC", "CC kaufen"));
		// i from 1 to 4 gives x 10.5, 13.2, 15.9 and 18.6, each 2.5 wide, sending
		// OnPack1ButtonClick to OnPack4ButtonClick.
		for (int i = 1; i <= 4; i++) Btn("pack" + i + "Button", coins, 7.8f + 2.7f * i, -3, coins, "OnPack" + i + "ButtonClick", 2.5f);
		Btn("closeShopButton", coins, 14.5f, -5.5f, coins, "OnDeactivate");
		var day = lc.daySummaryGuiWindow = Win<GuiWindow>("daySummaryWindow");
		Label(day, "text", L("Day summary", "Tagesbilanz"));
		// The three closing buttons of the bottom-right summaries sit at x 4, 10 and 16.
		Btn("closeDaySummaryButton", day, 4, -10, day, "OnDeactivate");
		var level = lc.levelSummaryGuiWindow = Win<GuiWindow>("levelUpWindow");
		Label(level, "text", L("Level up!", "Neue Stufe!"));
		Btn("closeLevelUpButton", level, 10, -10, level, "OnDeactivate");
		var done = lc.parcelCompletedGuiWindow = Win<ParcelCompletedGuiWindow>("parcelCompletedWindow");
		Label(done, "text", L("Parcel completed!", "Grundstück fertig!"));
		Btn("closeParcelCompletedButton", done, 16, -10, done, "OnDeactivateFast");
	}

	// The orthographic GUI camera at (x, 0), seeing 44 units across, with the game's InteractiveCamera.
	internal static void GuiCamera (float x) {
		// The camera sits 10 units in front of the plane at z 0, at the given x.
		var cam = Go("guiCamera", null, x, 0, -10).AddComponent<Camera>();
		cam.orthographic = true;
		// orthographicSize is half the view's height: on 1920 x 1080, 20.5 * 0.5625 is about 11.5,
		// so 12.5 wins, giving 25 high and about 44.4 wide; at 4:3 it is 15.375, giving 41 wide.
		cam.orthographicSize = Mathf.Max(12.5f, 20.5f * Screen.height / Screen.width);
		cam.gameObject.AddComponent<InteractiveCamera>();
	}

	// The camera's view of a world point, in pixels.
	public static Vector3 ToScreen (Vector3 w) {
		// Uses the first InteractiveCamera found; the lobby and each site build one through
		// GuiCamera.
		Camera c = Object.FindObjectOfType<InteractiveCamera>().camera;
		// k is pixels per world unit: 1080 pixels over 25 units gives 43.2.
		float k = Screen.height / (2 * c.orthographicSize);
		Vector3 d = w - c.transform.position;
		// The camera's position maps to the screen centre, and the point's z is ignored.
		return new Vector3(Screen.width / 2f + d.x * k, Screen.height / 2f + d.y * k, 0);
	}
	static bool Shown (Component c) {
		Vector3 s = ToScreen(c.transform.position);
		// Tests the object's position, not its bounds, so something whose centre is just off
		// screen counts as out of view.
		return c.gameObject.activeInHierarchy && s.x >= 0 && s.y >= 0 && s.x <= Screen.width && s.y <= Screen.height;
	}

	// Those in view, left to right, then top down.
	static IEnumerable<T> InView<T> (IEnumerable<T> all) where T : Component {
		// Rounding x puts objects less than half a unit apart in one column: x 2.4 and 2.0 both
		// round to 2 and are then ordered top down.
		return all.Where(Shown).OrderBy(c => Mathf.Round(c.transform.position.x)).ThenByDescending(c => c.transform.position.y);
	}

	// The tappable objects in view (active, collider enabled).
	public static List<Collider> Buttons () { return InView(Object.FindObjectsOfType<Collider>().Where(c => c.enabled)).ToList(); }

	/// <summary>
	/// Stops early once the game quits.
	/// </summary>
	public static void Frames (int n) { for (int i = 0; i < n && !Engine.quit; i++) Engine.Frame(FrameTime); }

	// Runs frames until window fades and scene loading end.
	public static void Settle () {
		Frames(10);
		Idle();
	}
	/// <summary>
	/// Waits at most 100 frames, 5 seconds, for window fades and loading, then returns anyway.
	/// </summary>
	static void Idle () { for (int i = 0; i < 100 && (InteractiveCamera.busy || LoadingController.isLoading); i++) Frames(1); }

	// "name" (or "name:2", the second in view of that name).
	static Collider Find (string name) {
		int n = 1, i = name.IndexOf(':');
		// "backButton:2" gives n = 2; a name starting with ':' is not split.
		if (i > 0) { n = int.Parse(name.Substring(i + 1)); name = name.Substring(0, i); }
		// With fewer matches than n, or with n of 0, this gives null and the exception below,
		// which Program prints.
		Collider c = Buttons().Where(b => b.name == name).ElementAtOrDefault(n - 1);
		if (c == null) throw new ArgumentException("no " + name + (n > 1 ? ":" + n : "") + " in view");
		return c;
	}

	// Presses the pointer at (dx, dy) from the collider's centre for frames, then lets go for one.
	static void Push (Collider c, float dx, float dy, int frames) {
		// The offset is in world units from the collider's centre and is turned into pixels.
		Vector3 p = ToScreen(c.bounds.center + new Vector3(dx, dy, 0));
		Input.SetMouse(p, true);
		Frames(frames);
		// One more frame after the release lets the game see the pointer go up.
		Input.SetMouse(p, false);
		Frames(1);
	}

	// Taps "name" at its collider's screen point.
	public static void Tap (string name) {
		// Settling before the tap keeps it out of a fade, and settling after lets Describe see
		// what the tap caused.
		Settle();
		Push(Find(name), 0, 0, 3);
		Settle();
	}

	// Presses on the control "name" at (dx, dy) from its centre for frames (the gas pushed up, the steer to one side).
	public static void Press (string name, float dx, float dy, int frames) {
		// No settling afterwards, so Describe shows the machine right after the press.
		Idle();
		Push(Find(name), dx, dy, frames);
	}

	public static void Key (KeyCode key, int frames = 1) {
		Settle();
		Input.SetKey(key, true);
		Frames(frames);
		Input.SetKey(key, false);
		Frames(1);
		Settle();
	}

	public static void Axis (string name, float value, int frames) {
		Input.SetAxis(name, value);
		Frames(frames);
		// The axis goes back to 0 without a further frame.
		Input.SetAxis(name, 0);
	}

	// The button lies over the text (in front of it), which is not its own label.
	static bool Covers (Collider button, TextMesh text) {
		Bounds b = button.bounds;
		Vector3 t = text.transform.position;
		// Walking up the text's parents: if the button is one of them, the text is its own label
		// and counts as uncovered.
		for (Transform up = text.transform; up != null; up = up.parent) if (up == button.transform) return false;
		// The text must lie inside the box in x and y, and at or behind its front face; "Owned" at
		// z 0 lies inside a buy button's box from -0.1 to 0.1, so it counts as covered.
		return t.x >= b.min.x && t.x <= b.max.x && t.y >= b.min.y && t.y <= b.max.y && t.z >= b.min.z;
	}

	/// <summary>
	/// Null becomes an empty string, quad tags become "$", and line breaks become " / ", with
	/// spaces and slashes trimmed from the ends.
	/// </summary>
	static string Clean (string s) { return Regex.Replace(s ?? "", "<quad[^>]*>", "$").Replace("\n", " / ").Trim(' ', '/'); }

	// The portrait's figures (in a site: the machine and objectives), then each open window in
	// view: its texts, but those an active button lies over that are not its own, and [its buttons].
	public static string Describe () {
		// Only the lobby has a portrait; in a site the header comes from SiteScene.Describe.
		var p = Object.FindObjectOfType<PortraitGuiWindow>();
		var sb = new StringBuilder(p == null ? SiteScene.Describe() : "portrait: " + p.levelCounter.text + " | cash " + p.cashCounter.text + " | CC " + p.ccCounter.text + " | " + p.expCounter.text + "\n");
		// Windows are listed by name; the portrait is left out because the header already shows
		// its figures.
		foreach (GuiWindow w in Object.FindObjectsOfType<GuiWindow>().Where(w => w.activated && Shown(w) && !(w is PortraitGuiWindow)).OrderBy(w => w.name)) {
			List<Collider> on = InView(w.GetComponentsInChildren<Collider>().Where(c => c.enabled)).ToList();
			string texts = string.Join(" | ", InView(w.GetComponentsInChildren<TextMesh>()).Where(t => !on.Any(b => Covers(b, t))).Select(t => Clean(t.text)).Where(s => s != ""));
			string buttons = string.Join(" ", on.Select(c => c.name));
			// TrimEnd drops the trailing space of a window with no texts.
			sb.Append((w.name + ": " + texts).TrimEnd() + (buttons == "" ? "" : " [" + buttons + "]") + "\n");
		}
		return sb.ToString().TrimEnd();
	}
}
