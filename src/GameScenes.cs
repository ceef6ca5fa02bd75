/// <summary>
/// Scenes from dispatcher and intro, through loading and menus, to the game.
/// </summary>
public enum GameScenes {
    DISPATCHER,
    INTRO,
    MAINMENULOADING,
    MAINMENU,
    GAMELOADING,
    GAME,
}
