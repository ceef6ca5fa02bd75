/// <summary>
/// Driving inputs: accelerate, brake, handbrake, and steering left or right.
/// </summary>
public enum InputButton
{
    ACCE,
    BRAKE,
    HANDBRAKE,
    LEFTSTEER,
    RIGHTSTEER,
}
