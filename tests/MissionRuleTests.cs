/*
 * Tests how MissionControl keeps three objective slots: how it picks each slot's type, when an
 * objective completes, how game figures feed it, how its text reads, and how levels rise. Also
 * tests the cash total GameIstatistics derives from a game and how RetantionControl counts won
 * games against a mission. State lives in static fields on MissionControl, GameIstatistics and
 * GameData and in PlayerPrefs, and the calls share it. So each test first sets what it reads,
 * mostly through Slots, and reads results back through Slot and the saved prefs keys.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules under MissionControl's objectives, the earnings the objectives and
/// the score read, and the retention missions.
/// </summary>
public class MissionRuleTests : GameTest
{
	/// <summary>
	/// The six types whose reported figures are summed across reports; every other type keeps only
	/// the latest figure. The completion and game-figure tests both branch on this list.
	/// </summary>
	static readonly GameTaskTypes[] accumulating = { GameTaskTypes.DISTANCE, GameTaskTypes.DISTANCE_WITHOUTHIT_INGAME,
		GameTaskTypes.HIT_TO_RIVAL, GameTaskTypes.COLLECT_CASH, GameTaskTypes.DRIFTDISTANCE, GameTaskTypes.JUMP };

	/// <summary>
	/// Three slots of the given types (NONE for the rest), unfinished, and every level at level.
	/// </summary>
	static void Slots(int level, params GameTaskTypes[] types)
	{
		// Clearing first ensures the list always ends with exactly three tasks, whatever an
		// earlier test or Awake left in it.
		MissionControl.GameTaskList.Clear();
		for (int i = 0; i < 3; i++) {
			MissionControl.GameTask task = new MissionControl.GameTask(i);
			task.type = i < types.Length ? types[i] : GameTaskTypes.NONE;
			MissionControl.GameTaskList.Add(task);
		}
		// Every type's level is pinned to the same value so getTargetValueFromType gives a known
		// target for any type picked.
		MissionControl.RACE_1ST_FINISH_LEVEL = MissionControl.TIMETRIAL_LEVEL = MissionControl.INTERCEPTION_LEVEL = level;
		MissionControl.DISTANCE_LEVEL = MissionControl.DISTANCE_INGAME_LEVEL = MissionControl.DISTANCE_WITHOUTHIT_INGAME_LEVEL = level;
		MissionControl.HIT_TO_RIVAL_LEVEL = MissionControl.COLLECT_CASH_INGANE_LEVEL = MissionControl.COLLECT_CASH_LEVEL = level;
		MissionControl.DRIFTDISTANCE_LEVEL = MissionControl.DRIFTDISTANCE_INGAME_LEVEL = MissionControl.ESCAPE_COP_LEVEL = level;
		MissionControl.JUMP_LEVEL = MissionControl.JUMP_INGAME_LEVEL = level;
	}

	static MissionControl.GameTask Slot(int i)
	{
		return MissionControl.GameTaskList[i];
	}

	// Generation: the first Awake fills empty slots with distinct types from the persisted
	// cursor; later picks skip every held type (the replaced slot's too) and wrap after 14.
	[Fact]
	public void GenerationSkipsHeldTypesAndKeepsTheCursor()
	{
		// Slot 1 is saved in advance so Awake loads it as held and fills only slots 0 and 2 around
		// it.
		PlayerPrefs.SetInt("GameTask1_type", (int)GameTaskTypes.DISTANCE_INGAME);
		PlayerPrefs.SetInt("GameTask1_val", 300);
		new GameObject("StaticGameControl").AddComponent<MissionControl>();
		Assert.Equal(GameTaskTypes.RACE_1ST_FINISH, Slot(0).type);
		Assert.Equal(GameTaskTypes.DISTANCE_INGAME, Slot(1).type);
		Assert.Equal(300, Slot(1).val);
		Assert.Equal(GameTaskTypes.COLLECT_CASH, Slot(2).type);
		// The cursor is saved as the type last picked, here COLLECT_CASH, which is also written as
		// slot 2's type.
		Assert.Equal((int)GameTaskTypes.COLLECT_CASH, PlayerPrefs.GetInt("GameTaskLastType"));
		Assert.Equal((int)GameTaskTypes.COLLECT_CASH, PlayerPrefs.GetInt("GameTask2_type"));

		Slots(0, GameTaskTypes.ESCAPE_COP, GameTaskTypes.RACE_1ST_FINISH, GameTaskTypes.JUMP);
		// A nonzero value and a finished flag are set so the asserts below can see that
		// regeneration resets both.
		Slot(2).val = 7;
		Slot(2).isFinished = true;
		// With the cursor at COLLECT_CASH_INGANE and ESCAPE_COP, RACE_1ST_FINISH and JUMP held,
		// the next free type is expected to be DRIFTDISTANCE.
		PlayerPrefs.SetInt("GameTaskLastType", (int)GameTaskTypes.COLLECT_CASH_INGANE);
		MissionControl.generateGameTask(2);
		Assert.Equal(GameTaskTypes.DRIFTDISTANCE, Slot(2).type);
		Assert.Equal(0, Slot(2).val);
		Assert.False(Slot(2).isFinished);
		// The same slot again: its own DRIFTDISTANCE now counts as held, and the search starts
		// from the cursor the last call saved. The search is expected to wrap and land on
		// DISTANCE_INGAME.
		MissionControl.generateGameTask(2);
		Assert.Equal(GameTaskTypes.DISTANCE_INGAME, Slot(2).type);
		Assert.Equal((int)GameTaskTypes.DISTANCE_INGAME, PlayerPrefs.GetInt("GameTaskLastType"));
	}

	// Completion at the shown target for every type: one short of it is not done, reaching it
	// is, once; six types add up the reported figures, the others take the latest one.
	[Fact]
	public void EachTypeCompletesExactlyAtItsShownTarget()
	{
		// At level 2 the targets are, for example, 20 jumps and 24000 for distance.
		Slots(2);
		Assert.Equal(20, MissionControl.getTargetValueFromType(GameTaskTypes.JUMP));
		Assert.Equal(24000, MissionControl.getTargetValueFromType(GameTaskTypes.DISTANCE));
		for (int t = 1; t <= 14; t++) {
			GameTaskTypes type = (GameTaskTypes)t;
			bool adds = System.Array.IndexOf(accumulating, type) >= 0;
			Slots(2, type);
			int target = MissionControl.getTargetValueFromType(type);
			// Reporting target - 1 must not finish any type, whether it adds or replaces.
			MissionControl.CheckGameTask(type, target - 1);
			Assert.False(Slot(0).isFinished, type + " done below " + target);
			// A report of 1 brings an adding type's total to exactly the target; a replacing type
			// holds just 1, enough only when its target is 1.
			MissionControl.CheckGameTask(type, 1);
			Assert.True(Slot(0).isFinished == (adds || target == 1), type + " after one more");
			// For an adding type val is expected to stay at target rather than double, so a
			// finished slot stops taking reports.
			MissionControl.CheckGameTask(type, target);
			Assert.True(Slot(0).isFinished, type + " at " + target);
			Assert.Equal(adds ? target : System.Math.Max(target, 1), Slot(0).val);
		}
		// Slot 1 has type NONE, so a NONE report must not touch it.
		MissionControl.CheckGameTask(GameTaskTypes.NONE, 5);
		Assert.Equal(0, Slot(1).val);
	}

	// Each game figure reaches its objectives (checkGameFigures, checkCollectCash), twice over
	// to show which add up; getEarnedCash pays for the distances and feats.
	[Fact]
	public void GameFiguresReachTheirObjectives()
	{
		GameIstatistics.successCash = 1000;
		GameIstatistics.distance = 1234f;
		GameIstatistics.highSpeedDistance = 500f;
		GameIstatistics.driftDistance = 100f;
		GameIstatistics.vehicleHitDistance = 1000f;
		GameIstatistics.nearMissCount = 2;
		GameIstatistics.escapeCopCount = 1;
		GameIstatistics.jumpCount = 3;
		GameIstatistics.rivalHitCount = 4;
		// Zeroing successCash below leaves getEarnedCash at 27 + 20 + 50 + 60 = 157, the
		// collect-cash figure in the table.
		Assert.Equal(1000 + 27 + 20 + 50 + 60, GameIstatistics.getEarnedCash());
		GameIstatistics.successCash = 0;

		Dictionary<GameTaskTypes, int> figure = new Dictionary<GameTaskTypes, int> {
			{ GameTaskTypes.DISTANCE, 1234 }, { GameTaskTypes.DISTANCE_INGAME, 1234 }, { GameTaskTypes.DISTANCE_WITHOUTHIT_INGAME, 234 },
			{ GameTaskTypes.HIT_TO_RIVAL, 4 }, { GameTaskTypes.DRIFTDISTANCE, 100 }, { GameTaskTypes.DRIFTDISTANCE_INGAME, 100 },
			{ GameTaskTypes.ESCAPE_COP, 1 }, { GameTaskTypes.JUMP, 3 }, { GameTaskTypes.JUMP_INGAME, 3 },
			{ GameTaskTypes.COLLECT_CASH, 157 }, { GameTaskTypes.COLLECT_CASH_INGANE, 157 }
		};
		List<GameTaskTypes> types = new List<GameTaskTypes>(figure.Keys);
		// The eleven types go in groups of three, the last group of two leaving slot 2 as NONE.
		for (int first = 0; first < types.Count; first += 3) {
			Slots(5, types.GetRange(first, System.Math.Min(3, types.Count - first)).ToArray());
			// Two rounds make adding types hold twice the game's figure while the others keep one
			// game's worth.
			for (int round = 0; round < 2; round++) {
				GameIstatistics.checkCollectCash();
				GameIstatistics.checkGameFigures();
			}
			foreach (MissionControl.GameTask task in MissionControl.GameTaskList) {
				if (task.type != GameTaskTypes.NONE) {
					int times = System.Array.IndexOf(accumulating, task.type) >= 0 ? 2 : 1;
					Assert.True(times * figure[task.type] == task.val, task.type + " holds " + task.val);
					// At level 5 no objective is expected to finish, so a finished slot cannot
					// stop the adding being checked.
					Assert.False(task.isFinished);
				}
			}
		}
	}

	// Texts: targets and progress of distance objectives go through GetDistanceString (the drift
	// ones too); counts stay plain numbers.
	[Fact]
	public void ObjectiveTextsShowDistancesInTheChosenUnit()
	{
		// English is selected because the expected strings are the English texts.
		TextLocalization.SelectLanguage("English");
		Slots(0, GameTaskTypes.DRIFTDISTANCE);
		// The level-0 drift target 5000 shows as 5.00 km and progress 1200 as 1.20 km; the
		// progress part ends with a space.
		Assert.Equal("Drift 5.00 km in total. Drifted: 1.20 km ", MissionControl.GetGameTaskText(GameTaskTypes.DRIFTDISTANCE, 1200));
		Assert.Equal("Drift 1.00 km in one game.", MissionControl.GetGameTaskText(GameTaskTypes.DRIFTDISTANCE_INGAME, 0));
		// Progress under 1000 goes through GetDistanceString as plain metres, 850 m.
		Assert.Equal("Drive 20.00 km in total. Driven: 850 m ", MissionControl.GetGameTaskText(GameTaskTypes.DISTANCE, 850));
		Assert.Equal("Make 10 jumps in total. Jumped: 4 ", MissionControl.GetGameTaskText(GameTaskTypes.JUMP, 4));
		// The unit is read when the text is built, so the same 1.00 km target now shows as 0.62
		// mi.
		GameData.CURRENT_METRIC_TYPE = MetricType.MILE;
		Assert.Equal("Drift 0.62 mi in one game.", MissionControl.GetGameTaskText(GameTaskTypes.DRIFTDISTANCE_INGAME, 0));
	}

	// Level up: only finished slots raise their type's level (saved), the rest keep theirs; the
	// new objectives replace all three with distinct unfinished types.
	[Fact]
	public void LevelUpRaisesFinishedTypesAndRenewsAllSlots()
	{
		Slots(0, GameTaskTypes.JUMP, GameTaskTypes.ESCAPE_COP, GameTaskTypes.DISTANCE);
		Slot(0).isFinished = true;
		Slot(1).isFinished = true;
		// Two of three finished is not all finished.
		Assert.False(MissionControl.isAllTaskFinished());
		Assert.Equal(2, MissionControl.finishedGameTaskCount());
		MissionControl.incLevelOfAllTask();
		Assert.Equal(1, MissionControl.GetGameTaskLevel(GameTaskTypes.JUMP));
		Assert.Equal(1, PlayerPrefs.GetInt("ESCAPE_COP_LEVEL"));
		Assert.Equal(0, MissionControl.DISTANCE_LEVEL);
		// JUMP's target grows with level: 10 at level 0, 15 at level 1, 20 at level 2.
		Assert.Equal(15, MissionControl.getTargetValueFromType(GameTaskTypes.JUMP));

		// Resetting the cursor makes updateTasks pick the same three types the first Awake did.
		PlayerPrefs.SetInt("GameTaskLastType", 0);
		MissionControl.updateTasks();
		// With JUMP no longer in a slot, GetGameTaskLevel is expected to read 0 while the stored
		// JUMP_LEVEL keeps 1.
		Assert.Equal(0, MissionControl.GetGameTaskLevel(GameTaskTypes.JUMP));
		Assert.Equal(1, MissionControl.JUMP_LEVEL);
		GameTaskTypes[] expected = { GameTaskTypes.RACE_1ST_FINISH, GameTaskTypes.DISTANCE_INGAME, GameTaskTypes.COLLECT_CASH };
		for (int i = 0; i < 3; i++) {
			Assert.Equal(expected[i], Slot(i).type);
			Assert.False(Slot(i).isFinished);
			// Default 1 makes a missing key fail, so each finished flag must be saved as 0.
			Assert.Equal(0, PlayerPrefs.GetInt("GameTask" + i + "_finished", 1));
		}
	}

	// Retention: the JSON model, and which won games count against the current mission until it
	// is done (never below zero).
	[Fact]
	public void RetentionMissionsCountMatchingGamesDownToZero()
	{
		RetantionConfig config = JsonConvert.DeserializeObject<RetantionConfig>("{\"RetantionItem\":[{\"item_name\":\"day1\",\"missions\":["
			+ "{\"game_type\":\"Race\",\"game_count\":2,\"distance\":1500,\"finish_first\":true,\"game_difficulty\":\"HARD\",\"award\":700},"
			+ "{\"game_type\":\"Race\",\"game_count\":2,\"finish_first\":false}]}]}");
		RetantionItem item = config.getRetantionItemById(0);
		MissionItem race = item.getMissionList()[0];
		Assert.Equal("day1", item.getName());
		Assert.Equal(1500, race.distance);
		Assert.Equal("HARD", race.gameDifficulty);
		Assert.Equal(700, race.award);
		// Serialising writes the count back under its JSON name.
		Assert.Contains("\"game_count\":2", JsonConvert.SerializeObject(config));

		// Called before this test sets a current mission; it must leave the mission list
		// unchanged.
		RetantionControl.checkRetantionMission(GameTaskTypes.RACE_1ST_FINISH);
		GameData.currentRetantionMission = item.getMissionList()[1];
		// This mission has finish_first false, so a first-place win does not count against it.
		RetantionControl.checkRetantionMission(GameTaskTypes.RACE_1ST_FINISH);
		Assert.Equal(2, item.getMissionList()[1].gameCount);

		GameData.currentRetantionMission = race;
		// Games of another type do not count against a Race mission.
		RetantionControl.checkRetantionMission(GameTaskTypes.TIMETRIAL);
		RetantionControl.checkRetantionMission(GameTaskTypes.INTERCEPTION);
		RetantionControl.checkRetantionMission(GameTaskTypes.JUMP);
		Assert.Equal(2, race.gameCount);
		RetantionControl.checkRetantionMission(GameTaskTypes.RACE_1ST_FINISH);
		Assert.False(race.isFinished);
		// The count goes 2, 1, 0 and finishes at 0; a further win keeps it at 0.
		RetantionControl.checkRetantionMission(GameTaskTypes.RACE_1ST_FINISH);
		RetantionControl.checkRetantionMission(GameTaskTypes.RACE_1ST_FINISH);
		Assert.Equal(0, race.gameCount);
		Assert.True(race.isFinished);

		// "Interceptor" is matched to an interception win, while "time trial" is not matched to a
		// time-trial win, so its count stays at 1.
		race.gameType = "Interceptor";
		race.gameCount = 1;
		RetantionControl.checkRetantionMission(GameTaskTypes.INTERCEPTION);
		Assert.Equal(0, race.gameCount);
		race.gameType = "time trial";
		race.gameCount = 1;
		RetantionControl.checkRetantionMission(GameTaskTypes.TIMETRIAL);
		Assert.Equal(1, race.gameCount);
	}
}
