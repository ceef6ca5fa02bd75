using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules the main menu rests on: settings, the store answer, the daily reward, strings,
/// GameData's formats and saving, the ad config and the weighted ad pick.
/// </summary>
public class MenuRuleTests : GameTest
{
	// Settings: units and steering flip, graphics cycles both ways and is only applied by save, languages by index.
	[Fact]
	public void SettingsCycleUnitsSteeringGraphicsAndLanguage()
	{
		Load(GameScenes.MAINMENU);
		Run("click Settings", "click ChangeMeter", "click ChangeMeter", "click ChangeSteering");
		Assert.Equal(MetricType.METER, GameData.CURRENT_METRIC_TYPE);
		Assert.Equal(SteeringType.TOUCH, GameData.CURRENT_STEERING_TYPE);
		Run("click ChangeSteering");
		Assert.Equal(SteeringType.TILT, GameData.CURRENT_STEERING_TYPE);
		Assert.Equal("Tilt", TextOf("SteeringValue"));

		string[] forward = { "High", "Low", "Normal" };
		foreach (string step in forward) {
			Run("click GfxNext");
			Assert.Equal(step, TextOf("GfxValue"));
		}
		string[] back = { "Low", "High", "Normal" };
		foreach (string step in back) {
			Run("click GfxPrev");
			Assert.Equal(step, TextOf("GfxValue"));
		}
		Run("click GfxPrev");
		Assert.Equal(GFXQuality.NORMAL, GameData.CURRENT_GFX_QUALITY);

		Run("click Language", "click Lang_Turkish");
		Assert.Equal(LanguageType.Turkish, GameData.CURRENT_LANGUAGE);
		// An unknown index keeps the language but still prompts for the restart.
		Run("click RestartLater", "call SettingsPanel SettingsMenuOperations languageSelection 23");
		Assert.Equal(LanguageType.Turkish, GameData.CURRENT_LANGUAGE);
		Assert.True(Shown("RestartPanel"));
	}

	// Settings save in the menu: HIGH asks first; the saved quality is tracked as "GFX QUALITY (HIGH)";
	// the state returns to MAINMENU so Back then asks to quit.
	[Fact]
	public void MenuSaveConfirmsHighTracksItAndReturnsToMainMenuState()
	{
		QualitySettings.SetQualityLevel(1);
		Load(GameScenes.MAINMENU);
		Run("click Settings", "click GfxNext", "click SettingsSave");
		Assert.True(Shown("GfxConfirmDialog"));
		Assert.Equal(GFXQuality.NORMAL, GameData.CURRENT_GFX_QUALITY);
		Run("click GfxCancel");
		Assert.False(Shown("GfxConfirmDialog"));
		Assert.Equal(GameState.SETTINGS, GameData.CURRENT_GAME_STATE);

		Run("click SettingsSave", "click GfxConfirm");
		Assert.False(Shown("GfxConfirmDialog"));
		Assert.Equal(GFXQuality.HIGH, GameData.CURRENT_GFX_QUALITY);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.True(Logged("trackEvent: GFX QUALITY (HIGH), CHANGED"));
		Assert.Equal(GameState.MAINMENU, GameData.CURRENT_GAME_STATE);
		Assert.True(Shown("MainMenuPanel"));

		Run("key Escape 1");
		Assert.True(Shown("QuitDialog"));
	}

	// Settings in the game's pause panel: no graphics panel, no confirm, graphics not applied,
	// audio and units saved, the pause state kept.
	[Fact]
	public void InGameSaveKeepsAudioAndUnitsOnly()
	{
		QualitySettings.SetQualityLevel(1);
		GameData.CURRENT_GAME_STATE = GameState.PREPARETOPLAY;
		Load(GameScenes.GAME);
		Run("click StartRace", "frames 250", "click Pause", "frames 1");
		Assert.Equal(GameState.PAUSE, GameData.CURRENT_GAME_STATE);
		Assert.Null(GameObject.Find("GfxPanel"));

		Run("click ChangeMeter", "toggle MusicToggle off", "call PauseSettings SettingsMenuOperations changeGfx 1", "click SettingsSave");
		Assert.False(Shown("GfxConfirmDialog"));
		Assert.Equal((int)MetricType.MILE, PlayerPrefs.GetInt("METRIC_TYPE"));
		Assert.Equal(0, PlayerPrefs.GetInt("MUSIC_ENABLED"));
		Assert.Equal(GFXQuality.NORMAL, GameData.CURRENT_GFX_QUALITY);
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.False(Logged("GFX QUALITY"));
		Assert.Equal(GameState.PAUSE, GameData.CURRENT_GAME_STATE);
	}

