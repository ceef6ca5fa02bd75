/// <summary>
/// Distance units: meters or miles.
/// </summary>
public enum MetricType
{
    METER,
    MILE,
}
