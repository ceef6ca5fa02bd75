using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on every car: its ratings, upgrades and health, and the hub that starts the car's
/// ICarControl components in InitCar and then forwards Update, FixedUpdate and OnDestroy to them.
/// </summary>
public class BaseCarControl : MonoBehaviour
{
	public CarType carType;
	/// <summary>
	/// Suffix of the upgrade keys that CarFeaturesControl saves for this car.
	/// </summary>
	public int carId;
	/// <summary>
	/// 0-1; 1 after InitCar, 0 is wrecked.
	/// </summary>
	public float health = 1f;

	//Ratings of the car, 0-1
	public float topSpeed;
	public float acceleration;
	public float brake;
	public float steering;
	public float strength;
	/// <summary>
	/// Factor of the upgrade prices.
	/// </summary>
	public int upgrageMultiplier = 1;

	//Upgrade parts, set for the player in InitCar
	public float acceUpgrade;
	public float brakeUpgrade;
	public float steeringUpgrade;
	public float strengthUpgrade;
	public float nitroUpgrade;

	/// <summary>
	/// Half width and half length of the car, used for ray origins and particle places.
	/// </summary>
	public float carWidth = 1f;
	public float carHeight = 2.2f;
	/// <summary>
	/// The body that leans with the car's acceleration.
	/// </summary>
	public Transform playerBodyTrans;
	/// <summary>
	/// The engine's top rpm, for the engine sound and the rpm gauge.
	/// </summary>
	public float maxRpmForSound = 7000f;
	/// <summary>
	/// A marker object over the car.
	/// </summary>
	public GameObject cursor;
	/// <summary>
	/// 0 the player, 1-3 the rivals; index into GameIstatistics' racer arrays.
	/// </summary>
	public int raceIndex;
	public bool raceFinished;
	public static bool isInTunnel;

	private ICarControl[] carControls;

	public void InitCar()
	{
		health = 1f;

		if (carType == CarType.PLAYER)
		{
			// Acceleration, brake and steering are the car's rating plus its items, as the driving
			// adds them to its own constants; strength is only what the items add, since the crash
			// damage adds the car's own strength itself.
			CarFeaturesControl carFeatures = new CarFeaturesControl(this);
			acceUpgrade = carFeatures.getAcceCoef();
			brakeUpgrade = carFeatures.getBrakeCoef();
			steeringUpgrade = carFeatures.getSteeringCoef();
			strengthUpgrade = carFeatures.getStrengthCoef() - strength;
			nitroUpgrade = carFeatures.getNitroCoef();
		}

		// The driving controller starts before CarDriftEffectControl, which reads its wheels.
		List<ICarControl> controls = new List<ICarControl>();
		CarDriftEffectControl driftEffectControl = null;
		foreach (MonoBehaviour item in GetComponents<MonoBehaviour>())
		{
			if (item is CarDriftEffectControl)
			{
				driftEffectControl = (CarDriftEffectControl)item;
			}
			else if (item is ICarControl)
			{
				controls.Add((ICarControl)item);
			}
		}
		if (driftEffectControl != null)
		{
			controls.Add(driftEffectControl);
		}

		foreach (ICarControl control in controls)
		{
			control.Start_Controller(this);
		}
		carControls = controls.ToArray();
	}

	void Update()
	{
		if (carControls == null)
		{
			return;
		}
		foreach (ICarControl control in carControls)
		{
			control.Update_Controller();
		}
	}

	void FixedUpdate()
	{
		if (carControls == null)
		{
			return;
		}
		foreach (ICarControl control in carControls)
		{
			control.FixedUpdate_Controller();
		}
	}

	void OnDestroy()
	{
		if (carControls == null)
		{
			return;
		}
		foreach (ICarControl control in carControls)
		{
			control.Destroy_Controller();
		}
	}
}