	// The store answer: price slots, bundle texts by flags, each product's grant when paid.
	[Fact]
	public void StorePricesBundleStatesAndPaidProducts()
	{
		AndroidJavaObject.answers["getCreditPrices"] = "p0;p1;p2;p3;p4;p5;p6";
		Load(GameScenes.MAINMENU);
		Run("click Store", "frames 1");
		Assert.Equal("p0", TextOf("Credit1Price"));
		Assert.Equal("p3", TextOf("Credit4Price"));
		Assert.Equal("p6", TextOf("Credit5Price"));
		Assert.Equal("p5", TextOf("Credit6Price"));
		GameData.BUNDLE_UNLOCK = true;
		Run("frames 1");
		Assert.Equal("p4", TextOf("Credit5Price"));
		Assert.Equal("PURCHASED", TextOf("Credit6Price"));
		GameData.BUNDLE_UNLOCK = false;
		Run("frames 1");

		int credit = GameData.credit;
		AndroidJavaObject.answers["buyFromStore"] = 1;
		Run("click BuyCredit1", "click BuyCredit3", "click BuyCredit4");
		Assert.Equal(credit + 5000 + 30000 + 75000, GameData.credit);
		Assert.Equal(110000, GameData.buyedCredit);
		// Without either bundle the bundle button buys both.
		Run("click BuyAllCars", "frames 1");
		Assert.True(Logged("[android] buyFromStore(unlockbuy_all_car)"));
		Assert.True(GameData.BUNDLE_UNLOCK && GameData.BUNDLE_BUY);
		Assert.Equal(1, PlayerPrefs.GetInt("BUNDLE_BUY"));
		Assert.False(Find<Button>("BuyAllCars").interactable);
		Assert.False(Find<Button>("UnlockAllCars").interactable);
		Assert.Equal("PURCHASED", TextOf("Credit5Price"));
	}

