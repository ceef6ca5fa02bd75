using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// Objectives from the game's figures, the road-graph tools, routing,
/// car upgrades, retention missions and the Facebook score feed, as the player's scenes join them.
/// The ads are tested with the menu and the game over: MenuJobTests, MenuRuleTests and
/// ResultRuleTests.
/// </summary>
public class ToolJobTests : GameTest
{
	/// <summary>
	/// The game scene with an event of the type, started from the ready panel, through the
	/// countdown into PLAY, and past the help panel that the first second of play brings up.
	/// </summary>
	void StartEvent(GameType type)
	{
		GameData.CURRENT_GAME_TYPE = type;
		Load(GameScenes.GAME);
		Run("click StartRace", "frames 250", "click HelpClose", "frames 1");
		Assert.Equal(GameState.PLAY, GameData.CURRENT_GAME_STATE);
		Assert.Equal(1f, Time.timeScale);
	}

	/// <summary>
	/// Ends the event as the game does (the state goes to GAMOVERPREPARE), shows its result panel,
	/// and with continueToGameOver also the game-over panel.
	/// </summary>
	void EndEvent(bool continueToGameOver)
	{
		GameData.CURRENT_GAME_STATE = GameState.GAMOVERPREPARE;
		Run("frames 2");
		if (continueToGameOver) {
			Run("click Continue", "frames 10");
		}
	}

	static void SetTask(int slot, GameTaskTypes type)
	{
		MissionControl.GameTaskList[slot].type = type;
		MissionControl.GameTaskList[slot].val = 0;
		MissionControl.GameTaskList[slot].isFinished = false;
	}

	// The game's figures reach the objectives at the result; the notice is queued; all
	// three done raise the level and bring three new objectives.
	[Fact]
	public void GameFiguresCompleteObjectivesAndLevelUp()
	{
		StartEvent(GameType.FREE_RIDE);
		GameIstatistics.eventDescQueue.Clear();
		SetTask(0, GameTaskTypes.DISTANCE_INGAME);
		SetTask(1, GameTaskTypes.JUMP_INGAME);
		SetTask(2, GameTaskTypes.COLLECT_CASH_INGANE);
		GameIstatistics.distance = 5000f;
		GameIstatistics.jumpCount = 2;
		GameIstatistics.escapeCopCount = 1;
		EndEvent(false);

		Assert.Equal(1, GameData.currentLevel);
		Assert.True(GameIstatistics.isLevelUp);
		Assert.Equal(1, PlayerPrefs.GetInt("DISTANCE_INGAME_LEVEL"));
		Assert.Equal(1, PlayerPrefs.GetInt("JUMP_INGAME_LEVEL"));
		Assert.Equal(1, PlayerPrefs.GetInt("COLLECT_CASH_INGANE_LEVEL"));
		List<GameTaskTypes> types = new List<GameTaskTypes>();
		foreach (MissionControl.GameTask task in MissionControl.GameTaskList) {
			Assert.False(task.isFinished);
			Assert.DoesNotContain(task.type, types);
			Assert.Equal((int)task.type, PlayerPrefs.GetInt("GameTask" + task.index + "_type"));
			types.Add(task.type);
		}
		Assert.DoesNotContain(GameTaskTypes.DISTANCE_INGAME, types);
		Assert.Contains(GameIstatistics.eventDescQueue.ToArray(), e => e.type == 1 && e.desc.StartsWith("OBJECTIVE COMPLETE\n"));
		Assert.Contains("level 2", Run("show"));
	}

	// The tools join the scene's graph at load, and the public calls add, renumber and
	// rebuild it.
	[Fact]
	public void RoadGraphToolsBuildAndEditTheSceneGraph()
	{
		Load(GameScenes.GAME);
		RoadMarkerGroup road7 = Find<RoadMarkerGroup>("Road7");
		RoadMarker[] markers = road7.roadMarkers;
		Assert.Equal(markers.Length, road7.markerCount);
		Assert.Equal(markers.Length - 1, markers[markers.Length - 1].index);
		Assert.Equal(Vector3.Distance(markers[0].getPosition(), markers[5].getPosition()), markers[5].distance, 3);
		Assert.Equal(markers[markers.Length - 1].distance, road7.distance);
		Assert.True(markers[0].isNode);
		Assert.False(markers[1].isNode);

		Edge[] edges = Object.FindObjectsOfType<Edge>();
		Assert.Equal(14, edges.Length);
		Edge back = System.Array.Find(edges, e => e.nodeA.name == "Node_6" && e.nodeB.name == "Node_5");
		Assert.Same(markers[markers.Length - 1], back.roadMarkers[0]);
		Assert.Same(markers[0], back.roadMarkers[back.roadMarkers.Length - 1]);

		Run("call Node_6 Node newConnectedNode Node_6");
		Assert.Equal(7, Find<Node>("node_7").id);
		string output = Run("call NodeManager NodeManager fixNodeNames",
			"call NodeManager NodeManager generateEdges", "call NodeManager NodeManager findNearestRoadMarkerOfEdges",
			"call NodeManager NodeManager OnDrawGizmos", "frames 1");
		Assert.DoesNotContain("error", output);
		Node added = Find<Node>("Node_7");
		Assert.Equal(7, added.id);
		Assert.Equal(new Vector3(350f, 0f, 850f), added.transform.position);
		Assert.Equal(16, Object.FindObjectsOfType<Edge>().Length);
		Assert.True(Logged("***** FINISHED *****"));
		Assert.Equal(Color.magenta, Gizmos.color);
	}

