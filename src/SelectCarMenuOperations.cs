using UnityEngine;

/// <summary>
/// The car selection panel: shows the chosen car (GameData.CURRENT_CAR_INDEX) on the menu's car
/// spot when the menu starts, and again whenever changeCar is called.
/// </summary>
public class SelectCarMenuOperations : MonoBehaviour
{
	private MenuCameraControl menuCameraControl;

	void Start ()
	{
		changeCar ();
	}

	public void changeCar ()
	{
		if (!menuCameraControl) {
			menuCameraControl = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<MenuCameraControl> ();
		}
		menuCameraControl.generateCar ();
	}
}