	// The daily reward: no claim date gives 500, the same day nothing, another month 2500 as monthly.
	[Fact]
	public void DailyRewardByLastClaimDate()
	{
		Load(GameScenes.MAINMENU);
		Assert.Equal(500, GameData.credit);
		Assert.NotNull(GameObject.Find("DailyTitle"));
		Assert.Null(GameObject.Find("MonthlyTitle"));

		string check = "call DailyReward DailyRewardControl checkReward";
		Run("click DailyRewardOk", check);
		Assert.Equal(500, GameData.credit);
		Assert.Null(GameObject.Find("DailyRewardPanel"));

		PlayerPrefs.SetString("DAILY_REWARD_DATE", DateTime.Now.AddMonths(-1).ToString("yyyy-MM-dd"));
		Run(check);
		Assert.Equal(3000, GameData.credit);
		Assert.Equal("2500", TextOf("DailyCredit"));
		Assert.NotNull(GameObject.Find("MonthlyTitle"));
		Assert.Null(GameObject.Find("DailyTitle"));
		Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), PlayerPrefs.GetString("DAILY_REWARD_DATE"));
	}

	// TextLocalization: a language without a column reads English; an unknown key reads as itself.
	[Fact]
	public void TextLocalizationFallsBackToEnglishAndToTheKey()
	{
		TextLocalization.SelectLanguage(LanguageType.Turkish.ToString());
		Assert.Equal("Time Trial", TextLocalization.Get("time_trial_def"));
		Assert.Equal("no_such_key", TextLocalization.Get("no_such_key"));
		TextLocalization.SelectLanguage(LanguageType.English.ToString());
	}

	// GameData's formats: times, distances in metres, km and miles, speeds.
	[Fact]
	public void GameDataFormatsTimesDistancesAndSpeeds()
	{
		GameData.CURRENT_METRIC_TYPE = MetricType.METER;
		Assert.Equal("02:05", GameData.GetTimeString(125.9f));
		Assert.Equal("01:05.25", GameData.GetTimeWithMilisString(65.25f));
		Assert.Equal("850 m", GameData.GetDistanceString(850.7f));
		Assert.Equal("1.25 km", GameData.GetDistanceString(1250f));
		Assert.Equal("36", GameData.GetSpeedString(10f));
		GameData.CURRENT_METRIC_TYPE = MetricType.MILE;
		Assert.Equal("2.00 mi", GameData.GetDistanceString(3218.688f));
		Assert.Equal("0.31 mi", GameData.GetDistanceString(500f));
		Assert.Equal("22", GameData.GetSpeedString(10f));
	}

	// GameData save/load through the prefs file: settings and progress come back, the current event is not saved.
	[Fact]
	public void GameDataSaveLoadRoundTripLeavesTheCurrentEventOut()
	{
		GameData.CURRENT_LANGUAGE = LanguageType.Greek;
		GameData.CURRENT_METRIC_TYPE = MetricType.MILE;
		GameData.CURRENT_GFX_QUALITY = GFXQuality.LOW;
		GameData.isSoundEnabled = false;
		GameData.musicVolume = 0.25f;
		GameData.credit = 4321;
		GameData.currentLevel = 3;
		GameData.BUNDLE_BUY = true;
		GameData.BEST_SCORE_TIME = 77;
		GameData.CURRENT_CAR_INDEX = 2;
		GameData.SPAWN_INDEX = 5;
		GameData.CURRENT_GAME_TYPE = GameType.INTERCEPTOR;
		GameData.save();

		PlayerPrefs.Open(prefsPath);
		GameData.CURRENT_LANGUAGE = LanguageType.English;
		GameData.CURRENT_METRIC_TYPE = MetricType.METER;
		GameData.CURRENT_GFX_QUALITY = GFXQuality.HIGH;
		GameData.isSoundEnabled = true;
		GameData.musicVolume = 1f;
		GameData.credit = 0;
		GameData.currentLevel = 0;
		GameData.BUNDLE_BUY = false;
		GameData.BEST_SCORE_TIME = 0;
		GameData.CURRENT_CAR_INDEX = 0;
		GameData.SPAWN_INDEX = 0;
		GameData.CURRENT_GAME_TYPE = GameType.RACE;
		GameData.load();

		Assert.Equal(LanguageType.Greek, GameData.CURRENT_LANGUAGE);
		Assert.Equal(MetricType.MILE, GameData.CURRENT_METRIC_TYPE);
		Assert.Equal(GFXQuality.LOW, GameData.CURRENT_GFX_QUALITY);
		Assert.False(GameData.isSoundEnabled);
		Assert.Equal(0.25f, GameData.musicVolume);
		Assert.Equal(4321, GameData.credit);
		Assert.Equal(3, GameData.currentLevel);
		Assert.True(GameData.BUNDLE_BUY);
		Assert.Equal(77, GameData.BEST_SCORE_TIME);
		Assert.Equal(2, GameData.CURRENT_CAR_INDEX);
		Assert.Equal(0, GameData.SPAWN_INDEX);
		Assert.Equal(GameType.RACE, GameData.CURRENT_GAME_TYPE);
	}

	const string adJson = "{\"adverts\":[{\"advertise_type\":\"Interstail\",\"display_status\":true,\"display_pattern\":\"1,2\",\"advertisers\":["
		+ "{\"name\":\"ADMob\",\"display_percentage\":20,\"display_status\":true},{\"name\":\"Off\",\"display_percentage\":0,\"display_status\":true},"
		+ "{\"name\":\"Facebook\",\"display_percentage\":80,\"display_status\":true}]},"
		+ "{\"advertise_type\":\"Video\",\"display_status\":false,\"advertisers\":[{\"name\":\"Vungle\",\"display_percentage\":0}]}]}";

	// The ad config's lookups by type and by name; missing ones are null.
	[Fact]
	public void AdConfigLooksUpTypesAndAdvertisers()
	{
		AdvertiseConfig config = Newtonsoft.Json.JsonConvert.DeserializeObject<AdvertiseConfig>(adJson);
		AdvertiseItem inter = config.getAdvertiseItemByType("Interstail");
		Assert.Equal("1,2", inter.getDisplayPattern());
		Assert.Equal(80, inter.getAdvertiserByName("Facebook").getDisplayPercentage());
		Assert.Null(inter.getAdvertiserByName("AppLovin"));
		Assert.False(config.getAdvertiseItemByType("Video").getDisplayStatus());
		Assert.Null(config.getAdvertiseItemByType("Banner"));
	}

	// AdHelper.getWeightedRandomAd: picks in proportion to the percentages, never a 0 % advertiser; none when all are 0.
	[Fact]
	public void WeightedAdPickFollowsPercentages()
	{
		AdvertiseConfig config = Newtonsoft.Json.JsonConvert.DeserializeObject<AdvertiseConfig>(adJson);
		List<AdvertiserItem> advertisers = config.getAdvertiseItemByType("Interstail").getAdvertiserItems();
		UnityEngine.Random.InitState(7);
		Dictionary<string, int> picks = new Dictionary<string, int> { { "ADMob", 0 }, { "Off", 0 }, { "Facebook", 0 } };
		for (int i = 0; i < 10000; i++) {
			picks[AdHelper.getWeightedRandomAd(advertisers).getName()]++;
		}
		Assert.Equal(0, picks["Off"]);
		Assert.InRange(picks["ADMob"], 1700, 2300);
		Assert.InRange(picks["Facebook"], 7700, 8300);
		Assert.Null(AdHelper.getWeightedRandomAd(config.getAdvertiseItemByType("Video").getAdvertiserItems()));
	}
}
