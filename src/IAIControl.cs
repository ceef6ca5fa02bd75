/// <summary>
/// Contract for AI logic: a per-tick update and a destroyed check.
/// </summary>
public interface IAIControl
{
    void AIUpdate();

    bool isDestroyed();
}
