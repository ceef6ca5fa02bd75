/// <summary>
/// Car controller hooks: start with a car, frame and physics updates, destroy.
/// </summary>
public interface ICarControl
{
    void Start_Controller(BaseCarControl baseCarControl);

	void Update_Controller();

	void FixedUpdate_Controller();

    void Destroy_Controller();
}
