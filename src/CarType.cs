/// <summary>
/// Categories of car: the player's own, a rival, or police.
/// </summary>
public enum CarType {
    PLAYER,
    RIVAL,
    POLICE,
}
