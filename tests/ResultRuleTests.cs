using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules of the result panel (GameoverPreparePanelOperations) and the game-over panel
/// (GamOverPanelControl), each shown again for every case as the game shows it: by enabling it.
/// </summary>
public class ResultRuleTests : GameTest
{
	GameObject resultPanel;
	GameObject gameOverPanel;

	// An ad config with the interstitial's display pattern and a Kiip reward (hard mode or not).
	public static AdvertiseConfig AdConfig(string pattern, bool kiipHard)
	{
		return Newtonsoft.Json.JsonConvert.DeserializeObject<AdvertiseConfig>("{\"adverts\":["
			+ "{\"advertise_type\":\"Interstail\",\"display_status\":true,\"display_pattern\":\"" + pattern + "\",\"advertisers\":[{\"name\":\"ADMob\",\"display_percentage\":100,\"display_status\":true}]},"
			+ "{\"advertise_type\":\"Reward\",\"display_status\":true,\"advertisers\":[{\"name\":\"Kiip\",\"display_percentage\":100,\"display_status\":true,\"hard_mode\":" + (kiipHard ? "true" : "false") + "}]}]}");
	}

	void StartEvent(GameType type, GameMode mode)
	{
		GameData.CURRENT_GAME_MODE = mode;
		LoadEvent(type, 0);
		CameraControl control = Find<CameraControl>("MainCamera");
		resultPanel = control.gameoverPreparePanel;
		gameOverPanel = control.gameoverPanel;
	}

	// The result shown for a time (or place) and health: "result prize winner".
	string Result(float time, int place, float health)
	{
		GameIstatistics.raceTime = time;
		GameIstatistics.racePosition = place;
		GameIstatistics.successCash = 0;
		GameObject.FindGameObjectWithTag("Player").GetComponent<BaseCarControl>().health = health;
		resultPanel.SetActive(false);
		resultPanel.SetActive(true);
		string shown = TextOf("Result") + " " + TextOf("Prize") + " " + TextOf("Winner");
		return shown.Trim();
	}

	// Race places 1-4 pay rewards 1-3 (place 4 nothing); a wreck pays nothing; in multiplayer only
	// first place wins.
	[Fact]
	public void RacePlaces_PayByPlaceAndWreckPaysNothing()
	{
		StartEvent(GameType.RACE, GameMode.SINGLE);
		Assert.Equal("1st 1000", Result(10f, 1, 1f));
		Assert.True(GameObject.Find("Star").activeSelf);
		Assert.Equal("2nd 500", Result(10f, 2, 1f));
		Assert.Equal("3rd 250", Result(10f, 3, 1f));
		Assert.Equal("4th 0", Result(10f, 4, 1f));
		Assert.Null(GameObject.Find("Star"));
		Assert.Equal("WRECKED 0", Result(10f, 1, 0f));

		GameData.CURRENT_GAME_MODE = GameMode.MULTI;
		Assert.Equal("1st 1000 YOU WIN", Result(10f, 1, 1f));
		Assert.Equal("2nd 500 YOU LOSE", Result(10f, 2, 1f));
	}

	// A lower time is better: under target 1, 2, 3 pays reward 1, 2, 3, later is a timeout; a
	// wreck comes first, and in an interceptor an escaped rival next.
	[Fact]
	public void TimeTiers_TimeTrialAndInterceptorSingle()
	{
		StartEvent(GameType.TIMETRIAL, GameMode.SINGLE);
		Assert.Equal("00:50 1000", Result(50f, 1, 1f));
		Assert.Equal("01:10 500", Result(70f, 1, 1f));
		Assert.Equal("01:20 250", Result(80f, 1, 1f));
		Assert.Equal("TIMEOUT 0", Result(95f, 1, 1f));
		Assert.Equal("WRECKED 0", Result(50f, 1, 0f));

		GameData.CURRENT_GAME_TYPE = GameType.INTERCEPTOR;
		Assert.Equal("00:50 1000", Result(50f, 1, 1f));
		GameIstatistics.rivalEscaped = true;
		Assert.Equal("RIVAL ESCAPED 0", Result(50f, 1, 1f));
		Assert.Equal("WRECKED 0", Result(50f, 1, 0f));
	}