	// Routing (and CarCrashController's trigger in RACE): the shortest route with its checkpoints
	// and finish, kept on a node of the path and rebuilt from a node off it.
	[Fact]
	public void RaceRouteIsShortestAndReroutesOffThePath()
	{
		StartEvent(GameType.RACE);
		RouteManager routeManager = Find<RouteManager>("routeManager");
		LineRenderer line = routeManager.GetComponent<LineRenderer>();
		// Node 1 to 6: up the left road and across the top (20 + 20 + 15 markers).
		Assert.Equal(55, routeManager.currentRouteList.Count);
		Assert.Equal(55, line.positions.Count);
		GameObject[] checkPoints = GameObject.FindGameObjectsWithTag("checkPoint");
		Assert.Equal(2, checkPoints.Length);
		Assert.Equal(routeManager.currentRouteList[20].getPosition(), checkPoints[0].transform.position);
		Assert.Equal(routeManager.currentRouteList[40].getPosition(), checkPoints[1].transform.position);
		Vector3 finish = routeManager.currentRouteList[54].getPosition();
		Assert.Equal(finish, GameObject.FindGameObjectWithTag("finishPoint").transform.position);
		Assert.Equal(finish, RouteManager.finishLinePosition);

		Transform player = GameObject.FindGameObjectWithTag("Player").transform;
		player.position = Find<Node>("Node_2").transform.position;
		Run("frames 2");
		Assert.Equal(55, line.positions.Count);

		player.position = Find<Node>("Node_4").transform.position;
		Run("frames 2");
		// Node 4 to 6 by the right road: 18 + 25 markers.
		Assert.Equal(43, line.positions.Count);
		Assert.Equal(new Vector3(300f, -20f, 8f), line.positions[0]);
		Assert.Equal(new Vector3(300f, -20f, 842f), line.positions[42]);
		// The finish stays where it was.
		Assert.Equal(finish, GameObject.FindGameObjectWithTag("finishPoint").transform.position);
	}

	// Upgrades bought on the car screen for their shown price, in CarFeaturesControl's
	// item order, capped, saved per car, and the coefficients the player's car gets.
	[Fact]
	public void UpgradesAreSavedPerCarAndReachThePlayerCar()
	{
		Load(GameScenes.MAINMENU);
		Run("frames 5", "click Play", "frames 5");
		// Engine 300 + 600 + 900 + 1200 + 1500, then the cap; turbo 100, disk 40, shield 100.
		GameData.credit = 4740 + 2000;
		for (int i = 0; i < 6; i++) {
			Run("click UpgradeEngine");
		}
		string shown = Run("click UpgradeTurbo", "click UpgradeDiskCaliper", "click UpgradeShield", "show");
		Assert.Contains("car 0: engine 0.5 (1800) nitro 0.0 (100) turbo 0.1 (200) disk 0.1 (80)", shown);
		Assert.Contains("shield 0.1 (200)", shown);
		Assert.Equal(2000, GameData.credit);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("engine0"));
		Assert.Equal(0.1f, PlayerPrefs.GetFloat("turbo0"), 5);
		// Too little credit buys nothing.
		GameData.credit = 150;
		Assert.Contains("turbo 0.1 (200)", Run("click UpgradeTurbo", "show"));
		Assert.Equal(150, GameData.credit);

		shown = Run("click NextCar", "frames 2", "click ShowUpgrades", "show");
		Assert.Contains("car 1: engine 0.0 (600)", shown);

		GameData.CURRENT_CAR_INDEX = 0;
		Load(GameScenes.GAME);
		BaseCarControl car = GameObject.FindGameObjectWithTag("Player").GetComponent<BaseCarControl>();
		// The car's own ratings (0.4) with what the items add.
		Assert.Equal(0.4f + 0.05f + 0.01f - 0.001f, car.acceUpgrade, 4);
		Assert.Equal(0.41f, car.brakeUpgrade, 4);
		Assert.Equal(0.4f, car.steeringUpgrade, 4);
		Assert.Equal(0.01f, car.strengthUpgrade, 4);
		Assert.Equal(0f, car.nitroUpgrade);
	}

	// A retention mission read from JSON counts a won time trial and finishes at zero.
	[Fact]
	public void WonTimeTrialCountsAgainstTheRetentionMission()
	{
		RetantionConfig config = JsonConvert.DeserializeObject<RetantionConfig>("{\"RetantionItem\":[{\"item_name\":\"day1\","
			+ "\"missions\":[{\"game_type\":\"Time Trial\",\"game_count\":1,\"distance\":0,\"finish_first\":false,\"game_difficulty\":\"EASY\",\"award\":500}]}]}");
		GameData.currentRetantionMission = config.getRetantionItemById(0).getMissionList()[0];
		GameData.TARGET_TIME_1 = 100f;
		GameData.TARGET_TIME_2 = 200f;
		GameData.TARGET_TIME_3 = 300f;
		StartEvent(GameType.TIMETRIAL);
		EndEvent(false);
		Assert.Equal(0, GameData.currentRetantionMission.gameCount);
		Assert.True(GameData.currentRetantionMission.isFinished);
		Assert.True(Logged("Race Retantion Mission Finished"));
	}

	// Sharing from the game-over panel signs in to Facebook first, then posts the score;
	// signed in, it posts at once.
	[Fact]
	public void ShareSignsInFirstThenPostsTheScore()
	{
		StartEvent(GameType.FREE_RIDE);
		GameIstatistics.distance = 4200f;
		EndEvent(true);
		Run("click ShareFacebook");
		int login = Engine.logLines.FindIndex(l => l.StartsWith("[facebook] login"));
		int feed = Engine.logLines.FindIndex(l => l.StartsWith("[facebook] feed") && l.Contains("score :42"));
		Assert.True(login >= 0 && feed > login);
		Run("click ShareFacebook");
		Assert.Equal(1, LogCount("[facebook] login"));
		Assert.Equal(2, LogCount("score :42"));
	}
}
