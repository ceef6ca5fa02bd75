/// <summary>
/// Game flow states: menus, car and track selection, play, pause, game over.
/// </summary>
public enum GameState {
    MAINMENU,
    SETTINGS,
    SELECTCAR,
    UPGRADECAR,
    SELECTLOCATION,
    SELECTGAMETYPE,
    SELECTDIFFICULTY,
    PREPARETOPLAY,
    READYTOPLAY,
    PLAY,
    PAUSE,
    GAMOVERPREPARE,
    GAMEOVER,
}
