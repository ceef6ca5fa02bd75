/*
 * Builds the main menu scene in code. It clears the panel list, always makes a new objectives
 * holder, sets up the garage floor, camera drift points and monitor, and puts MenuCameraControl
 * and MenuManager on the main camera. Every menu panel is animated and active, so screens are
 * switched through their Animators' isEnabled, and MenuManager gets a reference to each. Buttons
 * are lambdas calling MenuManager and the panels' components, with loop indexes copied so each
 * keeps its own value.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu scene: the objectives and Facebook holder, the camera with the menu's flow, and
/// the panels with their components and buttons.
/// </summary>
public static class MainMenuScene
{
	public static void Create()
	{
		Build.panels.Clear();

		// Unlike GameScene.Create, the holder is made without checking for an existing one.
		GameObject staticControl = new GameObject("StaticGameControl");
		staticControl.AddComponent<MissionControl>();
		staticControl.AddComponent<FacebookHelper>();

		// The garage: the car spot with a floor under it, the camera's drift points and the monitor.
		Build.Box("GarageFloor", null, new Vector3(0f, -0.5f, 0f), new Vector3(20f, 1f, 20f), "road", false);
		Transform[] animPoints = new Transform[3];
		for (int i = 0; i < animPoints.Length; i++) {
			// Three points 6 units apart at eye height: x -6, 0 and 6, turned 0, 30 and 60 degrees
			// about y.
			animPoints[i] = Build.Obj("MenuPoint" + (i + 1), null, new Vector3(-6f + 6f * i, 1.6f, -6f)).transform;
			animPoints[i].rotation = Quaternion.Euler(0f, 30f * i, 0f);
		}
		Transform monitor = Build.Obj("Monitor", null, new Vector3(8f, 1.5f, 4f)).transform;

		GameObject cam = Build.Obj("MainCamera", null, new Vector3(0f, 1.6f, -6f));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioSource>();
		cam.AddComponent<LensDirtiness>();
		// The menu camera loads the saved data and the ad config before the menu's first OnEnable.
		MenuCameraControl menuCam = cam.AddComponent<MenuCameraControl>();
		MenuManager menu = cam.AddComponent<MenuManager>();
		menuCam.carPrefabs = Prefabs.cars;
		menuCam.carIndexes = new int[] { 0, 1, 2 };
		menuCam.mainMenuAnimPoints = animPoints;
		menuCam.monitorLocation = monitor;
		// Both extra cameras sit at the origin with no parent.
		menuCam.uiCamera = Build.Camera("UICamera", null, Vector3.zero);
		menu.menuCanvasCamera = Build.Camera("MenuCanvasCamera", null, Vector3.zero).gameObject;

		Transform canvas = Build.Obj("MenuCanvas", null).transform;

		// Main menu.
		GameObject main = Build.Panel("MainMenuPanel", canvas, true, true);
		MainMenuPanelControl mainControl = main.AddComponent<MainMenuPanelControl>();
		menu.mainMenuPanel = main;

		// Car selection.
		GameObject selectCar = Build.Panel("SelectCarPanel", canvas, true, true);
		SelectCarMenuOperations selectCarOps = selectCar.AddComponent<SelectCarMenuOperations>();
		menu.selectCarMenuPanel = selectCar;
		// Adding CAR_COUNT - 1 steps back one car while keeping the sum non-negative for the
		// modulo: with 5 cars, index 0 becomes 4.
		Build.Button("PrevCar", selectCar.transform, () => ChangeCar(selectCarOps, Prefabs.CAR_COUNT - 1));
		Build.Button("NextCar", selectCar.transform, () => ChangeCar(selectCarOps, 1));
		// The shown car's upgrades (the game's upgrade screen isn't in this code): a button per item
		// in CarFeaturesControl's order, and a line of each item's level and price.
		Text upgrades = Build.Text("Upgrades", selectCar.transform, "");
		string[] items = { "Engine", "Nitro", "Turbo", "DiskCaliper", "WheelTire", "Suspension", "Composite", "Shield" };
		for (int i = 0; i < items.Length; i++) {
			// Copied per iteration so each lambda keeps its own item; capturing i would give every
			// button the loop's final value, 8.
			int item = i;
			Build.Button("Upgrade" + items[i], selectCar.transform, () => {
				// A new CarFeaturesControl is made from the shown car at each click, and both
				// arrays are indexed by the same number that inchUpgradeItem receives.
				CarFeaturesControl features = new CarFeaturesControl(MenuCar());
				// A buy takes the shown price; with too little credit, or at the cap, nothing changes.
				float[] levels = { features.engine, features.nitro, features.turbo, features.diskCaliper, features.wheelTire, features.suspension, features.composite, features.shield };
				int[] prices = { features.getEnginePrice(), features.getNitroPrice(), features.getTurboPrice(), features.getDiskCaliperPrice(),
					features.getWheelTirePrice(), features.getSuspensionPrice(), features.getCompositePrice(), features.getShieldPrice() };
				// The level must be strictly below the cap and credit at least the price: credit
				// 500 buys an item priced 500, leaving 0.
				if (levels[item] < features.maxItemVal && GameData.credit >= prices[item]) {
					GameData.addCredit(-prices[item]);
					features.inchUpgradeItem(item);
				}
				// The text is refreshed whether or not a buy happened.
				upgrades.text = UpgradeText(features);
			});
		}
		Build.Button("ShowUpgrades", selectCar.transform, () => upgrades.text = UpgradeText(new CarFeaturesControl(MenuCar())));
		Build.Button("SelectCar", selectCar.transform, () => menu.showSelectLocationMenu(selectCar));
		Build.Button("CarBack", selectCar.transform, () => menu.showMainMenu(selectCar));

		// Location list: the list screen and the monitor with one row per spawn point.
		GameObject locations = Build.Panel("SelectLocationPanel", canvas, true, true);
		menu.selectLocationMenuPanel = locations;
		Build.Button("LocationBack", locations.transform, () => menu.showSelectCarMenu(locations));

		GameObject eventInfo = Build.Panel("EventInfoPanel", canvas, true, true);
		EventInformationOperations info = EventInfo(eventInfo, menu);
		menu.selectEventInfoMonitorPanel = eventInfo;

		// One button per entry in LocationData.spawnPoints; all five arrays have that length, so
		// element i of each belongs to point i.
		GameObject monitorPanel = Build.Panel("LocationMonitorPanel", canvas, true, true);
		menu.selectLocationMonitorPanel = monitorPanel;
		locationMenuOperations loc = monitorPanel.AddComponent<locationMenuOperations>();
		loc.raceIcon = new Sprite("raceIcon");
		loc.timeTrialIcon = new Sprite("timeTrialIcon");
		loc.interceptorIcon = new Sprite("interceptorIcon");
		loc.freeRideIcon = new Sprite("freeRideIcon");
		loc.scrollRect = monitorPanel.AddComponent<ScrollRect>();
		int pointCount = LocationData.spawnPoints.Length;
		loc.titleTexts = new Text[pointCount];
		loc.diffTexts = new Text[pointCount];
		loc.icons = new Image[pointCount];
		loc.spawnPoints = new GameObject[pointCount];
		loc.newImage = new GameObject[pointCount];
		for (int i = 0; i < pointCount; i++) {
			int index = i;
			// MenuManager learns the choice first, then the event info panel is refreshed.
			Button point = Build.Button("Point" + i, monitorPanel.transform, () => {
				menu.selectLocation(index);
				info.refreshInfo();
			});
			loc.spawnPoints[i] = point.gameObject;
			loc.titleTexts[i] = Build.Text("PointTitle" + i, point.transform, "");
			loc.diffTexts[i] = Build.Text("PointDifficulty" + i, point.transform, "");
			loc.icons[i] = Build.Image("PointIcon" + i, point.transform);
			// The NEW marker is a child of the monitor panel, not of its button, and starts
			// inactive.
			loc.newImage[i] = Build.Text("PointNew" + i, monitorPanel.transform, "NEW").gameObject;
			loc.newImage[i].SetActive(false);
		}

		// Multiplayer: a quick match of the chosen type; the game waits there for the opponent.
		GameObject multi = Build.Panel("MultiplayerPanel", canvas, true, true);
		menu.multiplayerPanel = multi;
		Build.Text("MultiplayerTitle", multi.transform, "QUICK MATCH");
		MultiButton(multi, "MultiRace", menu, info, GameType.RACE, 0);
		MultiButton(multi, "MultiInterceptor", menu, info, GameType.INTERCEPTOR, 2);
		MultiButton(multi, "MultiFreeRide", menu, info, GameType.FREE_RIDE, 6);
		Build.Button("MultiCancel", multi.transform, () => {
			menu.cancelMultiplayer();
			menu.showSelectCarMenu(locations);
		});

		// Settings.
		GameObject settingsPanel = Build.Panel("SettingsPanel", canvas, true, true);
		// Here the settings builder gets the main panel and car selection, which the pause panel
		// in GameScene passes as null.
		SettingsMenuOperations settings = SettingsPanel.Create(settingsPanel, main, selectCarOps);
		menu.settingsMenuPanel = settingsPanel;

		// Store.
		GameObject storePanel = Build.Panel("StorePanel", canvas, true, true);
		StorePanelControl store = storePanel.AddComponent<StorePanelControl>();
		Transform s = storePanel.transform;
		store.buyText = Build.Text("BuyText", s, "");
		store.credit1PriceText = Build.Text("Credit1Price", s, "");
		store.credit2PriceText = Build.Text("Credit2Price", s, "");
		store.credit3PriceText = Build.Text("Credit3Price", s, "");
		store.credit4PriceText = Build.Text("Credit4Price", s, "");
		store.credit5PriceText = Build.Text("Credit5Price", s, "");
		store.credit6PriceText = Build.Text("Credit6Price", s, "");
		// Credit packs 0 to 3 get buttons; storeProccess 4 and 5 are the unlock-all and buy-all
		// cars purchases.
		for (int i = 0; i < 4; i++) {
			int type = i;
			Build.Button("BuyCredit" + (i + 1), s, () => store.storeProccess(type));
		}
		store.unlockButton = Build.Button("UnlockAllCars", s, () => store.storeProccess(4));
		store.buyButton = Build.Button("BuyAllCars", s, () => store.storeProccess(5));
		Build.Button("StoreClose", s, () => menu.closeDialog(storePanel));

		// Objectives: the dialog and the panel on the main menu.
		GameObject missionDialog = Build.Panel("ObjectivesDialog", canvas, true, true);
		MissionDialogControl mdc = missionDialog.AddComponent<MissionDialogControl>();
		mdc.titleText = Build.Text("ObjectivesTitle", missionDialog.transform, "");
		mdc.text1 = Build.Text("Objective1", missionDialog.transform, "");
		mdc.toggle1 = Build.Toggle("Objective1Done", missionDialog.transform);
		mdc.text2 = Build.Text("Objective2", missionDialog.transform, "");
		mdc.toggle2 = Build.Toggle("Objective2Done", missionDialog.transform);
		mdc.text3 = Build.Text("Objective3", missionDialog.transform, "");
		mdc.toggle3 = Build.Toggle("Objective3Done", missionDialog.transform);
		Build.Button("ObjectivesClose", missionDialog.transform, () => menu.closeDialog(missionDialog));

		// A plain child of the main menu panel, not a listed panel, so Commands.Show prints its
		// texts and toggles under MainMenuPanel.
		GameObject missionPanel = Build.Obj("MissionPanel", main.transform);
		MissionPanelOperations mpo = missionPanel.AddComponent<MissionPanelOperations>();
		mpo.titleText = Build.Text("MissionTitle", missionPanel.transform, "");
		mpo.task1Text = Build.Text("Task1", missionPanel.transform, "");
		mpo.task1Toggle = Build.Toggle("Task1Done", missionPanel.transform);
		mpo.task2Text = Build.Text("Task2", missionPanel.transform, "");
		mpo.task2Toggle = Build.Toggle("Task2Done", missionPanel.transform);
		mpo.task3Text = Build.Text("Task3", missionPanel.transform, "");
		mpo.task3Toggle = Build.Toggle("Task3Done", missionPanel.transform);

		// The main menu's buttons.
		Transform m = main.transform;
		// Game mode 0 is set for Play and 1 for Multiplayer before the next screen opens.
		Build.Button("Play", m, () => {
			menu.setGameMode(0);
			menu.showSelectCarMenu(main);
		});
		Build.Button("Multiplayer", m, () => {
			menu.setGameMode(1);
			mainControl.startMultiplayer();
		});
		Build.Button("Settings", m, () => {
			menu.showSettingsMenu(main);
			settings.load();
		});
		Build.Button("Store", m, () => {
			// The store is shown through its Animator directly, not through MenuManager, and its
			// prices load after it is shown.
			Build.Show(storePanel, true);
			store.loadPrices();
		});
		Build.Button("Objectives", m, mdc.load);
		Build.Button("Leaderboards", m, mainControl.showLeaderboards);
		Build.Button("Achievements", m, mainControl.showAchievements);

		GameObject quit = Build.Panel("QuitDialog", canvas, true, true);
		menu.quitApplicationDialog = quit;
		Build.Text("QuitMessage", quit.transform, "Do you want to quit?");
		Build.Button("QuitYes", quit.transform, menu.quitApplication);
		Build.Button("QuitNo", quit.transform, () => menu.closeDialog(quit));
		// Quit only shows the confirmation dialog; QuitYes is what calls quitApplication.
		Build.Button("Quit", m, () => Build.Show(quit, true));

		menu.fbLikeButton = Build.Button("FacebookLike", canvas, menu.likeFacebook).gameObject;
		// Not a panel, but listed so Commands.Show reports the like button on its own line.
		Build.panels.Add(menu.fbLikeButton);

		GameObject msgBox = Build.Panel("MessageBox", canvas, true, true);
		menu.msgBox = msgBox;
		menu.msgBoxTitleText = Build.Text("MessageTitle", msgBox.transform, "");
		menu.msgBoxDescText = Build.Text("MessageText", msgBox.transform, "");
		Build.Button("MessageOk", msgBox.transform, () => menu.closeDialog(msgBox));

		GameObject rate = Build.Panel("RateDialog", canvas, true, true);
		menuCam.rateDialog = rate;
		Build.Text("RateMessage", rate.transform, "Do you like the game? Rate it!");
		Build.Button("Rate", rate.transform, menuCam.rate);
		Build.Button("RemindLater", rate.transform, menuCam.remindmelater);
		Build.Button("NoThanks", rate.transform, menuCam.noThanks);

		GameObject daily = Build.Obj("DailyReward", canvas);
		DailyRewardControl drc = daily.AddComponent<DailyRewardControl>();
		// A plain panel that starts inactive, so its OK button hides it with SetActive rather than
		// an Animator.
		drc.content = Build.Panel("DailyRewardPanel", daily.transform, false, false);
		drc.dailyTitle = Build.Text("DailyTitle", drc.content.transform, "DAILY REWARD");
		drc.monthlyTitle = Build.Text("MonthlyTitle", drc.content.transform, "MONTHLY REWARD");
		drc.creditText = Build.Text("DailyCredit", drc.content.transform, "");
		Build.Button("DailyRewardOk", drc.content.transform, () => drc.content.SetActive(false));
	}

	/// <summary>
	/// The car shown on the car spot (the one of the chosen index; a replaced one lingers until the
	/// frame ends).
	/// </summary>
	static BaseCarControl MenuCar()
	{
		// FindObjectsOfType's order decides between a lingering car and its replacement; null
		// comes back if no car has the index.
		foreach (BaseCarControl car in Object.FindObjectsOfType<BaseCarControl>()) {
			if (car.carId == GameData.CURRENT_CAR_INDEX) {
				return car;
			}
		}
		return null;
	}

	static void ChangeCar(SelectCarMenuOperations ops, int step)
	{
		// The modulo keeps the index within 0 to CAR_COUNT - 1 for the non-negative steps the
		// buttons pass.
		GameData.CURRENT_CAR_INDEX = (GameData.CURRENT_CAR_INDEX + step) % Prefabs.CAR_COUNT;
		ops.changeCar();
	}

	static string UpgradeText(CarFeaturesControl f)
	{
		// All eight items on one line, each level with one decimal and its price in brackets, e.g.
		// "engine 2.0 (1500)"; invariant culture keeps the decimal point a dot.
		return string.Format(System.Globalization.CultureInfo.InvariantCulture,
			"car " + GameData.CURRENT_CAR_INDEX + ": engine {0:0.0} ({1}) nitro {2:0.0} ({3}) turbo {4:0.0} ({5}) disk {6:0.0} ({7}) tire {8:0.0} ({9}) suspension {10:0.0} ({11}) composite {12:0.0} ({13}) shield {14:0.0} ({15})",
			f.engine, f.getEnginePrice(), f.nitro, f.getNitroPrice(), f.turbo, f.getTurboPrice(), f.diskCaliper, f.getDiskCaliperPrice(),
			f.wheelTire, f.getWheelTirePrice(), f.suspension, f.getSuspensionPrice(), f.composite, f.getCompositePrice(), f.shield, f.getShieldPrice());
	}

	/// <summary>
	/// Fills EventInformationOperations with the four event-type images, the event texts and an
	/// earnings block. Only the first reward pair sits inside rewardPanel1; the other two are
	/// direct children of the earnings block.
	/// </summary>
	static EventInformationOperations EventInfo(GameObject panel, MenuManager menu)
	{
		Transform p = panel.transform;
		EventInformationOperations info = panel.AddComponent<EventInformationOperations>();
		info.raceImage = new Sprite("raceImage");
		info.timeImage = new Sprite("timeImage");
		info.interImage = new Sprite("interImage");
		info.freeImage = new Sprite("freeImage");
		info.eventImage = Build.Image("EventImage", p);
		info.TitleText = Build.Text("EventTitle", p, "");
		info.descText = Build.Text("EventDescription", p, "");
		info.distanceText = Build.Text("EventDistance", p, "");
		info.diffText = Build.Text("EventDifficulty", p, "");
		info.earningPanel = Build.Obj("EarningPanel", p);
		Transform e = info.earningPanel.transform;
		info.rewardPanel1 = Build.Obj("RewardPanel1", e);
		info.rewardText1 = Build.Text("RewardText1", info.rewardPanel1.transform, "");
		info.earningText1 = Build.Text("EarningText1", info.rewardPanel1.transform, "");
		info.rewardText2 = Build.Text("RewardText2", e, "");
		info.earningText2 = Build.Text("EarningText2", e, "");
		info.rewardText3 = Build.Text("RewardText3", e, "");
		info.earningText3 = Build.Text("EarningText3", e, "");
		Build.Button("StartEvent", p, menu.startGame);
		Build.Button("CancelEvent", p, menu.cancelEventInfo);
		return info;
	}

	static void MultiButton(GameObject panel, string name, MenuManager menu, EventInformationOperations info, GameType type, int spawnIndex)
	{
		Build.Button(name, panel.transform, () => {
			// Every quick match is set to easy difficulty whatever was chosen before, and
			// startQuickMatch is called before startGame.
			GameData.SPAWN_INDEX = spawnIndex;
			GameData.CURRENT_GAME_TYPE = type;
			GameData.CURRENT_GAME_DIFICULTY = GameDifficulty.EASY;
			// The rewards and target times, as choosing the point sets them.
			info.refreshInfo();
			MultiPlayerHelper.startQuickMatch();
			menu.startGame();
		});
	}
}
