/// <summary>
/// Steering input methods: tilt or touch.
/// </summary>
public enum SteeringType
{
    TILT,
    TOUCH,
}