	// Multiplayer interceptor: the police side wins by being fast, the escaper by staying out
	// long (targets 60/75/90: 80 pays reward 2, 50 is busted); wreck and escape count for the
	// police side only; the point never advances.
	[Fact]
	public void InterceptorMulti_PoliceFasterBetterEscaperLongerBetter()
	{
		StartEvent(GameType.INTERCEPTOR, GameMode.MULTI);
		MultiPlayerHelper.currentInterceptorAs = CarType.POLICE;
		Assert.Equal("00:50 1000 YOU WIN", Result(50f, 1, 1f));
		Assert.Equal("01:10 500", Result(70f, 1, 1f));
		Assert.Equal("01:20 250", Result(80f, 1, 1f));
		Assert.Equal("TIMEOUT 0", Result(95f, 1, 1f));
		Assert.Equal("WRECKED 0", Result(50f, 1, 0f));
		GameIstatistics.rivalEscaped = true;
		Assert.Equal("RIVAL ESCAPED 0", Result(50f, 1, 1f));

		MultiPlayerHelper.currentInterceptorAs = CarType.RIVAL;
		Assert.Equal("01:35 1000 YOU WIN", Result(95f, 1, 0f));
		Assert.Equal("01:20 500", Result(80f, 1, 1f));
		Assert.Equal("01:05 250", Result(65f, 1, 1f));
		Assert.Equal("BUSTED 0", Result(50f, 1, 1f));
		Assert.False(GameoverPreparePanelOperations.isSpawnUpdated);
		Assert.Equal(GameType.INTERCEPTOR, LocationData.spawnPoints[2].type);

		// An opponent still in the game is told once, by state 0, that this side has ended.
		MultiPlayerHelper.MP_OTHER_CURRENT_STATE = MultiPlayerHelper.MP_STATE_READY;
		Result(80f, 1, 1f);
		Result(80f, 1, 1f);
		Assert.Equal(1, LogCount("[pgs] sendReliableRealTimeMessageToAll 0;"));
	}

	// A top result moves the point on RACE -> TIMETRIAL -> INTERCEPTOR -> RACE, raising the
	// difficulty of the type just won up to HARD, and saves it.
	[Fact]
	public void SpawnPointAdvance_CyclesTypesAndCapsDifficulty()
	{
		StartEvent(GameType.RACE, GameMode.SINGLE);
		LocationData.SpawnPoint point = LocationData.spawnPoints[0];
		Result(10f, 1, 1f);
		Assert.True(GameoverPreparePanelOperations.isSpawnUpdated);
		Assert.Equal(GameType.TIMETRIAL, point.type);
		Assert.Equal(GameDifficulty.MEDIUM, point.raceDifficulty);
		GameData.CURRENT_GAME_TYPE = GameType.TIMETRIAL;
		Result(75f, 1, 1f);
		Assert.False(GameoverPreparePanelOperations.isSpawnUpdated);
		Result(10f, 1, 1f);
		Assert.Equal(GameType.INTERCEPTOR, point.type);
		Assert.Equal(GameDifficulty.MEDIUM, point.timeTrialDifficulty);
		GameData.CURRENT_GAME_TYPE = GameType.INTERCEPTOR;
		point.interceptorDifficulty = GameDifficulty.HARD;
		Result(10f, 1, 1f);
		Assert.Equal(GameType.RACE, point.type);
		Assert.Equal(GameDifficulty.HARD, point.interceptorDifficulty);
		Assert.Equal(GameDifficulty.MEDIUM, point.raceDifficulty);
		Assert.Equal((int)GameType.RACE, PlayerPrefs.GetInt("SpawnPoint0_type"));
		Assert.Equal((int)GameDifficulty.HARD, PlayerPrefs.GetInt("SpawnPoint0_interceptorDifficulty"));
		Assert.Equal(0, PlayerPrefs.GetInt("UPDATED_SPAWN_INDEX", -1));
	}

	// Shows the game-over panel for a game that earned `cash`.
	void GameOver(int cash)
	{
		GameIstatistics.successCash = cash;
		gameOverPanel.SetActive(false);
		gameOverPanel.SetActive(true);
	}

