using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game scene, played through the player's commands.
/// </summary>
public class GameJobTests : GameTest
{
	// The event as the event info screen leaves it, then the game scene.
	void StartEvent(GameType type, int spawn, bool helpShown)
	{
		PlayerCarController.nitroFuelVal = 1f;
		PlayerPrefs.SetInt("IsHelpShowed", helpShown ? 1 : 0);
		LoadEvent(type, spawn);
	}

	// The menu's upgrade reaches the car; route, finish, rivals and police by mode; the
	// ready panel; the countdown to PLAY.
	[Fact]
	public void PreparingAnEvent_PlacesTheCarsByModeAndCountsDownToPlay()
	{
		Load(GameScenes.MAINMENU);
		Run("click DailyRewardOk", "click Play", "click UpgradeEngine", "click SelectCar", "frames 80", "click Point0", "click StartEvent", "frames 3");

		Assert.Equal(GameState.PREPARETOPLAY, GameData.CURRENT_GAME_STATE);
		BaseCarControl player = Car("Player");
		Assert.Equal(0.41f, player.acceUpgrade, 3);
		Assert.Equal(Vector3.zero, player.transform.position);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("rival").Length);
		Assert.Single(GameObject.FindGameObjectsWithTag("police"));
		// Route 0 runs from node 1 to node 6 at (300, 0, 850).
		Assert.True(Vector3.Distance(GameObject.FindGameObjectWithTag("finishPoint").transform.position, new Vector3(300f, 0f, 850f)) < 15f);
		Assert.Contains("[ReadyPanel] RACE | 1st | 1000 | 2nd | 500 | 3rd | 250", Run("show"));

		Run("click StartRace", "frames 1");
		Assert.Contains("[Countdown] 3", Run("show"));
		Run("frames 50");
		Assert.Contains("[Countdown] 2", Run("show"));
		Run("frames 50");
		Assert.Contains("[Countdown] 1", Run("show"));
		Assert.Equal(GameState.READYTOPLAY, GameData.CURRENT_GAME_STATE);
		Run("frames 50");
		string shown = Run("show");
		Assert.Contains("[Countdown] GO", shown);
		Assert.Contains("[InGamePanel]", shown);
		Assert.Equal(GameState.PLAY, GameData.CURRENT_GAME_STATE);

		// The place by the distance to the finish: first near it, last far behind the rivals.
		Run("call Car0(Clone) Transform set_position 300,0,790", "frames 1");
		Assert.Equal(1, GameIstatistics.racePosition);
		Run("call Car0(Clone) Transform set_position 0,0,-50", "frames 1");
		Assert.Equal(4, GameIstatistics.racePosition);

