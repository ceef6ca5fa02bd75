/*
 * Builds the game scene in code. It clears the panel list, makes the long-lived objectives holder
 * only if no earlier scene left one, and lays out the road network and roadside triggers. It then
 * adds the AI manager, the main camera carrying CameraControl with the car prefabs, and the light,
 * map, mirror and sound objects. The canvas panels are plain and start inactive, so they are
 * switched by SetActive; the game-over panel is built first because the in-game and pause panels
 * wire buttons to its gotoMainMenu.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene: the road network with its route manager, the camera that runs the event, the
/// AI manager, the world's lights and cameras, a few roadside objects and the panels of each state.
/// </summary>
public static class GameScene
{
	public static void Create()
	{
		// Clearing first keeps the previous scene's panels out of the list that Commands.Show
		// walks.
		Build.panels.Clear();

		// The menu's objectives and Facebook holder lives on between scenes; a game started on its
		// own gets one here.
		if (GameObject.Find("StaticGameControl") == null) {
			GameObject staticControl = new GameObject("StaticGameControl");
			staticControl.AddComponent<MissionControl>();
			staticControl.AddComponent<FacebookHelper>();
		}

		// RoadNetwork.Create returns the route manager, which receives the checkpoint and finish
		// prefabs here; Roadside then places its objects on the roads just built.
		RouteManager routeManager = RoadNetwork.Create();
		routeManager.checkPointPrefab = Prefabs.checkPoint;
		routeManager.finishPointPrefab = Prefabs.finishPoint;
		Roadside();

		new GameObject("IAManagerObj").AddComponent<IAManager>();

		// The main camera starts 3 units up and 8 back from the origin; the avatar camera is its
		// child at the same world position, so it moves with it.
		GameObject cam = Build.Obj("MainCamera", null, new Vector3(0f, 3f, -8f));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		CameraMotionEffectControl effects = cam.AddComponent<CameraMotionEffectControl>();
		effects.avatarCamera = Build.Camera("AvatarCamera", cam.transform, cam.transform.position);
		effects.roadShakeIntensity = 0.001f;
		CameraControl control = cam.AddComponent<CameraControl>();
		control.carPrefabs = Prefabs.cars;
		control.rivalPrefab = Prefabs.rival;
		control.policePrefab = Prefabs.police;

		new GameObject("TrafficLight").AddComponent<TrafficLightControl>();
		// The map camera sits 150 units above the origin with an orthographic projection.
		GameObject map = Build.Obj("MapCamera", null, new Vector3(0f, 150f, 0f));
		map.AddComponent<Camera>().orthographic = true;
		map.AddComponent<MapCameraControl>();
		GameObject light = Build.Obj("LightSource", null, new Vector3(0f, 10f, 0f));
		light.AddComponent<Light>();
		light.AddComponent<LightSourceControl>().zOffset = -5f;
		GameObject mirror = Build.Obj("MirrorCamera", null);
		// The Camera created here is the same one handed to InvertCameraControl.
		mirror.AddComponent<InvertCameraControl>().camera = mirror.AddComponent<Camera>();
		new GameObject("BgSoundManager").AddComponent<BgSoundManager>();

		Transform canvas = Build.Obj("GameCanvas", null).transform;
		// Built before the other panels so gameOverControl exists for the pause and abort buttons;
		// it becomes CameraControl's game-over panel further down.
		GameObject gameOver = Build.Panel("GameOverPanel", canvas, false, false);
		GamOverPanelControl gameOverControl = GameOver(gameOver);
		control.readyPanel = Build.Panel("ReadyPanel", canvas, false, false);
		Ready(control.readyPanel, control);
		control.inGamePanel = Build.Panel("InGamePanel", canvas, false, false);
		InGame(control.inGamePanel, gameOverControl);
		control.pausePanel = Build.Panel("PausePanel", canvas, false, false);
		GameObject pauseSettings = Build.Obj("PauseSettings", control.pausePanel.transform);
		// The pause panel's settings get null where MainMenuScene passes the main menu panel and
		// car selection.
		SettingsMenuOperations settings = SettingsPanel.Create(pauseSettings, null, null);
		Build.Button("Resume", control.pausePanel.transform, () => {
			settings.saveQuery();
			control.resumeGame();
		});
		Build.Button("PauseMainMenu", control.pausePanel.transform, gameOverControl.gotoMainMenu);
		control.gameoverPreparePanel = Build.Panel("ResultPanel", canvas, false, false);
		Result(control.gameoverPreparePanel, control);
		control.gameoverPanel = gameOver;
		// The countdown is a bare Text, not a Build.Panel, so it is listed by hand for
		// Commands.Show; it starts inactive.
		control.countdownText = Build.Text("Countdown", canvas, "");
		control.countdownText.gameObject.SetActive(false);
		Build.panels.Add(control.countdownText.gameObject);
	}

	/// <summary>
	/// Along the first road (node 1 to node 2, where routes 0, 2 and 6 start): a parked car with its
	/// near-miss zone, a destructable barrier, a trap on the left lane, and a tunnel on road 2. The
	/// triggers sit on "Ignore Raycast", away from the AI's rays.
	/// </summary>
	static void Roadside()
	{
		Transform root = Build.Obj("Roadside", null).transform;
		// The parked car is a solid collider on the vehicle layer, 1.8 wide and 4 long, at x 3.5
		// and z 120.
		BoxCollider parked = Build.Box("ParkedCar", root, new Vector3(3.5f, 1f, 120f), new Vector3(1.8f, 1.4f, 4f), "vehicle", false);
		parked.gameObject.layer = LayerMask.NameToLayer("vehicle");
		// The near-miss zone is a child at the car's position, 7 by 8 against the car's 1.8 by 4,
		// so it reaches 2.6 units past each side and 2 past each end.
		BoxCollider[] triggers = {
			Build.Box("NearMissZone", parked.transform, parked.transform.position, new Vector3(7f, 2f, 8f), "vehicle", true),
			Build.Box("Barrier", root, new Vector3(-4f, 0.5f, 200f), new Vector3(2f, 1f, 1f), "destructable", true),
			Build.Box("Trap", root, new Vector3(-3f, 0.5f, 300f), new Vector3(3f, 1f, 2f), "kapan", true),
			Build.Box("Tunnel", root, new Vector3(0f, 4f, 600f), new Vector3(14f, 8f, 100f), "insideArea", true)
		};
		foreach (BoxCollider trigger in triggers) {
			// All four triggers change layer here; the parked car keeps its vehicle layer.
			trigger.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
		}
	}

	/// <summary>
	/// Fills GameReadyPanelOperations with a title, an earnings block of three reward and earning
	/// text pairs plus star and credit images for the second and third, and a multiplayer block
	/// with the opponent name, a waiting message and a leave button. StartRace sits outside both
	/// blocks and calls CameraControl.showRaceArea.
	/// </summary>
	static void Ready(GameObject panel, CameraControl control)
	{
		Transform p = panel.transform;
		GameReadyPanelOperations ready = panel.AddComponent<GameReadyPanelOperations>();
		ready.TitleText = Build.Text("ReadyTitle", p, "");
		ready.earningPanel = Build.Obj("ReadyEarnings", p);
		Transform e = ready.earningPanel.transform;
		ready.rewardText1 = Build.Text("ReadyReward1", e, "");
		ready.earningText1 = Build.Text("ReadyEarning1", e, "");
		ready.rewardText2 = Build.Text("ReadyReward2", e, "");
		ready.earningText2 = Build.Text("ReadyEarning2", e, "");
		ready.rewardText3 = Build.Text("ReadyReward3", e, "");
		ready.earningText3 = Build.Text("ReadyEarning3", e, "");
		ready.star2Img = Build.Image("Star2", e).gameObject;
		ready.star3Img = Build.Image("Star3", e).gameObject;
		ready.credit2Img = Build.Image("Credit2", e).gameObject;
		ready.credit3Img = Build.Image("Credit3", e).gameObject;
		ready.multiPanel = Build.Obj("ReadyMultiPanel", p);
		ready.opponentNameDesc = Build.Text("OpponentName", ready.multiPanel.transform, "");
		ready.multiDescText = Build.Text("MultiDesc", ready.multiPanel.transform, "WAITING FOR AN OPPONENT...");
		Build.Button("LeaveMatch", ready.multiPanel.transform, ready.leaveMatch);
		Build.Button("StartRace", p, control.showRaceArea);
	}

	/// <summary>
	/// Fills InGamePanelOperations with the HUD texts and gauges, the input panel whose
	/// InputPanelControl the press command drives, two notice objects, and the help and abort
	/// dialogs. Only the two dialogs are listed panels, so Commands.Show reports them apart from
	/// InGamePanel.
	/// </summary>
	static void InGame(GameObject panel, GamOverPanelControl gameOverControl)
	{
		Transform p = panel.transform;
		InGamePanelOperations ig = panel.AddComponent<InGamePanelOperations>();
		ig.gauageImage = Build.Image("RpmGauge", p);
		ig.nitroImage = Build.Image("NitroGauge", p);
		ig.speedText = Build.Text("Speed", p, "");
		ig.metricText = Build.Text("SpeedUnit", p, "");
		ig.gearText = Build.Text("Gear", p, "");
		ig.distanceText = Build.Text("Distance", p, "");
		ig.cashText = Build.Text("Cash", p, "");
		ig.timePanel = Build.Obj("TimePanel", p);
		ig.targetTimeText = Build.Text("TargetTime", ig.timePanel.transform, "");
		ig.currentTimeText = Build.Text("CurrentTime", ig.timePanel.transform, "");
		ig.raceInfoPanel = Build.Obj("RaceInfoPanel", p);
		ig.raceInfoText = Build.Text("RaceInfo", ig.raceInfoPanel.transform, "");

		ig.inputPanel = Build.Obj("InputPanel", p);
		InputPanelControl input = ig.inputPanel.AddComponent<InputPanelControl>();
		input.touchPanel = Build.Obj("TouchControls", ig.inputPanel.transform);
		input.tiltPanel = Build.Obj("TiltControls", ig.inputPanel.transform);

		ig.eventDesc = Build.Obj("EventNotice", p);
		// Each notice has its own Animator, so Commands treats it as hidden unless that Animator's
		// isEnabled is on.
		ig.eventDesc.AddComponent<Animator>();
		ig.eventDesc.AddComponent<EventDescControl>();
		ig.eventDesc.AddComponent<NoticeAnimation>();
		ig.eventText = Build.Text("EventText", ig.eventDesc.transform, "");
		ig.missionDesc = Build.Obj("ObjectiveNotice", p);
		ig.missionDesc.AddComponent<Animator>();
		ig.missionDesc.AddComponent<EventDescControl>();
		ig.missionDesc.AddComponent<NoticeAnimation>();
		ig.missionText = Build.Text("ObjectiveText", ig.missionDesc.transform, "");

		ig.helpPanel = Build.Panel("HelpPanel", p, false, false);
		HelpPanelControl help = ig.helpPanel.AddComponent<HelpPanelControl>();
		help.tiltHandBrake = Build.Text("TiltHandbrakeHelp", ig.helpPanel.transform, "Tilt to steer; touch the screen's lower left for the handbrake.").gameObject;
		help.touchHandBrake = Build.Text("TouchHandbrakeHelp", ig.helpPanel.transform, "Steer with the arrows; the middle button is the handbrake.").gameObject;
		Build.Button("HelpClose", ig.helpPanel.transform, ig.closeHelpPanel);

		// AbortNo closes the dialog by SetActive(false); AbortYes leaves through the game-over
		// panel's gotoMainMenu.
		ig.abortMultiPanel = Build.Panel("AbortMultiPanel", p, false, false);
		Build.Text("AbortMessage", ig.abortMultiPanel.transform, "Leave the match?");
		Build.Button("AbortYes", ig.abortMultiPanel.transform, gameOverControl.gotoMainMenu);
		Build.Button("AbortNo", ig.abortMultiPanel.transform, () => ig.abortMultiPanel.SetActive(false));

		ig.mirror = Build.Obj("Mirror", p);
		ig.pauseForSingleImg = new Sprite("pauseIcon");
		ig.pauseForMultiImg = new Sprite("leaveIcon");
		ig.pauseButtonImg = Build.Image("PauseIcon", p);
		Build.Button("Pause", p, ig.pauseGame);
		Build.Button("ChangeCamera", p, ig.changeCameraPosition);
		// The HUD camera is made at the scene root, not under the panel.
		ig.inGameCamera = Build.Camera("HudCamera", null, Vector3.zero);
	}

	/// <summary>
	/// Fills GameoverPreparePanelOperations with an event-result block (star, result, prize and
	/// winner) and a free-ride block; Continue calls CameraControl.showGameOver.
	/// </summary>
	static void Result(GameObject panel, CameraControl control)
	{
		Transform p = panel.transform;
		GameoverPreparePanelOperations result = panel.AddComponent<GameoverPreparePanelOperations>();
		result.eventPanel = Build.Obj("EventResult", p);
		Transform e = result.eventPanel.transform;
		result.starImage = Build.Image("Star", e);
		result.resultText = Build.Text("Result", e, "");
		result.priceText = Build.Text("Prize", e, "");
		result.winnerText = Build.Text("Winner", e, "");
		result.freeRidePanel = Build.Obj("FreeRideResult", p);
		result.freeRideTitleText = Build.Text("FreeRideTitle", result.freeRidePanel.transform, "FREE RIDE");
		Build.Button("Continue", p, control.showGameOver);
	}

	/// <summary>
	/// Fills GamOverPanelControl with six statistic rows and an earned-cash row, each made by Row,
	/// plus a level-up block with its own Animator, best-score, social and reward blocks, and
	/// restart and main-menu buttons whose label texts are children of the buttons.
	/// </summary>
	static GamOverPanelControl GameOver(GameObject panel)
	{
		Transform p = panel.transform;
		GamOverPanelControl g = panel.AddComponent<GamOverPanelControl>();
		g.IstatisticPanel = Build.Obj("Statistics", p);
		Transform st = g.IstatisticPanel.transform;
		g.distanceObj = Row("DistanceRow", st, "Distance", out g.distanceText);
		g.distanceHighSpeedObj = Row("HighSpeedRow", st, "High speed", out g.distanceHighSpeedText);
		g.driftObj = Row("DriftRow", st, "Drift", out g.driftText);
		g.nearMissObj = Row("NearMissRow", st, "Near miss", out g.nearMissText);
		g.escapeCopObj = Row("EscapeCopRow", st, "Escaped cops", out g.escapeCopText);
		g.jumpObj = Row("JumpRow", st, "Jumps", out g.jumpText);
		g.cashPanel = Build.Obj("CashPanel", p);
		g.cashPanelObj = Row("EarnedCashRow", g.cashPanel.transform, "Earned", out g.earnedCashText);
		g.levelUpPanel = Build.Obj("LevelUpPanel", p);
		g.levelUpPanel.AddComponent<Animator>();
		Build.Text("LevelUpTitle", g.levelUpPanel.transform, "LEVEL UP");
		g.levelText = Build.Text("Level", g.levelUpPanel.transform, "");
		Build.Button("LevelUpContinue", g.levelUpPanel.transform, g.displayEarnings);
		g.bestScorePanel = Build.Obj("BestScorePanel", p);
		Build.Text("BestScore", g.bestScorePanel.transform, "NEW BEST SCORE");
		g.socialPanel = Build.Obj("SocialPanel", p);
		Build.Button("Leaderboard", g.socialPanel.transform, g.showLeaderboard);
		Build.Button("ShareFacebook", g.socialPanel.transform, g.shareOnFacebook);
		g.supriseBox = Build.Button("SurpriseBox", p, g.showKiip).gameObject;
		g.kiipRewardPanel = Build.Obj("KiipRewardPanel", p);
		Build.Text("KiipReward", g.kiipRewardPanel.transform, "No reward today: you earned 1.000 credit instead.");
		Build.Button("KiipClose", g.kiipRewardPanel.transform, g.closePanel);
		g.restartBtnText = Build.Text("RestartText", Build.Button("Restart", p, g.restartGame).transform, "");
		g.mainMenuBtnText = Build.Text("MainMenuText", Build.Button("MainMenu", p, g.gotoMainMenu).transform, "");
		// These blocks are hidden only after all their children are built; the best-score panel
		// and surprise box stay active.
		foreach (GameObject go in new GameObject[] { g.IstatisticPanel, g.cashPanel, g.levelUpPanel, g.socialPanel, g.kiipRewardPanel }) {
			go.SetActive(false);
		}
		return g;
	}

	/// <summary>
	/// A statistics row that the game-over panel shows through its Animator.
	/// </summary>
	static GameObject Row(string name, Transform parent, string label, out Text value)
	{
		GameObject row = Build.Obj(name, parent);
		row.AddComponent<Animator>();
		Build.Text(name + "Label", row.transform, label);
		value = Build.Text(name + "Value", row.transform, "");
		return row;
	}
}
