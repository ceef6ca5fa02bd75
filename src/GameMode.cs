/// <summary>
/// Whether a game runs in single or multi mode.
/// </summary>
public enum GameMode {
    SINGLE,
    MULTI
}
