/*
 * Drives the main menu scene through the player's commands and checks what each menu feature
 * leaves behind: texts and panel states in the scene, GameData's statics, saved PlayerPrefs, and
 * the log lines for Android, Facebook and sign-in calls. Each test seeds PlayerPrefs or static
 * data before Load, because the menu reads them as the scene starts. It then clicks, presses keys
 * or runs frames, and asserts. Timed effects are reached by running a set number of frames. Banner
 * and sign-in checks count log lines rather than test for them, so a repeated call fails the test.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The main menu scene, one test a feature, played through the player's menu scene.
/// </summary>
public class MenuJobTests : GameTest
{
	/// <summary>
	/// Leaves the main menu at the location list with the monitor open and its points created;
	/// every test that clicks a point starts from here.
	/// </summary>
	void ToLocationList()
	{
		Load(GameScenes.MAINMENU);
		// The monitor opens 1.25 s after the location screen.
		Run("click Play", "click SelectCar", "frames 80");
	}

	// Saved data, the built-in ad config and the server request, the rating check after 1 s,
	// generated objectives in the loaded strings, the Facebook SDK, sign-in, the daily reward once a day.
	[Fact]
	public void MenuStartLoadsDataAdsObjectivesAndStringsAndGivesTheDailyRewardOnce()
	{
		// Saved before loading because the menu reads them at start; the expected credit of 1700
		// is these 1200 plus the 500 daily reward shown in DailyCredit.
		PlayerPrefs.SetInt("CREDIT", 1200);
		PlayerPrefs.SetInt("CURRENT_LEVEL", 2);
		Load(GameScenes.MAINMENU);

		// The ad config is in place before the menu's first show asks for its banner.
		Assert.False(Logged("Exception"));
		// Exactly one call: the first show of the menu asks for its banner once.
		Assert.Equal(1, LogCount("[android] showBannerAd(1)"));
		Assert.Equal(2, GameData.currentLevel);
		Assert.Equal(1700, GameData.credit);
		// Today's date is saved in yyyy-MM-dd form, and the second load below checks against it.
		Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), PlayerPrefs.GetString("DAILY_REWARD_DATE"));
		Assert.Equal("500", TextOf("DailyCredit"));

		// With no ad_config saved, the built-in config is logged as the source and is used as the
		// same object.
		Assert.True(Logged("loaded from default"));
		Assert.Same(GameData.defaultAdConfig, GameData.currentAdConfig);
		// Disabled interstitial advertisers are dropped; the banner list keeps them.
		Assert.Null(GameData.currentAdConfig.getAdvertiseItemByType("Interstail").getAdvertiserByName("AppLovin"));
		Assert.NotNull(GameData.currentAdConfig.getAdvertiseItemByType("Banner").getAdvertiserByName("AppLovin"));
		// Only the opening and closing of the JSON request are matched, so the fields between them
		// can change without failing here.
		Assert.True(Logged("[android] sendServer({\"version_code\":22,"));
		Assert.True(Logged("\"command\":0}"));

		// With level 2 and no saved objectives, these three types are generated in this order and
		// saved; the third goes under the zero-based key GameTask2_type.
		Assert.Equal(new[] { GameTaskTypes.RACE_1ST_FINISH, GameTaskTypes.DISTANCE_INGAME, GameTaskTypes.COLLECT_CASH },
			MissionControl.GameTaskList.ConvertAll(t => t.type).ToArray());
		Assert.Equal((int)GameTaskTypes.COLLECT_CASH, PlayerPrefs.GetInt("GameTask2_type"));
		Assert.Equal("Finish 1 race in first place.", TextOf("Task1"));

		Assert.True(Logged("[facebook] init"));
		Assert.Equal(1, PlayerPrefs.GetInt("IsFbPublishSend"));

		// 45 frames fall short of the 1 s rating delay and 55 in all pass it, so both sides of the
		// timer are checked.
		Run("frames 45");
		Assert.False(Logged("checkRating"));
		Run("frames 10");
		Assert.True(Logged("[android] checkRating()"));
		// googleLogin is set by the base class, so the sign-in at start turns isSocialEnabled on.
		Assert.True(GameData.isSocialEnabled);

		// Another start the same day gives nothing.
		DailyRewardControl.isChecked = false;
		// Clearing isChecked lets the menu check again. The date saved above keeps credit at 1700
		// and the reward panel out of the show output.
		Load(GameScenes.MAINMENU);
		Assert.Equal(1700, GameData.credit);
		Assert.DoesNotContain("[DailyRewardPanel]", Run("show"));
	}

	// The screens forward, Escape one screen back, the quit dialog and quit; banners on the way.
	[Fact]
	public void EscapeWalksBackOneScreenAtATimeThenQuitDialogQuits()
	{
		Load(GameScenes.MAINMENU);
		// Hides are counted from here because the start may already log some; Play must add
		// exactly one.
		int hidden = LogCount("showBannerAd(0)");
		Run("click Play");
		Assert.Equal(GameState.SELECTCAR, GameData.CURRENT_GAME_STATE);
		Assert.True(Shown("SelectCarPanel"));
		Assert.False(Shown("MainMenuPanel"));
		Assert.Equal(hidden + 1, LogCount("showBannerAd(0)"));
		Run("click SelectCar");
		Assert.Equal(GameState.SELECTLOCATION, GameData.CURRENT_GAME_STATE);
		Assert.True(Shown("SelectLocationPanel"));
		// Two shows in all: one at the menu's start and one on reaching the location screen.
		Assert.Equal(2, LogCount("showBannerAd(1)"));

		// Each Escape steps back one state and swaps which panel has isEnabled set.
		Run("key Escape 1");
		Assert.Equal(GameState.SELECTCAR, GameData.CURRENT_GAME_STATE);
		Assert.False(Shown("SelectLocationPanel"));
		Assert.True(Shown("SelectCarPanel"));
		Run("key Escape 1");
		Assert.Equal(GameState.MAINMENU, GameData.CURRENT_GAME_STATE);
		Assert.True(Shown("MainMenuPanel"));
		Assert.False(Shown("SelectCarPanel"));
		Assert.False(Shown("QuitDialog"));

		// On the main menu, Escape opens the quit dialog instead of quitting; only QuitYes sets
		// quitRequested.
		Run("key Escape 1");
		Assert.True(Shown("QuitDialog"));
		Run("click QuitNo");
		Assert.False(Shown("QuitDialog"));
		Assert.False(Engine.quitRequested);
		Run("key Escape 1", "click QuitYes");
		Assert.True(Engine.quitRequested);
	}

	// A stored ad config wins over the built-in one, and its banner setting rules the banner calls.
	[Fact]
	public void StoredAdConfigIsUsedAndItsBannerOffStopsBannerCalls()
	{
		// The banner is off here. Interstail lists one enabled and one disabled advertiser, so the
		// loaded list keeps a single item.
		PlayerPrefs.SetString("ad_config", "{\"adverts\":[{\"advertise_type\":\"Banner\",\"display_status\":false,\"advertisers\":[]},"
			+ "{\"advertise_type\":\"Interstail\",\"display_status\":true,\"advertisers\":[{\"name\":\"ADMob\",\"display_percentage\":100,\"display_status\":true},"
			+ "{\"name\":\"Facebook\",\"display_percentage\":0,\"display_status\":false}]},"
			+ "{\"advertise_type\":\"InterstailHome\",\"display_status\":true,\"advertisers\":[]}]}");
		Load(GameScenes.MAINMENU);
		Assert.True(Logged("loaded from disk"));
		Assert.False(GameData.currentAdConfig.getAdvertiseItemByType("Banner").getDisplayStatus());
		Assert.Single(GameData.currentAdConfig.getAdvertiseItemByType("Interstail").getAdvertiserItems());
		// With the banner off, going to the location screen and back adds no hide call and no show
		// call.
		int hidden = LogCount("showBannerAd(0)");
		Run("click Play", "click SelectCar", "key Escape 1", "key Escape 1");
		Assert.Equal(GameState.MAINMENU, GameData.CURRENT_GAME_STATE);
		Assert.Equal(hidden, LogCount("showBannerAd(0)"));
		Assert.False(Logged("showBannerAd(1)"));
	}

	// Titles, icons and difficulties of the points; a newly advanced point is highlighted on the first visit only.
	[Fact]
	public void LocationListShowsEachPointAndHighlightsANewlyAdvancedPointOnce()
	{
		// Both the hard time trial and the advanced mark are saved before load, since the list
		// reads them when it is built.
		LocationData.spawnPoints[4].timeTrialDifficulty = GameDifficulty.HARD;
		PlayerPrefs.SetInt("UPDATED_SPAWN_INDEX", 4);
		Load(GameScenes.MAINMENU);
		Run("click Play", "click SelectCar", "frames 70");
		Assert.True(Shown("LocationMonitorPanel"));
		// On this first visit, point 4 appears as PointNew4, and the mark is saved as -1 so later
		// visits show it plain.
		Assert.Null(GameObject.Find("Point4"));
		Assert.NotNull(GameObject.Find("PointNew4"));
		Assert.Equal(-1, PlayerPrefs.GetInt("UPDATED_SPAWN_INDEX", 0));
		// After 30 more frames, the highlighted entry gives way to the normal Point4.
		Run("frames 30");
		Assert.NotNull(GameObject.Find("Point4"));

		Assert.Equal("Race", TextOf("PointTitle0"));
		Assert.Equal("Time Trial", TextOf("PointTitle4"));
		Assert.Equal("Interceptor", TextOf("PointTitle5"));
		Assert.Equal("Free Ride", TextOf("PointTitle6"));
		Assert.Equal("Easy", TextOf("PointDifficulty0"));
		Assert.Equal("Hard", TextOf("PointDifficulty4"));
		// The free ride point has no difficulty, so its text is empty.
		Assert.Equal("", TextOf("PointDifficulty6"));
		locationMenuOperations loc = Find<locationMenuOperations>("LocationMonitorPanel");
		Assert.Same(loc.timeTrialIcon, Find<Image>("PointIcon4").sprite);
		Assert.Same(loc.interceptorIcon, Find<Image>("PointIcon5").sprite);
		Assert.Same(loc.freeRideIcon, Find<Image>("PointIcon6").sprite);

		// On the second visit, the -1 saved above means point 4 is no longer highlighted.
		Run("key Escape 1", "click SelectCar", "frames 70");
		Assert.NotNull(GameObject.Find("Point4"));
		Assert.Null(GameObject.Find("PointNew4"));
	}

	// Choosing a point sets type and difficulty and shows its rewards, target times, distance and texts.
	[Fact]
	public void EventInfoShowsRewardsTargetTimesAndDistancePerTypeAndDifficulty()
	{
		// Set before the list is built: point 1's time trial becomes medium and point 0's race
		// becomes hard.
		LocationData.spawnPoints[1].timeTrialDifficulty = GameDifficulty.MEDIUM;
		LocationData.spawnPoints[0].raceDifficulty = GameDifficulty.HARD;
		ToLocationList();

		Run("click Point1");
		Assert.True(Shown("EventInfoPanel"));
		Assert.Equal(1, GameData.SPAWN_INDEX);
		Assert.Equal(GameType.TIMETRIAL, GameData.CURRENT_GAME_TYPE);
		Assert.Equal(GameDifficulty.MEDIUM, GameData.CURRENT_GAME_DIFICULTY);
		Assert.Equal("Time Trial", TextOf("EventTitle"));
		Assert.Equal("Reach the finish line within the target times.", TextOf("EventDescription"));
		Assert.Equal("Medium", TextOf("EventDifficulty"));
		Assert.Equal("3.50 km", TextOf("EventDistance"));
		// 3500 m × 0.025 − 30 = 57.5 s, then 10 s more a tier.
		Assert.Equal("00:57", TextOf("RewardText1"));
		// Tier 3 is 57.5 + 20 = 77.5 s and reads 01:17. Seconds are cut, not rounded, just as 57.5
		// reads 00:57.
		Assert.Equal("01:17", TextOf("RewardText3"));
		Assert.Equal("1500", TextOf("EarningText1"));
		Assert.Equal("350", TextOf("EarningText3"));
		Run("click CancelEvent");
		Assert.False(Shown("EventInfoPanel"));

		// The interceptor point has no distance; its targets run from 01:30 to 03:00, and it pays
		// the easy 1000.
		Run("click Point2");
		Assert.Equal(GameType.INTERCEPTOR, GameData.CURRENT_GAME_TYPE);
		Assert.Equal("", TextOf("EventDistance"));
		Assert.Equal("01:30", TextOf("RewardText1"));
		Assert.Equal("03:00", TextOf("RewardText3"));
		Assert.Equal("1000", TextOf("EarningText1"));

		// A hard race shows a place instead of a time and pays 2000; the second reward, read from
		// GameData, becomes 1000.
		Run("click Point0");
		Assert.Equal(GameDifficulty.HARD, GameData.CURRENT_GAME_DIFICULTY);
		Assert.Equal("Hard", TextOf("EventDifficulty"));
		Assert.Equal("1st", TextOf("RewardText1"));
		Assert.Equal("2000", TextOf("EarningText1"));
		Assert.Equal(1000, GameData.CURRENT_REWARD_2);

		Run("click Point6");
		Assert.Equal(GameType.FREE_RIDE, GameData.CURRENT_GAME_TYPE);
		Assert.Equal("Free Ride", TextOf("EventTitle"));
		Assert.Equal("", TextOf("EventDifficulty"));
		// Free ride has no rewards, so the earning panel is inactive and GameObject.Find, which
		// sees only active objects, returns null.
		Assert.Null(GameObject.Find("EarningPanel"));
	}

	// Starting an event tracks it, sets PREPARETOPLAY, and goes through the loading scene to the game.
	[Fact]
	public void StartingAnEventTracksItAndLoadsTheLoadingSceneThenTheGame()
	{
		LocationData.spawnPoints[2].interceptorDifficulty = GameDifficulty.HARD;
		ToLocationList();
		// Starting the event tracks two things: the event's type with its difficulty, and the car
		// index.
		Run("click Point2", "click StartEvent");
		Assert.True(Logged("trackEvent: INTERCEPTOR (HARD), PLAY"));
		Assert.True(Logged("trackEvent: CAR:0, PLAY"));
		Assert.Equal(GameState.PREPARETOPLAY, GameData.CURRENT_GAME_STATE);
		// The load runs at the next frame: one step shows the loading scene, and a second step
		// shows the game scene.
		Engine.Step();
		Assert.Equal("GameLoadingScene", Application.loadedLevelName);
		Engine.Step();
		Assert.Equal(GameScenes.GAME, GameData.GetCurrentScene());
	}

	// Audio, units, steering, sensitivity, language with its restart prompt, and a graphics save in the menu.
	[Fact]
	public void SettingsChangeAndSaveEverythingInTheMenu()
	{
		// Quality level 1 shows as Normal; GfxPrev then steps down to LOW, which is level 0.
		QualitySettings.SetQualityLevel(1);
		Load(GameScenes.MAINMENU);
		Run("click Settings");
		Assert.Equal(GameState.SETTINGS, GameData.CURRENT_GAME_STATE);
		Assert.True(Shown("SettingsPanel"));
		Assert.Equal("Meter", TextOf("MeterValue"));
		Assert.Equal("Normal", TextOf("GfxValue"));

		// Switching steering to touch puts the slider's 3 into touchSens and leaves tiltSens at 0.
		Run("toggle MusicToggle off", "slide SoundSlider 0.4", "click ChangeMeter", "click ChangeSteering", "slide SensitivitySlider 3");
		Assert.False(GameData.isMusicEnabled);
		Assert.Equal(0.4f, GameData.soundVolume);
		Assert.Equal(MetricType.MILE, GameData.CURRENT_METRIC_TYPE);
		Assert.Equal("Mile", TextOf("MeterValue"));
		Assert.Equal(SteeringType.TOUCH, GameData.CURRENT_STEERING_TYPE);
		Assert.Equal("Touch", TextOf("SteeringValue"));
		Assert.Equal(3f, GameData.touchSens);
		Assert.Equal(0f, GameData.tiltSens);

		// The language is saved at once and a restart is offered; RestartLater only closes the
		// prompt.
		Run("click Language", "click Lang_German");
		Assert.Equal(LanguageType.German, GameData.CURRENT_LANGUAGE);
		Assert.Equal((int)LanguageType.German, PlayerPrefs.GetInt("LANGUAGE"));
		Assert.False(Shown("LanguagePanel"));
		Assert.True(Shown("RestartPanel"));
		Run("click RestartLater");
		Assert.False(Shown("RestartPanel"));

		// This reference is held across the save. The save reloads the scene, so this car is
		// destroyed and compares as false, while a new car exists.
		BaseCarControl car = Object.FindObjectOfType<BaseCarControl>();
		Run("click GfxPrev", "click SettingsSave", "frames 1");
		Assert.False(Shown("GfxConfirmDialog"));
		Assert.Equal(GFXQuality.LOW, GameData.CURRENT_GFX_QUALITY);
		Assert.Equal(0, QualitySettings.GetQualityLevel());
		Assert.False(car);
		Assert.NotNull(Object.FindObjectOfType<BaseCarControl>());
		// The settings reach PlayerPrefs on save; music off is saved as 0.
		Assert.Equal((int)GFXQuality.LOW, PlayerPrefs.GetInt("GFX_QUALITY"));
		Assert.Equal((int)MetricType.MILE, PlayerPrefs.GetInt("METRIC_TYPE"));
		Assert.Equal(0, PlayerPrefs.GetInt("MUSIC_ENABLED"));
		Assert.Equal(3f, PlayerPrefs.GetFloat("TOUCH_SENS"));
		Assert.False(Shown("SettingsPanel"));
		Assert.True(Shown("MainMenuPanel"));

		Run("click Settings", "click Language", "click Lang_English", "click RestartNow");
		Assert.True(Engine.quitRequested);
	}

	// The like goes to the activity; coming back gives 1000 credit and a message, once.
	[Fact]
	public void FacebookLikeGivesThousandCreditOnceOnReturn()
	{
		Load(GameScenes.MAINMENU);
		int credit = GameData.credit;
		// Without a like, coming back from pause grants nothing.
		Run("pause", "resume");
		Assert.Equal(credit, GameData.credit);

		Run("click FacebookLike");
		Assert.True(Logged("[android] likeFacebook()"));
		// The first return after the like grants 1000, saves FACEBOOK_LIKED and removes the
		// button.
		Run("pause", "resume");
		Assert.Equal(credit + 1000, GameData.credit);
		Assert.Equal(1, PlayerPrefs.GetInt("FACEBOOK_LIKED"));
		Assert.True(Shown("MessageBox"));
		Assert.Equal("Congratulations", TextOf("MessageTitle"));
		Assert.Null(GameObject.Find("FacebookLike"));

		// A further return adds nothing.
		Run("pause", "resume");
		Assert.Equal(credit + 1000, GameData.credit);
	}

	// Leaderboards, achievements and the multiplayer entry sign in first when needed.
	[Fact]
	public void SocialButtonsSignInFirstWhenNeeded()
	{
		// With googleLogin off, 60 frames of the menu make no sign-in call.
		GameData.googleLogin = false;
		Load(GameScenes.MAINMENU);
		Run("frames 60");
		Assert.False(Logged("[pgs] authenticate"));

		// The first social button signs in before it shows; after that, Achievements opens without
		// signing in again.
		Run("click Leaderboards");
		Assert.Equal(1, LogCount("[pgs] authenticate"));
		Assert.Equal(1, LogCount("[pgs] showLeaderboards"));
		Run("click Achievements");
		Assert.Equal(1, LogCount("[pgs] authenticate"));
		Assert.Equal(1, LogCount("[pgs] showAchievements"));
		Assert.Equal(1, LogCount("[pgs] showLeaderboards"));

		// Clearing the flag makes Multiplayer sign in a second time, so isSocialEnabled decides
		// whether sign-in is needed.
		GameData.isSocialEnabled = false;
		Run("click Multiplayer");
		Assert.Equal(2, LogCount("[pgs] authenticate"));
		Assert.Equal(GameMode.MULTI, GameData.CURRENT_GAME_MODE);
		Assert.Equal(GameState.SELECTCAR, GameData.CURRENT_GAME_STATE);
		Assert.True(Shown("SelectCarPanel"));
	}

	// The dialog the activity asks for: remind me later keeps asking, no thanks and rate stop it.
	[Fact]
	public void RatingDialogRateRemindLaterAndNoThanks()
	{
		Load(GameScenes.MAINMENU);
		// Calls showRatingDialog on MainCamera's MenuCameraControl directly.
		string ask = "call MainCamera MenuCameraControl showRatingDialog";
		Run(ask);
		Assert.True(Shown("RateDialog"));
		Run("click RemindLater");
		Assert.False(Shown("RateDialog"));
		Assert.Equal(0, PlayerPrefs.GetInt("rated", 0));
		// No thanks saves rated as 1; after that, asking again opens no dialog.
		Run(ask, "click NoThanks");
		Assert.False(Shown("RateDialog"));
		Assert.Equal(1, PlayerPrefs.GetInt("rated", 0));
		Run(ask);
		Assert.False(Shown("RateDialog"));

		// Deleting rated lets the dialog show again, so Rate can be checked on its own.
		PlayerPrefs.DeleteKey("rated");
		Run(ask, "click Rate");
		Assert.False(Shown("RateDialog"));
		Assert.True(Logged("[android] rate()"));
		Assert.Equal(1, PlayerPrefs.GetInt("rated", 0));
	}

	// N/A prices when the store answers nothing, unpaid buys grant nothing, paid ones grant, bundle buttons follow.
	[Fact]
	public void StoreShowsNAAndGrantsOnlyPaidPurchases()
	{
		Load(GameScenes.MAINMENU);
		// With no answers set, the store gives back no prices, so each price reads N/A.
		Run("click Store", "frames 1");
		Assert.True(Shown("StorePanel"));
		Assert.Equal("N/A", TextOf("Credit1Price"));
		Assert.Equal("N/A", TextOf("Credit4Price"));
		Assert.Equal("UNLOCK&BUY ALL CARS", TextOf("BuyText"));
		Assert.True(Find<Button>("UnlockAllCars").interactable);

		int credit = GameData.credit;
		// Unanswered buys log the request but change neither the credit nor the bundle flag.
		Run("click BuyCredit2", "click UnlockAllCars", "frames 1");
		Assert.True(Logged("[android] buyFromStore(credit_2)"));
		Assert.Equal(credit, GameData.credit);
		Assert.False(GameData.BUNDLE_UNLOCK);

		// Answering 1 to buyFromStore makes buys succeed. credit_2 adds 12000 to credit, to
		// buyedCredit and to the saved CREDIT.
		AndroidJavaObject.answers["buyFromStore"] = 1;
		Run("click BuyCredit2", "click UnlockAllCars", "frames 1");
		Assert.Equal(credit + 12000, GameData.credit);
		Assert.Equal(12000, GameData.buyedCredit);
		Assert.Equal(credit + 12000, PlayerPrefs.GetInt("CREDIT"));
		Assert.True(GameData.BUNDLE_UNLOCK);
		// Once unlocked, the button is disabled and the label drops UNLOCK&.
		Assert.False(Find<Button>("UnlockAllCars").interactable);
		Assert.Equal("BUY ALL CARS", TextOf("BuyText"));
		Run("click BuyAllCars", "frames 1");
		Assert.True(Logged("[android] buyFromStore(buy_all_car)"));
		Assert.True(GameData.BUNDLE_BUY);
		Assert.False(Find<Button>("BuyAllCars").interactable);
		Run("click StoreClose");
		Assert.False(Shown("StorePanel"));
	}

	// The dialog and the main menu's panel show the three stored objectives with their done marks.
	[Fact]
	public void ObjectivesDialogAndPanelShowThreeObjectivesWithDoneMarks()
	{
		// The level is set in both PlayerPrefs and GameData. Titles show it plus one, so level 1
		// reads Level 2.
		PlayerPrefs.SetInt("CURRENT_LEVEL", 1);
		GameData.currentLevel = 1;
		GameTaskTypes[] types = { GameTaskTypes.HIT_TO_RIVAL, GameTaskTypes.COLLECT_CASH, GameTaskTypes.TIMETRIAL };
		for (int i = 0; i < 3; i++) {
			// Keys are zero-based and the shown rows are one-based: GameTask1 is Task2, and
			// GameTask2 is Task3.
			PlayerPrefs.SetInt("GameTask" + i + "_type", (int)types[i]);
		}
		// The 700 collected toward the second objective shows in its text, and the finished third
		// objective is ticked.
		PlayerPrefs.SetInt("GameTask1_val", 700);
		PlayerPrefs.SetInt("GameTask2_finished", 1);
		Load(GameScenes.MAINMENU);

		Assert.Equal("Current Objectives For Level 2", TextOf("MissionTitle"));
		Assert.Equal("Hit rival cars 1 times.", TextOf("Task1"));
		Assert.Equal("Collect 2500 cash in total. Collected: 700 ", TextOf("Task2"));
		Assert.False(Find<Toggle>("Task1Done").isOn);
		Assert.True(Find<Toggle>("Task3Done").isOn);

		Run("click Objectives");
		Assert.True(Shown("ObjectivesDialog"));
		Assert.Equal("Current Objectives For Level 2", TextOf("ObjectivesTitle"));
		Assert.Equal("Hit rival cars 1 times.", TextOf("Objective1"));
		Assert.Equal("Win 1 time trial in the best time.", TextOf("Objective3"));
		Assert.False(Find<Toggle>("Objective2Done").isOn);
		Assert.True(Find<Toggle>("Objective3Done").isOn);
		Run("click ObjectivesClose");
		Assert.False(Shown("ObjectivesDialog"));
	}

	// The multiplayer mode opens its panel instead of the list, cancelling leaves the room, a
	// match with the event's rewards waits.
	[Fact]
	public void MultiplayerModeOpensItsPanelCancelsAndAMatchWaitsForAnOpponent()
	{
		// With sign-in already on, Multiplayer and the car choice open the multiplayer panel in
		// place of the location monitor.
		GameData.isSocialEnabled = true;
		Load(GameScenes.MAINMENU);
		Run("click Multiplayer", "click SelectCar", "frames 70");
		Assert.Equal(GameMode.MULTI, GameData.CURRENT_GAME_MODE);
		Assert.True(Shown("MultiplayerPanel"));
		Assert.False(Shown("LocationMonitorPanel"));
		Run("click MultiCancel");
		Assert.True(Logged("[pgs] leaveRoom"));
		Assert.Equal(GameState.SELECTCAR, GameData.CURRENT_GAME_STATE);
		Assert.False(Shown("MultiplayerPanel"));

		// MultiInterceptor picks interceptor at spawn point 2, asks for an auto-matched room
		// (logged as 1 1) and loads the game scene.
		Run("click SelectCar", "frames 70", "click MultiInterceptor", "frames 2");
		Assert.True(Logged("[pgs] createRealTimeRoomWithAutoMatch 1 1"));
		Assert.Equal(GameType.INTERCEPTOR, GameData.CURRENT_GAME_TYPE);
		Assert.Equal(2, GameData.SPAWN_INDEX);
		Assert.Equal(GameScenes.GAME, GameData.GetCurrentScene());
		// 300 frames with no opponent leave the game in PREPARETOPLAY and not in multiplayer.
		Run("frames 300");
		Assert.Equal(GameState.PREPARETOPLAY, GameData.CURRENT_GAME_STATE);
		Assert.False(MultiPlayerHelper.isGameInMultiPlayer);
		// The quick match sets the rewards and target times as choosing the point does.
		Assert.Contains("[ReadyPanel] INTERCEPTOR | 01:30 | 1000 | 02:00 | 500 | 03:00 | 250 | WAITING FOR AN OPPONENT", Run("show"));
	}
}