	// The best score is kept per game type, only when beaten, and saved.
	[Fact]
	public void BestScore_PerTypeOnlyWhenBeaten()
	{
		GameData.currentAdConfig = AdConfig("9", false);
		StartEvent(GameType.RACE, GameMode.SINGLE);
		GameOver(300);
		Assert.Equal(300, GameData.BEST_SCORE_RACE);
		Assert.True(GameObject.Find("BestScorePanel") != null);
		Assert.True(GameObject.Find("SurpriseBox") != null);
		GameOver(200);
		Assert.Equal(300, GameData.BEST_SCORE_RACE);
		Assert.Null(GameObject.Find("BestScorePanel"));
		Assert.Null(GameObject.Find("SurpriseBox"));

		GameData.CURRENT_GAME_TYPE = GameType.TIMETRIAL;
		GameOver(250);
		GameData.CURRENT_GAME_TYPE = GameType.INTERCEPTOR;
		GameOver(260);
		GameData.CURRENT_GAME_TYPE = GameType.FREE_RIDE;
		GameOver(270);
		Assert.Equal(300, PlayerPrefs.GetInt("BEST_SCORE_RACE"));
		Assert.Equal(250, PlayerPrefs.GetInt("BEST_SCORE_TIME"));
		Assert.Equal(260, PlayerPrefs.GetInt("BEST_SCORE_INTER"));
		Assert.Equal(270, PlayerPrefs.GetInt("BEST_SCORE_FREE"));
	}

	// Pattern "3,2": the interstitial after the 3rd game over, then after every 2nd; none once
	// credit was bought, and then hard-mode Kiip is offered instead.
	[Fact]
	public void AdPattern_FollowsDisplayPatternUntilCreditIsBought()
	{
		GameData.currentAdConfig = AdConfig("3,2", true);
		GameData.PatternIndex = 0;
		GameData.PatternCount = 0;
		StartEvent(GameType.RACE, GameMode.SINGLE);
		int[] shownAfter = new int[6];
		for (int i = 0; i < 6; i++) {
			GameOver(0);
			shownAfter[i] = LogCount("[android] showAd(");
			// The count is saved, so the menu's load between games keeps it.
			GameData.load();
		}
		Assert.Equal(new int[] { 0, 0, 1, 1, 2, 2 }, shownAfter);
		Assert.Equal(1, GameData.PatternIndex);
		Assert.Equal(1, GameData.PatternCount);
		Assert.Equal(4, LogCount("[android] saveMoment"));
		// The last game over offered Kiip, which had no reward: the fallback panel shows.
		Assert.Contains("No reward today", Run("show"));

		GameData.buyedCredit = 100;
		GameOver(0);
		GameOver(0);
		Assert.Equal(2, LogCount("[android] showAd("));
		Assert.Equal(6, LogCount("[android] saveMoment"));
	}

	// The surprise box asks Kiip for the moment; no reward brings 1000 credit and a note, a reward
	// brings nothing more.
	[Fact]
	public void Kiip_NoRewardFallsBackTo1000Credit()
	{
		GameData.currentAdConfig = AdConfig("9", false);
		StartEvent(GameType.RACE, GameMode.SINGLE);
		GameOver(100);
		int credit = GameData.credit;
		Run("click SurpriseBox");
		Assert.True(Logged("[android] saveMoment(bestscoremoment)"));
		Assert.Equal(credit + 1000, GameData.credit);
		Assert.Contains("No reward today", Run("show"));
		Run("click KiipClose");

		AndroidJavaObject.answers["saveMoment"] = 1;
		GameOver(200);
		credit = GameData.credit;
		Run("click SurpriseBox");
		Assert.Equal(credit, GameData.credit);
		Assert.DoesNotContain("No reward today", Run("show"));
	}

	// The earnings go to the credit at once and are counted up on screen in shrinking steps, never
	// past the total.
	[Fact]
	public void Earnings_AddedOnceAndCountedUp()
	{
		GameData.currentAdConfig = AdConfig("9", false);
		GameData.credit = 100;
		StartEvent(GameType.RACE, GameMode.SINGLE);
		GameOver(5200);
		Assert.Equal(5300, GameData.credit);
		Text earned = gameOverPanel.GetComponent<GamOverPanelControl>().earnedCashText;
		string steps = "";
		for (int i = 0; i < 300; i++) {
			Engine.Step();
			if (earned.text != "" && !steps.EndsWith(" " + earned.text)) {
				steps += " " + earned.text;
			}
		}
		Assert.StartsWith(" 1000 2000 2500 3000 3500 3750 4000 4250 4350 4450", steps);
		Assert.EndsWith(" 5200", steps);
		Assert.Equal(5300, GameData.credit);
	}
}