		// A time trial brings the police only, an interceptor the target and the police.
		StartEvent(GameType.TIMETRIAL, 1, true);
		Assert.Empty(GameObject.FindGameObjectsWithTag("rival"));
		Assert.Single(GameObject.FindGameObjectsWithTag("police"));
		Assert.Contains("[ReadyPanel] TIME TRIAL | 01:00 | 1000 | 01:15 | 500 | 01:30 | 250", Run("show"));
		StartEvent(GameType.INTERCEPTOR, 2, true);
		Assert.Single(GameObject.FindGameObjectsWithTag("rival"));
		Assert.Single(GameObject.FindGameObjectsWithTag("police"));
	}

	// The on-screen buttons with the double-tap nitro, tilt steering and the HUD.
	[Fact]
	public void Driving_TouchButtonsDoubleTapNitroTiltAndHud()
	{
		StartEvent(GameType.TIMETRIAL, 1, true);
		Run("click StartRace", "frames 160", "press ACCE 25");
		BaseCarControl car = Car("Player");
		Assert.True(car.transform.position.z > 0.2f);

		// Re-pressed at once: nitro burns fuel; re-pressed after 0.3 s: no nitro, the tank refills.
		float fuel = PlayerCarController.nitroFuelVal;
		Run("press ACCE 5");
		Assert.True(PlayerCarController.nitroFuelVal < fuel);
		fuel = PlayerCarController.nitroFuelVal;
		Run("frames 15", "press ACCE 10");
		Assert.True(PlayerCarController.nitroFuelVal > fuel);
		Assert.Equal(PlayerCarController.nitroFuelVal * 0.5f, Find<Image>("NitroGauge").fillAmount);

		// Tilting right turns the car right.
		Run("tilt 0.05", "press ACCE 20", "tilt 0");
		float heading = car.transform.eulerAngles.y;
		Assert.True(heading > 2f && heading < 90f, "heading " + heading);

		Run("frames 10");
		Assert.NotEqual("0", TextOf("Speed"));
		Assert.Equal("km/h", TextOf("SpeedUnit"));
		Assert.Equal("1", TextOf("Gear"));
		Assert.EndsWith(" m", TextOf("Distance"));
		Assert.Equal("01:00", TextOf("TargetTime"));
		Assert.StartsWith("00:0", TextOf("CurrentTime"));
		Assert.Equal(GameIstatistics.getEarnedCash().ToString(), TextOf("Cash"));
	}

	// The keyboard, camera views, the help panel once, pause in single and the abort
	// panel in multiplayer, whose yes leaves for the main menu as the game-over's button does.
	[Fact]
	public void Driving_KeyboardViewsHelpOncePauseAndAbort()
	{
		StartEvent(GameType.TIMETRIAL, 1, false);
		Run("click StartRace", "frames 160");
		BaseCarControl car = Car("Player");

		// View 1 is the driver's seat; five presses come back to the view behind.
		Transform cam = GameObject.FindGameObjectWithTag("MainCamera").transform;
		Run("click ChangeCamera", "frames 1");
		Assert.True(Vector3.Distance(cam.position, car.transform.position) < 2f);
		Run("click ChangeCamera", "click ChangeCamera", "click ChangeCamera", "click ChangeCamera", "frames 1");
		Assert.Equal(0, GameData.CURRENT_CAMERA_POSITON);
		Assert.True(Vector3.Distance(cam.position, car.transform.position) > 5f);

		Run("frames 60");
		Assert.Contains("[HelpPanel]", Run("show"));
		Assert.Equal(0f, Time.timeScale);
		Run("click HelpClose", "key W 100");
		Assert.True(car.transform.position.z > 20f);
		Run("key W+D 4");
		Assert.InRange(car.transform.eulerAngles.y, 2f, 180f);
		// The handbrake at speed drifts: smoke and skid marks on the road.
		Run("press HANDBRAKE 5");
		Assert.True(CarDriftEffectControl.isDrifting);
		Assert.True(car.GetComponent<PlayerCarController>().wheels[2].skidMark.activeSelf);
		// Pulled again while the grip comes back, the handbrake keeps the lateral drag halved.
		Run("frames 2", "press HANDBRAKE 5");
		object drag = typeof(PlayerCarController).GetField("dragMultiplier", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(car.GetComponent<PlayerCarController>());
		Assert.Equal(1f, ((Vector3)drag).x);

		Run("click Pause", "frames 1");
		Assert.Equal(GameState.PAUSE, GameData.CURRENT_GAME_STATE);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("[PausePanel]", Run("show"));
		Run("click Resume", "frames 1");
		Assert.Equal(GameState.PLAY, GameData.CURRENT_GAME_STATE);
		Assert.Equal(1f, Time.timeScale);

		// The help shows once per install.
		StartEvent(GameType.TIMETRIAL, 1, PlayerPrefs.GetInt("IsHelpShowed") == 1);
		Run("click StartRace", "frames 250");
		Assert.DoesNotContain("[HelpPanel]", Run("show"));

		// In multiplayer the pause button asks to leave the match and the game runs on.
		GameData.CURRENT_GAME_MODE = GameMode.MULTI;
		StartEvent(GameType.RACE, 0, true);
		Run("click StartRace", "frames 160", "click Pause", "frames 1");
		Assert.Equal(GameState.PLAY, GameData.CURRENT_GAME_STATE);
		Assert.Contains("[AbortMultiPanel] Leave the match?", Run("show"));
		Run("click AbortNo");
		Assert.DoesNotContain("[AbortMultiPanel]", Run("show"));
		int left = LogCount("[pgs] leaveRoom");
		Run("click Pause", "click AbortYes", "frames 3");
		Assert.Equal(left + 1, LogCount("[pgs] leaveRoom"));
		Assert.Equal(GameScenes.MAINMENU, GameData.GetCurrentScene());
		Assert.Equal(GameState.SELECTCAR, GameData.CURRENT_GAME_STATE);
	}

	// Rivals drive the route, the police chase the player and drop out 400 m behind (an
	// escape) and another comes, the interceptor's target roams and escapes 800 m away; rays
	// steer round cars.
	[Fact]
	public void AI_ChaseDropOutRouteRoamAndRays()
	{
		Random.InitState(1);
		PlayerPrefs.SetInt("ESCAPE_COP_LEVEL", 1);
		// Route 4 leaves node 6 (300, 850) westward for node 5.
		StartEvent(GameType.RACE, 4, true);
		Run("click StartRace", "frames 560");
		foreach (GameObject rival in GameObject.FindGameObjectsWithTag("rival")) {
			Assert.True(rival.transform.position.x < 260f && rival.transform.position.z > 800f, "rival at " + rival.transform.position);
		}
		PoliceControl police = Object.FindObjectOfType<PoliceControl>();
		Assert.True(police.isActiveTracking);

		Run("call Car0(Clone) Transform set_position 0,0,400", "frames 60");
		Assert.Equal(1, GameIstatistics.escapeCopCount);
		Assert.Equal(1, PoliceControl.currentActivePoliceCount);
		GameObject[] cops = GameObject.FindGameObjectsWithTag("police");
		Assert.Single(cops);
		Assert.True(Vector3.Distance(cops[0].transform.position, new Vector3(0f, 0f, 400f)) < 30f, "police at " + cops[0].transform.position);
		Assert.Contains("ESCAPED FROM COP : 1", Run("show"));
		// Three escapes in one game complete the objective's second level (3).
		MissionControl.GameTaskList[0].type = GameTaskTypes.ESCAPE_COP;
		MissionControl.GameTaskList[0].isFinished = false;
		Run("call Car0(Clone) Transform set_position 300,0,850", "frames 60", "call Car0(Clone) Transform set_position 0,0,400", "frames 60");
		Assert.Equal(3, GameIstatistics.escapeCopCount);
		GameData.CURRENT_GAME_STATE = GameState.GAMOVERPREPARE;
		Run("frames 2");
		Assert.True(MissionControl.GameTaskList[0].isFinished);

		// The target starts 40 m up the road from node 1 and drives on along the roads.
		StartEvent(GameType.INTERCEPTOR, 2, true);
		Run("click StartRace", "frames 400");
		Vector3 target = GameObject.FindGameObjectWithTag("rival").transform.position;
		Assert.True(target.z > 55f, "target at " + target);
		Run("call Car0(Clone) Transform set_position 300,0,850", "frames 60");
		Assert.True(GameIstatistics.rivalEscaped);
		Assert.Contains("[ResultPanel] RIVAL ESCAPED | 0", Run("show"));

		// The rivals on the start grid of route 0 pass the parked car at (3.5, 120) by steering
		// away from it.
		StartEvent(GameType.RACE, 0, true);
		Run("click StartRace", "frames 160");
		float angle = 0f;
		for (int i = 0; i < 600; i++) {
			Run("frames 1");
			foreach (RivalControl rival in Object.FindObjectsOfType<RivalControl>()) {
				if (rival.transform.position.z > 95f && rival.transform.position.z < 120f) {
					angle = Mathf.Min(angle, rival.hitAngle);
				}
			}
		}
		Assert.True(angle < 0f);
	}

	// A near miss and a crash: counts, damage by rule, crash sound and the notices; the
	// camera's effects stay off once stopped.
	[Fact]
	public void Crashes_NearMissHitDamageSoundAndNotices()
	{
		// A time trial from spawn 0 drives up the road past the parked car at (3.5, 120).
		StartEvent(GameType.TIMETRIAL, 0, true);
		Run("click StartRace", "frames 160", "key W 260");
		BaseCarControl car = Car("Player");
		Assert.True(car.transform.position.z > 130f, "car at " + car.transform.position);
		Assert.Equal(0, GameIstatistics.vehicleHitCount);
		Assert.Equal(1, GameIstatistics.nearMissCount);
		Assert.Contains("NEAR MISS : 1", Run("show"));

		float health = car.health;
		Run("call Car0(Clone) Transform set_position 3.5,0,100");
		car.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 30f);
		Run("key W 60");
		Assert.Equal(1, GameIstatistics.vehicleHitCount);
		Assert.Equal(1, GameIstatistics.nearMissCount);
		Assert.InRange(car.health, health - 0.1f * (1f - 0.3f * 0.6f), health - 0.001f);
		// That hard crash, then a light one at 10 m/s: each plays its own clip.
		AudioSource[] sources = car.GetComponents<AudioSource>();
		AudioSource crashSound = sources[sources.Length - 1];
		Assert.Equal("Sounds/hardCrash", crashSound.lastOneShotClip.name);
		Run("call Car0(Clone) Transform set_position 3.5,0,110");
		car.GetComponent<Rigidbody>().velocity = new Vector3(0f, 0f, 10f);
		Run("frames 30");
		Assert.Equal(2, crashSound.playOneShotCount);
		Assert.Equal("Sounds/lightCrash", crashSound.lastOneShotClip.name);

		CameraMotionEffectControl effects = Find<CameraMotionEffectControl>("MainCamera");
		Camera cam = effects.GetComponent<Camera>();
		Assert.NotEqual(60f, cam.fieldOfView);
		Run("call MainCamera CameraMotionEffectControl stopEffects");
		cam.fieldOfView = 60f;
		Run("call Car0(Clone) Transform set_position 0,0,300", "key W 30");
		Assert.Equal(60f, cam.fieldOfView);
	}

	// The destructable barrier comes loose and goes, the tunnel is known, the interior
	// cracks by health and a hit rival's health bar shows.
	[Fact]
	public void Crashes_DestructableTunnelCracksAndHealthBar()
	{
		StartEvent(GameType.RACE, 0, true);
		Run("click StartRace", "frames 160");
		GameObject barrier = GameObject.Find("Barrier");
		Run("call Car0(Clone) Transform set_position -4,0,196", "key W 40");
		Assert.NotNull(barrier.GetComponent<Rigidbody>());
		Run("frames 220");
		Assert.False(barrier);

		Run("call Car0(Clone) Transform set_position 0,0,600", "frames 2");
		Assert.True(BaseCarControl.isInTunnel);
		Run("call Car0(Clone) Transform set_position 0,0,700", "frames 2");
		Assert.False(BaseCarControl.isInTunnel);

		Car("Player").health = 0.4f;
		Run("frames 1");
		Assert.True(GameObject.Find("Crack0") && GameObject.Find("Crack1") && GameObject.Find("Crack3"));
		Assert.Null(GameObject.Find("Crack2"));

		BaseCarControl rival = Car("rival");
		rival.health = 0.6f;
		Run("frames 1");
		Assert.Equal("HEALTH %60", rival.GetComponentInChildren<EasyFontTextMesh>().Text);
	}

	// A won time trial: the result, the point advances and its difficulty rises, the
	// objectives are checked and the third one done brings the level up.
	[Fact]
	public void Results_WonTimeTrialAdvancesThePointAndLevelsUp()
	{
		PlayerPrefs.SetInt("GameTask0_type", (int)GameTaskTypes.TIMETRIAL);
		PlayerPrefs.SetInt("GameTask1_type", (int)GameTaskTypes.COLLECT_CASH_INGANE);
		PlayerPrefs.SetInt("GameTask2_type", (int)GameTaskTypes.JUMP);
		PlayerPrefs.SetInt("GameTask2_finished", 1);
		StartEvent(GameType.TIMETRIAL, 1, true);
		Run("click StartRace", "frames 160", "key W 200", "call Car0(Clone) Transform set_position 0,0,760", "key W 80");

		Assert.Equal(GameState.GAMOVERPREPARE, GameData.CURRENT_GAME_STATE);
		Assert.Contains("[ResultPanel] 00:0", Run("show"));
		Assert.Equal("1000", TextOf("Prize"));
		Assert.Equal(GameType.INTERCEPTOR, LocationData.spawnPoints[1].type);
		Assert.Equal(GameDifficulty.MEDIUM, LocationData.spawnPoints[1].timeTrialDifficulty);
		Assert.Equal((int)GameType.INTERCEPTOR, PlayerPrefs.GetInt("SpawnPoint1_type"));
		Assert.Equal(1, GameData.currentLevel);
		Assert.Equal(1, MissionControl.TIMETRIAL_LEVEL);
		Assert.False(MissionControl.isAllTaskFinished());

		Run("click Continue", "frames 20");
		Assert.Contains("[GameOverPanel] LEVEL UP | 1", Run("show"));
	}

	// Game over after a timeout (restart) and after a win (continue): earnings counted
	// up into the credit, best score and leaderboard, the interstitial, the Kiip fallback, the
	// statistics, sharing.
	[Fact]
	public void GameOver_EarningsBestScoreAdsKiipRestartAndContinue()
	{
		GameData.currentAdConfig = ResultRuleTests.AdConfig("1", false);
		GameData.isSocialEnabled = true;
		GameData.credit = 500;
		StartEvent(GameType.TIMETRIAL, 1, true);
		GameData.TARGET_TIME_1 = GameData.TARGET_TIME_2 = GameData.TARGET_TIME_3 = 1f;
		Run("click StartRace", "frames 160", "key W 100", "call Car0(Clone) Transform set_position 0,0,760", "key W 80");
		Assert.Equal("TIMEOUT", TextOf("Result"));
		Run("click Continue", "frames 100");
		int earned = GameIstatistics.getEarnedCash();
		Assert.Equal(500 + earned, GameData.credit);
		Assert.Contains("RESTART", Run("show"));
		Run("click Restart", "frames 1");
		Assert.Equal(GameState.PREPARETOPLAY, GameData.CURRENT_GAME_STATE);
		Assert.Contains("[ReadyPanel] TIME TRIAL", Run("show"));

		GameData.TARGET_TIME_1 = 60f;
		GameData.TARGET_TIME_2 = 75f;
		GameData.TARGET_TIME_3 = 90f;
		Run("click StartRace", "frames 160", "key W 300", "call Car0(Clone) Transform set_position 0,0,760", "key W 80", "click Continue", "frames 1");
		Assert.Null(GameObject.FindGameObjectWithTag("Player"));
		earned = GameIstatistics.getEarnedCash();
		Assert.True(earned > 1000);
		Assert.Equal(earned, GameData.BEST_SCORE_TIME);
		Assert.True(Logged("[pgs] submitScore YOUR_LEADERBOARD_ID_TIME_TRIAL " + earned));
		Assert.Equal(2, LogCount("[android] showAd("));
		Run("frames 10");
		Assert.NotEqual(earned.ToString(), TextOf("EarnedCashRowValue"));
		Run("frames 200");
		string shown = Run("show");
		Assert.Contains("Distance | " + GameData.GetDistanceString(GameIstatistics.distance) + " | High speed", shown);
		Assert.Contains("Earned | " + earned + " | NEW BEST SCORE | CONTINUE | MAIN MENU", shown);
		int credit = GameData.credit;

		Run("click SurpriseBox");
		Assert.True(Logged("[android] saveMoment(winner)"));
		Assert.Equal(credit + 1000, GameData.credit);
		Assert.Contains("No reward today", Run("show"));
		Run("click ShareFacebook", "click Leaderboard");
		Assert.True(Logged("[facebook] feed"));
		Assert.True(Logged("[pgs] showLeaderboard YOUR_LEADERBOARD_ID_TIME_TRIAL"));

		Run("click Restart", "frames 5");
		Assert.Equal(GameScenes.MAINMENU, GameData.GetCurrentScene());
		Assert.Equal(GameState.SELECTLOCATION, GameData.CURRENT_GAME_STATE);
	}

	// Menu music, in-game music and the action track near the police, the engine by rpm,
	// the siren and the result sound, all following the sound settings.
	[Fact]
	public void Sound_MusicActionEngineSirenFollowTheSettings()
	{
		Load(GameScenes.MAINMENU);
		Run("click DailyRewardOk", "frames 2");
		AudioSource menuMusic = Find<AudioSource>("MainCamera");
		Assert.True(menuMusic.isPlaying);
		Run("click Settings", "toggle MusicToggle off", "frames 1");
		Assert.False(menuMusic.isPlaying);
		Run("toggle MusicToggle on", "click SettingsSave");

		StartEvent(GameType.TIMETRIAL, 1, true);
		Run("click StartRace", "frames 160", "press ACCE 30");
		AudioSource bg = Find<AudioSource>("BgSoundManager");
		Assert.True(bg.isPlaying && bg.loop);
		Assert.Equal("Sounds/actionBgSound", bg.clip.name);
		AudioSource siren = GameObject.FindGameObjectWithTag("police").GetComponent<AudioSource>();
		Assert.True(siren.isPlaying);
		CarSoundFx engine = Find<CarSoundFx>("Car0(Clone)");
		Assert.Equal(PlayerCarController.engineRpm * 7000f, engine.rpm);
		Assert.True(engine.audioSources[0].isPlaying && engine.audioSources[0].volume > 0f);
		Assert.Equal(0f, engine.audioSources[2].volume);

		// Sound off: no engine, no siren.
		Run("click Pause", "frames 1", "toggle SoundToggle off", "click Resume", "frames 2");
		Assert.False(engine.audioSources[0].isPlaying);
		Assert.False(siren.isPlaying);

		Run("call Car0(Clone) Transform set_position 0,0,788", "key W 80");
		Assert.Equal(0, Find<AudioSource>("ResultPanel").playOneShotCount);

		StartEvent(GameType.TIMETRIAL, 1, true);
		Run("click StartRace", "frames 160", "click Pause", "frames 1", "toggle SoundToggle on", "click Resume");
		Run("call Car0(Clone) Transform set_position 0,0,788", "key W 80");
		Assert.Equal("Sounds/gameover", Find<AudioSource>("ResultPanel").lastOneShotClip.name);

		// Without police (a multiplayer game) the music plays after 4 s.
		GameData.CURRENT_GAME_MODE = GameMode.MULTI;
		StartEvent(GameType.RACE, 0, true);
		Run("click StartRace", "frames 420");
		bg = Find<AudioSource>("BgSoundManager");
		Assert.True(bg.isPlaying);
		Assert.StartsWith("Musics/", bg.clip.name);
	}

	// The traffic lights flip after 1 s and then every 5 s; the light source and the map
	// camera follow the car; the mirror camera runs in PLAY only.
	[Fact]
	public void World_TrafficLightsLightMapAndMirror()
	{
		TrafficLightControl.currentActiveGroup = TrafficLightControl.TrafficLightGroup.GROUP1;
		StartEvent(GameType.TIMETRIAL, 1, true);
		Run("frames 45");
		Assert.Equal(TrafficLightControl.TrafficLightGroup.GROUP1, TrafficLightControl.currentActiveGroup);
		Run("frames 10");
		Assert.Equal(TrafficLightControl.TrafficLightGroup.GROUP2, TrafficLightControl.currentActiveGroup);
		Run("frames 250");
		Assert.Equal(TrafficLightControl.TrafficLightGroup.GROUP1, TrafficLightControl.currentActiveGroup);

		Camera mirror = Find<Camera>("MirrorCamera");
		Assert.False(mirror.enabled);
		Transform map = GameObject.Find("MapCamera").transform;
		Run("click StartRace", "frames 160", "key W+D 60");
		Assert.True(mirror.enabled);
		Vector3 carPosition = Car("Player").transform.position;
		Assert.Equal(carPosition + new Vector3(0f, 10f, -5f), GameObject.Find("LightSource").transform.position);
		Assert.Equal(new Vector3(carPosition.x, 150f, carPosition.z), map.position);
		Assert.Equal(90f, map.eulerAngles.x, 1);
		Assert.Equal(Car("Player").transform.eulerAngles.y, map.eulerAngles.y, 1);
		Run("click Pause", "frames 1");
		Assert.False(mirror.enabled);
	}
}
