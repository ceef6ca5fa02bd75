using UnityEngine;

/// <summary>
/// Registers the game's scenes under the build indices of GameScenes, and the prefabs that the
/// code loads from Resources.
/// </summary>
public static class Scenes
{
	public static void RegisterAll()
	{
		Prefabs.RegisterAll();
		Engine.RegisterScene((int)GameScenes.MAINMENU, "MainMenu", MainMenuScene.Create);
		Engine.RegisterScene((int)GameScenes.GAMELOADING, "GameLoadingScene", () => new GameObject("GameLoading").AddComponent<GameLoadingSceneControl>());
		Engine.RegisterScene((int)GameScenes.GAME, "Game", GameScene.Create);
	}
}
