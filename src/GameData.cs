/*
 * Holds shared state in static fields, so any scene can read or change it at any time. Settings
 * and progress reach PlayerPrefs as one batch through save(). addCredit and incLevel change a
 * field and save right away. The string helpers turn seconds, metres and metres per second into
 * HUD text. The two Android calls look up the running activity anew on each call and call one of
 * its Java methods by name.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// Settings, progress and the current event, shared by every screen. save() and load() keep the
/// settings and the progress in PlayerPrefs; the current event is set by the menus for each game
/// and is never saved.
/// </summary>
public static class GameData {

	// The current event.
	public static GameState CURRENT_GAME_STATE = GameState.MAINMENU;
	public static GameType CURRENT_GAME_TYPE = GameType.RACE;
	public static GameMode CURRENT_GAME_MODE = GameMode.SINGLE;
	public static GameDifficulty CURRENT_GAME_DIFICULTY = GameDifficulty.EASY;
	/// <summary>
	/// CameraControl clamps this to the route manager's range to pick the start point. Race and
	/// time trial also pass it unclamped to generateCurrentRoute.
	/// </summary>
	public static int SPAWN_INDEX = 0;
	public static float TARGET_TIME_1 = 0;
	public static float TARGET_TIME_2 = 0;
	public static float TARGET_TIME_3 = 0;
	public static int CURRENT_REWARD_1 = 0;
	public static int CURRENT_REWARD_2 = 0;
	public static int CURRENT_REWARD_3 = 0;
	/// <summary>
	/// CameraControl uses this as an index into its five view offsets, so it must stay within 0-4.
	/// Views 1 and 3 are fixed to the car; the others follow it.
	/// </summary>
	public static int CURRENT_CAMERA_POSITON = 0;

	// Settings.
	public static LanguageType CURRENT_LANGUAGE = LanguageType.English;
	public static MetricType CURRENT_METRIC_TYPE = MetricType.METER;
	public static SteeringType CURRENT_STEERING_TYPE = SteeringType.TILT;
	public static GFXQuality CURRENT_GFX_QUALITY = GFXQuality.NORMAL;
	public static bool isSoundEnabled = true;
	public static bool isMusicEnabled = true;
	public static float soundVolume = 1;
	public static float musicVolume = 1;
	public static float tiltSens = 0;
	public static float touchSens = 0;

	// Progress.
	public static int CURRENT_CAR_INDEX = 0;
	public static int currentLevel = 0;
	public static int credit = 0;
	public static int buyedCredit = 0;
	public static bool isFacebookLiked = false;
	public static bool BUNDLE_UNLOCK = false;
	public static bool BUNDLE_BUY = false;
	public static int BEST_SCORE_FREE = 0;
	public static int BEST_SCORE_RACE = 0;
	public static int BEST_SCORE_TIME = 0;
	public static int BEST_SCORE_INTER = 0;
	public static int PatternIndex = 0;
	public static int PatternCount = 0;

	// Session only.
	public static bool isSocialEnabled = false;
	/// <summary>
	/// True until the main menu has started its one sign-in of the run.
	/// </summary>
	public static bool googleLogin = true;
	public static AdvertiseConfig currentAdConfig;
	public static AdvertiseConfig defaultAdConfig;
	public static MissionItem currentRetantionMission;

	/// <summary>
	/// How much the cameras widen their field of view on screens narrower than 16:9; 1 on 16:9
	/// and wider screens.
	/// </summary>
	public static float aspectCorrection {
		// The float cast keeps the ratio from becoming an integer division. On a 1024x768 screen
		// the ratio is 1.333, so the result is 1.778 / 1.333 = 1.333. A 21:9 screen gives a value
		// below 1, and the Max brings it up to 1.
		get { return Mathf.Max (1.0f, (16.0f / 9.0f) / ((float)Screen.width / Screen.height)); }
	}

	public static void save ()
	{
		// These key strings are the only link to load(), so renaming one here orphans the stored
		// value. Enums are stored as their numbers, so reordering an enum changes what saved data
		// means.
		PlayerPrefs.SetInt ("LANGUAGE", (int)CURRENT_LANGUAGE);
		PlayerPrefs.SetInt ("METRIC_TYPE", (int)CURRENT_METRIC_TYPE);
		PlayerPrefs.SetInt ("STEERING_TYPE", (int)CURRENT_STEERING_TYPE);
		PlayerPrefs.SetInt ("GFX_QUALITY", (int)CURRENT_GFX_QUALITY);
		PlayerPrefs.SetInt ("SOUND_ENABLED", isSoundEnabled ? 1 : 0);
		PlayerPrefs.SetInt ("MUSIC_ENABLED", isMusicEnabled ? 1 : 0);
		PlayerPrefs.SetFloat ("SOUND_VOLUME", soundVolume);
		PlayerPrefs.SetFloat ("MUSIC_VOLUME", musicVolume);
		PlayerPrefs.SetFloat ("TILT_SENS", tiltSens);
		PlayerPrefs.SetFloat ("TOUCH_SENS", touchSens);
		PlayerPrefs.SetInt ("FACEBOOK_LIKED", isFacebookLiked ? 1 : 0);
		PlayerPrefs.SetInt ("CURRENT_LEVEL", currentLevel);
		PlayerPrefs.SetInt ("CREDIT", credit);
		PlayerPrefs.SetInt ("BUYED_CREDIT", buyedCredit);
		PlayerPrefs.SetInt ("BUNDLE_UNLOCK", BUNDLE_UNLOCK ? 1 : 0);
		PlayerPrefs.SetInt ("BUNDLE_BUY", BUNDLE_BUY ? 1 : 0);
		PlayerPrefs.SetInt ("BEST_SCORE_FREE", BEST_SCORE_FREE);
		PlayerPrefs.SetInt ("BEST_SCORE_RACE", BEST_SCORE_RACE);
		PlayerPrefs.SetInt ("BEST_SCORE_TIME", BEST_SCORE_TIME);
		PlayerPrefs.SetInt ("BEST_SCORE_INTER", BEST_SCORE_INTER);
		PlayerPrefs.SetInt ("PATTERN_INDEX", PatternIndex);
		PlayerPrefs.SetInt ("PATTERN_COUNT", PatternCount);
		PlayerPrefs.SetInt ("CURRENT_CAR_INDEX", CURRENT_CAR_INDEX);
		// Writes the keys to storage now rather than waiting for the application to quit.
		PlayerPrefs.Save ();
	}

	public static void load ()
	{
		// Each default matches the field's initializer, so a first run without saved data keeps
		// the same values.
		CURRENT_LANGUAGE = (LanguageType)PlayerPrefs.GetInt ("LANGUAGE", (int)LanguageType.English);
		CURRENT_METRIC_TYPE = (MetricType)PlayerPrefs.GetInt ("METRIC_TYPE", (int)MetricType.METER);
		CURRENT_STEERING_TYPE = (SteeringType)PlayerPrefs.GetInt ("STEERING_TYPE", (int)SteeringType.TILT);
		CURRENT_GFX_QUALITY = (GFXQuality)PlayerPrefs.GetInt ("GFX_QUALITY", (int)GFXQuality.NORMAL);
		// Bools are stored as 1 or 0, and any stored number other than 1 reads as false.
		isSoundEnabled = PlayerPrefs.GetInt ("SOUND_ENABLED", 1) == 1;
		isMusicEnabled = PlayerPrefs.GetInt ("MUSIC_ENABLED", 1) == 1;
		soundVolume = PlayerPrefs.GetFloat ("SOUND_VOLUME", 1);
		musicVolume = PlayerPrefs.GetFloat ("MUSIC_VOLUME", 1);
		tiltSens = PlayerPrefs.GetFloat ("TILT_SENS", 0);
		touchSens = PlayerPrefs.GetFloat ("TOUCH_SENS", 0);
		isFacebookLiked = PlayerPrefs.GetInt ("FACEBOOK_LIKED", 0) == 1;
		currentLevel = PlayerPrefs.GetInt ("CURRENT_LEVEL", 0);
		credit = PlayerPrefs.GetInt ("CREDIT", 0);
		buyedCredit = PlayerPrefs.GetInt ("BUYED_CREDIT", 0);
		BUNDLE_UNLOCK = PlayerPrefs.GetInt ("BUNDLE_UNLOCK", 0) == 1;
		BUNDLE_BUY = PlayerPrefs.GetInt ("BUNDLE_BUY", 0) == 1;
		BEST_SCORE_FREE = PlayerPrefs.GetInt ("BEST_SCORE_FREE", 0);
		BEST_SCORE_RACE = PlayerPrefs.GetInt ("BEST_SCORE_RACE", 0);
		BEST_SCORE_TIME = PlayerPrefs.GetInt ("BEST_SCORE_TIME", 0);
		BEST_SCORE_INTER = PlayerPrefs.GetInt ("BEST_SCORE_INTER", 0);
		PatternIndex = PlayerPrefs.GetInt ("PATTERN_INDEX", 0);
		PatternCount = PlayerPrefs.GetInt ("PATTERN_COUNT", 0);
		CURRENT_CAR_INDEX = PlayerPrefs.GetInt ("CURRENT_CAR_INDEX", 0);
	}

	public static void addCredit (int amount)
	{
		// Each call writes every setting and all progress, not only the credit.
		credit += amount;
		save ();
	}

	public static void incLevel ()
	{
		currentLevel++;
		save ();
	}

	/// <summary>
	/// Build indices follow GameScenes.
	/// </summary>
	public static GameScenes GetCurrentScene ()
	{
		// Application.loadedLevel is the build index of the loaded scene. The cast holds only
		// while the build order matches the GameScenes values.
		return (GameScenes)Application.loadedLevel;
	}

	/// <summary>
	/// "mm:ss"
	/// </summary>
	public static string GetTimeString (float seconds)
	{
		// Both parts are truncated. For example, 125.7 s becomes "02:05". Above 99 minutes, the
		// minutes widen to three digits.
		return string.Format ("{0:00}:{1:00}", (int)(seconds / 60), (int)(seconds % 60));
	}

	/// <summary>
	/// "mm:ss.ff", ff in hundredths of a second.
	/// </summary>
	public static string GetTimeWithMilisString (float seconds)
	{
		// Hundredths come from the truncated total, so 125.678 s gives 12567 % 100 = 67, which
		// prints "02:05.67".
		return string.Format ("{0:00}:{1:00}.{2:00}", (int)(seconds / 60), (int)(seconds % 60), (int)(seconds * 100) % 100);
	}

	/// <summary>
	/// In METER: "850 m" under a kilometre, else "1.25 km"; in MILE: "0.53 mi".
	/// </summary>
	public static string GetDistanceString (float metres)
	{
		if (CURRENT_METRIC_TYPE == MetricType.MILE) {
			// A mile is 1609.344 m, so 850 m gives "0.53 mi". The invariant culture keeps the
			// decimal point in locales that write a comma.
			return (metres / 1609.344f).ToString ("0.00", CultureInfo.InvariantCulture) + " mi";
		}
		if (metres < 1000) {
			// The cast truncates, so 999.9 m shows "999 m", and exactly 1000 m goes on to "1.00
			// km".
			return (int)metres + " m";
		}
		return (metres / 1000.0f).ToString ("0.00", CultureInfo.InvariantCulture) + " km";
	}

	/// <summary>
	/// The number only, in whole km/h or mph; the HUD shows the unit.
	/// </summary>
	public static string GetSpeedString (float metresPerSecond)
	{
		if (CURRENT_METRIC_TYPE == MetricType.MILE) {
			// One metre per second is 2.2369363 mph or 3.6 km/h. For example, 30 m/s shows "67" in
			// MILE and "108" otherwise, truncated rather than rounded.
			return ((int)(metresPerSecond * 2.2369363f)).ToString ();
		}
		return ((int)(metresPerSecond * 3.6f)).ToString ();
	}

	/// <summary>
	/// There is no analytics service here, so the event goes to the log.
	/// </summary>
	public static void trackEvent (string category, string action, string label, int value)
	{
		Debug.Log ("trackEvent: " + category + ", " + action + ", " + label + ", " + value);
	}

	public static int CallAndroidMethodCurrentActivity (string method, string param)
	{
		// The named Java method must take one string and return an int, or the call fails.
		return getCurrentActivity ().Call<int> (method, param);
	}

	public static string CallAndroidStringMethodCurrentActivity (string method, string param)
	{
		return getCurrentActivity ().Call<string> (method, param);
	}

	private static AndroidJavaObject getCurrentActivity ()
	{
		// UnityPlayer's static currentActivity is the Android activity that runs the game.
		AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		return unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
	}
}
