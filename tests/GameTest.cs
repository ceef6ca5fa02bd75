using System;
using System.IO;
using Facebook;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps its state in statics and the engine has one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine, its own PlayerPrefs file, the static state the game starts
/// with, and the player's scenes registered; commands run as the player types them.
/// </summary>
public abstract class GameTest : IDisposable
{
	static readonly GameType[] spawnTypes = { GameType.RACE, GameType.TIMETRIAL, GameType.INTERCEPTOR, GameType.RACE, GameType.TIMETRIAL, GameType.INTERCEPTOR, GameType.FREE_RIDE };
	protected string prefsPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".prefs");

	protected GameTest()
	{
		Engine.Reset();
		Engine.onLog = null;
		PlayerPrefs.Open(prefsPath);
		AndroidJavaObject.answers.Clear();
		GameData.load();
		GameData.CURRENT_GAME_STATE = GameState.MAINMENU;
		GameData.CURRENT_GAME_TYPE = GameType.RACE;
		GameData.CURRENT_GAME_MODE = GameMode.SINGLE;
		GameData.CURRENT_GAME_DIFICULTY = GameDifficulty.EASY;
		GameData.SPAWN_INDEX = 0;
		GameData.CURRENT_CAMERA_POSITON = 0;
		GameData.isSocialEnabled = false;
		GameData.googleLogin = true;
		GameData.currentAdConfig = null;
		GameData.currentRetantionMission = null;
		GameIstatistics.reset();
		MissionControl.GameTaskList.Clear();
		DailyRewardControl.isChecked = false;
		GameoverPreparePanelOperations.isSpawnUpdated = false;
		for (int i = 0; i < spawnTypes.Length; i++) {
			LocationData.spawnPoints[i] = new LocationData.SpawnPoint(i, spawnTypes[i], LocationData.spawnPoints[i].distance);
		}
		FB.IsLoggedIn = false;
		MultiPlayerHelper.cancelMultiplayer();
		MultiPlayerHelper.currentInterceptorAs = MultiPlayerHelper.INTERCEPTOR_AS_RIVAL;
		PoliceControl.currentActivePoliceCount = 0;
		TextLocalization.SelectLanguage(LanguageType.English.ToString());
		Scenes.RegisterAll();
		Engine.logLines.Clear();
	}

	public void Dispose()
	{
		Engine.Reset();
		File.Delete(prefsPath);
	}

	/// <summary>
	/// Loads a scene as the game does (at the next frame) and runs that frame.
	/// </summary>
	protected void Load(GameScenes scene)
	{
		Application.LoadLevel((int)scene);
		Engine.Step();
	}

	/// <summary>
	/// Runs the player's commands; returns what they printed.
	/// </summary>
	protected string Run(params string[] commands)
	{
		StringWriter output = new StringWriter();
		foreach (string command in commands) {
			Commands.Execute(command, output);
		}
		return output.ToString();
	}

	protected bool Logged(string text)
	{
		return Engine.logLines.Exists(line => line.Contains(text));
	}

	protected int LogCount(string text)
	{
		return Engine.logLines.FindAll(line => line.Contains(text)).Count;
	}

	protected T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	protected string TextOf(string name)
	{
		return Find<Text>(name).text;
	}

	/// <summary>
	/// A panel the menus show and hide through its Animator's "isEnabled".
	/// </summary>
	protected bool Shown(string panel)
	{
		return Find<Animator>(panel).GetBool("isEnabled");
	}

	protected static BaseCarControl Car(string tag)
	{
		return GameObject.FindGameObjectWithTag(tag).GetComponent<BaseCarControl>();
	}

	/// <summary>
	/// The event as the event info screen leaves it (targets 60, 75 and 90 s; rewards 1000, 500
	/// and 250), then the game scene.
	/// </summary>
	protected void LoadEvent(GameType type, int spawn)
	{
		GameData.CURRENT_GAME_TYPE = type;
		GameData.SPAWN_INDEX = spawn;
		GameData.TARGET_TIME_1 = 60f;
		GameData.TARGET_TIME_2 = 75f;
		GameData.TARGET_TIME_3 = 90f;
		GameData.CURRENT_REWARD_1 = 1000;
		GameData.CURRENT_REWARD_2 = 500;
		GameData.CURRENT_REWARD_3 = 250;
		Load(GameScenes.GAME);
	}
}
