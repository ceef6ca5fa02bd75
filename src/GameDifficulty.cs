/// <summary>
/// Three game difficulty levels, ordered from easy to hard.
/// </summary>
public enum GameDifficulty {
    EASY,
    MEDIUM,
    HARD,
}
