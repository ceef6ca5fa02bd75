/// <summary>
/// Three graphics quality levels, ordered from low to high.
/// </summary>
public enum GFXQuality {
    LOW,
    NORMAL,
    HIGH,
}
