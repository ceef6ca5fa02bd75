/*
 * Simulates and drives a player car on a Rigidbody. The owner calls Start_Controller once, then
 * Update_Controller every frame and FixedUpdate_Controller every physics step. Start_Controller
 * creates a WheelCollider for each child named Whl_FL, Whl_FR, Whl_RL or Whl_RR, and derives gear
 * speeds and engine forces from topSpeed. Each physics step stores the car-local velocity in
 * carRelativeVelocity, which the frame update reuses for graphics and gear choice. Input, nitro
 * and the handbrake feed throttle, steer and dragMultiplier, which the physics step turns into
 * friction, drag, drive force and direct rotation. Static fields share gear, rpm, nitro fuel and
 * flight state with other classes.
 */
using System.Collections;
using UnityEngine;

public class PlayerCarController : MonoBehaviour, ICarControl
{
	private BaseCarControl baseCarControl;
	public float throttle;
	public float steer;
	public bool handbrake;
	public bool isNitro;
	public Transform centerOfMass;
	public Wheel[] wheels;
	/// <summary>
	/// Per-axis scale for the quadratic drag in UpdateDrag; x is halved while the handbrake is held
	/// and ramped back by StopHandbraking.
	/// </summary>
	private Vector3 dragMultiplier = new Vector3(2f, 5f, 1f);
	private WheelFrictionCurve wfc;
	private float resetTime = 2f;
	private float stuckResetTime = 3f;
	private float resetTimer;
	/// <summary>
	/// Grows while a steering or driving axle is off the ground at low speed; past stuckResetTime
	/// the car is respawned.
	/// </summary>
	private float stuckResetTimer;
	public float suspensionRange = 0.1f;
	public float suspensionDamper = 50f;
	public float suspensionSpringFront = 18500f;
	public float suspensionSpringRear = 9000f;
	public float[] engineForceValues;
	public float[] gearSpeeds;
	/// <summary>
	/// Static, so every instance shares one value; UpdateGear rewrites it every frame.
	/// </summary>
	public static int currentGear;
	public float currentEnginePower;
	public float topSpeed = 160f;
	public int numberOfGears = 5;
	public int maximumTurn = 15;
	public int minimumTurn = 10;
	private float handbrakeTime;
	private float handbrakeXDragFactor = 0.5f;
	/// <summary>
	/// Overwritten in Start_Controller with dragMultiplier.x, so the resting lateral drag factor is
	/// 2, not 10.
	/// </summary>
	private float initialDragMultiplierX = 10f;
	private float handbrakeTimer = 1f;
	private bool canSteer;
	private bool canDrive;
	/// <summary>
	/// Static respawn point for FlipCar, refreshed every third frame by findNearestRoadMarker; it
	/// keeps its last value when no marker is found.
	/// </summary>
	public static RoadMarker nearestRoadMarker;
	public delegate void CarControllerAction();
	public static event CarControllerAction OnCarFlipped;
	/// <summary>
	/// While true, CheckHandbrake treats the handbrake as held; enableKapan sets it for one second.
	/// </summary>
	private bool isKapan;
	public static bool isFlying;
	/// <summary>
	/// While true, checkFlyingStability damps angular velocity and clears this flag after about
	/// 0.15 s.
	/// </summary>
	public static bool holdVelocity;
	private float holdVelocityTime;
	private Transform[] frontWheels = new Transform[2];
	private Transform[] backWheels = new Transform[2];
	/// <summary>
	/// Written only in FixedUpdate_Controller, so on frames without a physics step
	/// Update_Controller sees the previous step's value.
	/// </summary>
	private Vector3 carRelativeVelocity = Vector3.zero;
	private WheelHit wh;
	public static bool RearDriving;
	public static bool isBreak;
	private bool isKeyboard;
	public float wheelCount;
	/// <summary>
	/// Set from each grounded wheel in turn, so the last grounded wheel in array order decides it;
	/// with no wheel grounded it keeps its old value, which lets checkFlyingStability tell a ramp
	/// jump from other airtime.
	/// </summary>
	private bool isInRampa;
	private float extraRotCoef = 1f;
	/// <summary>
	/// The old_ pair holds last frame's local velocity and the current_ pair the smoothed change;
	/// together they tilt the car body in UpdateGraphics.
	/// </summary>
	private float old_gZ;
	private float old_gX;
	private float current_gZ;
	private float current_gX;
	/// <summary>
	/// Ensures each ramp jump is counted and reported only once.
	/// </summary>
	private bool isFlyed;
	public static float engineRpm;
	/// <summary>
	/// Shared nitro tank, kept in [0, 2] by the refill and air paths.
	/// </summary>
	public static float nitroFuelVal = 2f;
	public class Wheel
	{
		public WheelCollider collider;
		public Transform wheelGraphic;
		public bool driveWheel;
		public bool steerWheel;
		public bool hittingGround;
		public float wheelRadius;
		public ParticleSystem roadSmokeEffect;
		public ParticleSystem groundSmokeEffect;
		public GameObject skidMark;
		public int lastSkidmark = -1;
		public Vector3 lastEmitPosition = Vector3.zero;
		/// <summary>
		/// Evaluated when the Wheel is constructed, so it holds the time the wheel was set up.
		/// </summary>
		public float lastEmitTime = Time.time;
		public Vector3 wheelVelo = Vector3.zero;
		public Vector3 groundSpeed = Vector3.zero;
		public string hitTag = string.Empty;
	}
	/// <summary>
	/// Order matters: wheels must be allocated before SetupWheelColliders fills it, and
	/// initialDragMultiplierX is read only after setup.
	/// </summary>
	public void Start_Controller(BaseCarControl baseCarControl)
	{
		GetComponent<Rigidbody>().collisionDetectionMode = CollisionDetectionMode.Continuous;
		findNearestRoadMarker();
		this.baseCarControl = baseCarControl;
		// Four fixed slots, filled in the order the named children are found.
		wheels = new Wheel[4];
		SetupWheelColliders();
		SetupCenterOfMass();
		SetupGears();
		initialDragMultiplierX = dragMultiplier.x;
	}
	public void Update_Controller()
	{
		// One press of W switches to keyboard input for good; nothing here sets isKeyboard back to
		// false.
		if (Input.GetKey(KeyCode.W))
		{
			isKeyboard = true;
		}
		if (isKeyboard)
		{
			GetInput();
		}
		else
		{
			GetTouchInput();
		}
		// UpdateGraphics sets isFlying and isInRampa, which checkFlyingStability reads on the next
		// physics step.
		Check_If_Car_Is_Flipped();
		UpdateGraphics(carRelativeVelocity);
		UpdateGear(carRelativeVelocity);
		findNearestRoadMarker();
		updateIstatistic();
	}
	public void FixedUpdate_Controller()
	{
		// Local axes: x is sideways, y is up, z is forward, so positive z means rolling forward.
		carRelativeVelocity = transform.InverseTransformDirection(GetComponent<Rigidbody>().velocity);
		// Runs first because canDrive and canSteer gate the throttle and steering steps and change
		// drag.
		CalculateState();
		UpdateFriction(carRelativeVelocity);
		UpdateDrag(carRelativeVelocity);
		CalculateEnginePower(carRelativeVelocity);
		ApplyThrottle(canDrive, carRelativeVelocity);
		ApplySteering(canSteer, carRelativeVelocity);
		checkFlyingStability();
	}
	private void SetupWheelColliders()
	{
		SetupWheelFrictionCurve();
		int wheelIndex = 0;
		// GetComponentsInChildren also returns this transform; frontWheels is kept for the drift
		// pivot in ApplySteering.
		foreach (Transform child in GetComponentsInChildren<Transform>())
		{
			if (child.name.Equals("Whl_FL"))
			{
				wheels[wheelIndex] = SetupWheel(child, isFrontWheel: true);
				wheelIndex++;
				frontWheels[0] = child;
			}
			else if (child.name.Equals("Whl_FR"))
			{
				wheels[wheelIndex] = SetupWheel(child, isFrontWheel: true);
				wheelIndex++;
				frontWheels[1] = child;
			}
			else if (child.name.Equals("Whl_RL"))
			{
				wheels[wheelIndex] = SetupWheel(child, isFrontWheel: false);
				wheelIndex++;
				backWheels[0] = child;
			}
			else if (child.name.Equals("Whl_RR"))
			{
				wheels[wheelIndex] = SetupWheel(child, isFrontWheel: false);
				wheelIndex++;
				backWheels[1] = child;
			}
		}
	}
	private void SetupWheelFrictionCurve()
	{
		// WheelFrictionCurve is a struct, so each assignment to a collider copies it;
		// UpdateFriction rewrites the values every step.
		wfc = default(WheelFrictionCurve);
		wfc.extremumSlip = 1f;
		wfc.extremumValue = 50f;
		wfc.asymptoteSlip = 2f;
		wfc.asymptoteValue = 25f;
		wfc.stiffness = 1f;
	}
	private Wheel SetupWheel(Transform wheelTransform, bool isFrontWheel)
	{
		// The collider sits on a new child placed at the wheel mesh's pose, so UpdateGraphics can
		// move the mesh without moving the physics wheel.
		GameObject colliderObject = new GameObject(wheelTransform.name + " Collider");
		colliderObject.transform.position = wheelTransform.position;
		colliderObject.transform.parent = transform;
		colliderObject.transform.rotation = wheelTransform.rotation;
		colliderObject.layer = 24;
		WheelCollider wheelCollider = colliderObject.AddComponent<WheelCollider>();
		wheelCollider.suspensionDistance = suspensionRange;
		// JointSpring is a struct; the copy is edited and must be written back, as done below.
		JointSpring suspensionSpring = wheelCollider.suspensionSpring;
		if (isFrontWheel)
		{
			suspensionSpring.spring = suspensionSpringFront;
		}
		else
		{
			suspensionSpring.spring = suspensionSpringRear;
		}
		suspensionSpring.damper = suspensionDamper;
		wheelCollider.suspensionSpring = suspensionSpring;
		Wheel wheel = new Wheel();
		wheel.collider = wheelCollider;
		wheelCollider.sidewaysFriction = wfc;
		wheel.wheelGraphic = wheelTransform;
		// Radius is half the mesh's world bounds height; a mesh 0.7 tall gives 0.35.
		wheel.wheelRadius = wheel.wheelGraphic.GetComponent<Renderer>().bounds.size.y / 2f;
		wheel.collider.radius = wheel.wheelRadius;
		// Front wheels only steer and rear wheels only drive; CalculateState relies on this split.
		if (isFrontWheel)
		{
			wheel.steerWheel = true;
		}
		else
		{
			wheel.driveWheel = true;
		}
		return wheel;
	}
	private void SetupCenterOfMass()
	{
		if (centerOfMass != null)
		{
			GetComponent<Rigidbody>().centerOfMass = centerOfMass.localPosition;
		}
	}
	/// <summary>
	/// Each gear spans a quarter of the speed still left. With topSpeed 160 and 5 gears the top
	/// speeds are 40, 70, 92.5, 109.4 and 122.0, so the last never reaches topSpeed. Force is speed
	/// squared times topSpeed / last gear speed: about 2098 for gear 0, and 160 × 122.0 ≈ 19525 for
	/// the top gear. numberOfGears must be at least 1, or gearSpeeds[-1] throws.
	/// </summary>
	private void SetupGears()
	{
		engineForceValues = new float[numberOfGears];
		gearSpeeds = new float[numberOfGears];
		float speedLeft = topSpeed;
		for (int i = 0; i < numberOfGears; i++)
		{
			if (i > 0)
			{
				gearSpeeds[i] = speedLeft / 4f + gearSpeeds[i - 1];
			}
			else
			{
				gearSpeeds[i] = speedLeft / 4f;
			}
			speedLeft -= speedLeft / 4f;
		}
		float forceCoef = topSpeed / gearSpeeds[gearSpeeds.Length - 1];
		for (int j = 0; j < numberOfGears; j++)
		{
			engineForceValues[j] = gearSpeeds[j] * gearSpeeds[j] * forceCoef;
		}
	}
	/// <summary>
	/// Brake wins over accelerate when both are pressed, and active nitro forces full throttle.
	/// </summary>
	private void GetTouchInput()
	{
		throttle = 0f;
		if (InputPanelControl.accePressed)
		{
			throttle = 1f;
		}
		if (InputPanelControl.brakePressed)
		{
			throttle = -1f;
		}
		if (GameData.CURRENT_STEERING_TYPE == SteeringType.TILT)
		{
			// Tilt is scaled and clamped; with tiltSens 1 a sideways acceleration of 0.1 gives
			// steer 0.6.
			steer = Mathf.Clamp(Input.acceleration.x * (5f + GameData.tiltSens), -1f, 1f);
		}
		else
		{
			float target = 0f;
			if (InputPanelControl.leftSteerPressed)
			{
				target = -1f;
			}
			else if (InputPanelControl.rightSteerPressed)
			{
				target = 1f;
			}
			else
			{
				target = 0f;
			}
			// Eases toward the target; with touchSens 2 at 60 fps, about 18% of the remaining gap
			// closes per frame.
			steer = Mathf.Lerp(steer, target, (6f + 2.5f * GameData.touchSens) * Time.deltaTime);
		}
		CheckHandbrake();
		CheckNitro();
		if (isNitro)
		{
			throttle = 1f;
		}
	}
	private void GetInput()
	{
		throttle = Input.GetAxis("Vertical");
		steer = Input.GetAxis("Horizontal");
		CheckHandbrake();
		CheckNitro();
	}
	/// <summary>
	/// Outside PLAY the tank neither burns nor refills, and isNitro keeps its last value.
	/// </summary>
	private void CheckNitro()
	{
		if (GameData.CURRENT_GAME_STATE != GameState.PLAY)
		{
			return;
		}
		if ((Input.GetKey(KeyCode.E) || InputPanelControl.nitroPressed) && nitroFuelVal > 0f)
		{
			isNitro = true;
			// With nitroUpgrade 0 a full tank of 2 burns at 0.5 per second and lasts 4 s; the
			// clamp runs only on the refill path.
			nitroFuelVal -= (1f - baseCarControl.nitroUpgrade) * (0.5f * Time.deltaTime);
			return;
		}
		isNitro = false;
		float driftRefill = 0f;
		if (CarDriftEffectControl.isDrifting && handbrake && GameIstatistics.currentSpeed > 20f)
		{
			driftRefill = 0.05f;
		}
		// Base refill is 0.05 per second, so an empty tank with no upgrade takes 40 s, or 20 s
		// while drifting on the handbrake above speed 20.
		nitroFuelVal += (0.05f + baseCarControl.nitroUpgrade + driftRefill) * Time.deltaTime;
		nitroFuelVal = Mathf.Clamp(nitroFuelVal, 0f, 2f);
	}
	/// <summary>
	/// On the press, lateral drag is halved once (2 to 1); on release, StopHandbraking restores it
	/// over as long as the handbrake was held, at most 5 s.
	/// </summary>
	private void CheckHandbrake()
	{
		if (isKapan || Input.GetKey("space") || InputPanelControl.handBrakePressed)
		{
			if (!handbrake)
			{
				handbrake = true;
				handbrakeTime = Time.time;
				dragMultiplier.x = initialDragMultiplierX * handbrakeXDragFactor;
			}
		}
		else if (handbrake)
		{
			handbrake = false;
			StartCoroutine(StopHandbraking(Mathf.Min(5f, Time.time - handbrakeTime)));
		}
	}
	/// <summary>
	/// Linear ramp: after a 2 s hold, diff is 1 and each frame adds deltaTime / 2, so drag is back
	/// to 2 after about 2 s. A new press stops the loop and leaves the value the press set.
	/// </summary>
	private IEnumerator StopHandbraking(float seconds)
	{
		float diff = initialDragMultiplierX - dragMultiplier.x;
		handbrakeTimer = 1f;
		while (dragMultiplier.x < initialDragMultiplierX && !handbrake)
		{
			dragMultiplier.x += diff * (Time.deltaTime / seconds);
			handbrakeTimer -= Time.deltaTime / seconds;
			yield return 0;
		}
		if (!handbrake)
		{
			dragMultiplier.x = initialDragMultiplierX;
		}
		handbrakeTimer = 0f;
	}
	private void Check_If_Car_Is_Flipped()
	{
		// A roll between 80 and 280 degrees counts as flipped.
		if (transform.localEulerAngles.z > 80f && transform.localEulerAngles.z < 280f)
		{
			resetTimer += Time.deltaTime;
		}
		else
		{
			resetTimer = 0f;
		}
		if (GameData.CURRENT_GAME_STATE == GameState.PLAY)
		{
			// Counts only in PLAY while an axle is airborne and speed is under 10; outside PLAY
			// the stuck timer keeps its value.
			if ((!canSteer || !canDrive) && GameIstatistics.currentSpeed < 10f)
			{
				stuckResetTimer += Time.deltaTime;
			}
			else
			{
				stuckResetTimer = 0f;
			}
		}
		if (resetTimer > resetTime)
		{
			resetTimer = 0f;
			FlipCar(0);
		}
		if (stuckResetTimer > stuckResetTime)
		{
			stuckResetTimer = 0f;
			FlipCar(1);
		}
	}
	/// <summary>
	/// Type 0 (flipped) keeps the heading: LookRotation of the current forward uses world up, which
	/// drops the roll. Type 1 (stuck) takes the marker's yaw. Both lift the car 0.5, clear its
	/// motion and raise OnCarFlipped.
	/// </summary>
	private void FlipCar(int resetType)
	{
		if (nearestRoadMarker)
		{
			transform.position = nearestRoadMarker.getPosition() + Vector3.up * 0.5f;
			if (resetType == 1)
			{
				transform.localRotation = Quaternion.Euler(new Vector3(0f, nearestRoadMarker.transform.localRotation.eulerAngles.y, 0f));
			}
			else
			{
				transform.rotation = Quaternion.LookRotation(transform.forward);
			}
		}
		else
		{
			transform.position += Vector3.up * 0.5f;
			if (resetType == 1)
			{
				transform.localRotation = Quaternion.Euler(Vector3.zero);
			}
			else
			{
				transform.rotation = Quaternion.LookRotation(transform.forward);
			}
		}
		GetComponent<Rigidbody>().velocity = Vector3.zero;
		GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		resetTimer = 0f;
		currentEnginePower = 0f;
		if (OnCarFlipped != null)
		{
			OnCarFlipped();
		}
	}
	private void UpdateGraphics(Vector3 relativeVelocity)
	{
		wheelCount = 0f;
		// Old minus new, so slowing down gives positive deltaZ and pitches the body forward; the
		// clamps cap the tilt at 3.5 degrees of pitch and 2 of roll.
		float deltaX = old_gX - relativeVelocity.x;
		old_gX = relativeVelocity.x;
		float deltaZ = old_gZ - relativeVelocity.z;
		old_gZ = relativeVelocity.z;
		if (canDrive && canSteer)
		{
			current_gX = Mathf.Clamp(Mathf.Lerp(current_gX, deltaX, 3f * Time.deltaTime), -0.5f, 0.5f);
			current_gZ = Mathf.Clamp(Mathf.Lerp(current_gZ, deltaZ, 3f * Time.deltaTime), -2f, 2f);
		}
		else
		{
			current_gX = Mathf.Lerp(current_gX, 0f, 3f * Time.deltaTime);
			current_gZ = Mathf.Lerp(current_gZ, 0f, 3f * Time.deltaTime);
		}
		baseCarControl.playerBodyTrans.localRotation = Quaternion.Euler(current_gZ * 1.75f, 0f, current_gX * 4f);
		// The body rises slightly with total sway, by 0.03 per unit of |gZ + gX|.
		baseCarControl.playerBodyTrans.localPosition = Vector3.up * Mathf.Abs(current_gZ + current_gX) * 0.03f;
		foreach (Wheel wheel in wheels)
		{
			WheelCollider collider = wheel.collider;
			if (collider.GetGroundHit(out wh))
			{
				if (wh.collider.transform.gameObject.layer == 18)
				{
					isInRampa = true;
				}
				else
				{
					isInRampa = false;
				}
				wheelCount += 1f;
				wheel.hittingGround = true;
				wheel.hitTag = wh.collider.transform.tag;
				// The mesh height follows the contact point in the collider's space, plus twice
				// the wheel radius.
				wheel.wheelGraphic.localPosition = new Vector3(wheel.wheelGraphic.localPosition.x, collider.transform.InverseTransformPoint(wh.point).y + wheel.wheelRadius * 2f, wheel.wheelGraphic.localPosition.z);
				wheel.wheelVelo = GetComponent<Rigidbody>().GetPointVelocity(wh.point);
				wheel.groundSpeed = wheel.wheelGraphic.InverseTransformDirection(wheel.wheelVelo);
			}
			else
			{
				wheel.hittingGround = false;
				// An airborne wheel's mesh hangs at full suspension travel below its collider.
				wheel.wheelGraphic.position = collider.transform.position + -collider.transform.up * suspensionRange;
			}
			if (wheel.steerWheel)
			{
				Vector3 localEulerAngles = wheel.wheelGraphic.localEulerAngles;
				localEulerAngles.y = steer * maximumTurn * 10f;
				wheel.wheelGraphic.localEulerAngles = localEulerAngles - Vector3.up * -wheel.wheelGraphic.localEulerAngles.z;
				// Ground speed / radius gives rad/s, and Rad2Deg converts it to degrees.
				wheel.wheelGraphic.Rotate(Vector3.right * (wheel.groundSpeed.magnitude / wheel.wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
			}
			else if (!handbrake && wheel.driveWheel)
			{
				// Rear wheel meshes stop spinning while the handbrake is held.
				wheel.wheelGraphic.Rotate(Vector3.right * (wheel.groundSpeed.magnitude / wheel.wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
			}
		}
		if (wheelCount == 0f)
		{
			isFlying = true;
		}
		else
		{
			isFlying = false;
		}
	}
	/// <summary>
	/// Picks the highest gear whose lower bound is exceeded; forward speed 80 against bounds 40, 70
	/// and 92.5 gives gear 2. Reversing stays in gear 0.
	/// </summary>
	private void UpdateGear(Vector3 relativeVelocity)
	{
		currentGear = 0;
		for (int i = 0; i < numberOfGears - 1; i++)
		{
			if (relativeVelocity.z > gearSpeeds[i])
			{
				currentGear = i + 1;
			}
		}
	}
	private void UpdateDrag(Vector3 relativeVelocity)
	{
		// Each axis gets a force against its motion that grows with speed squared.
		Vector3 quadratic = new Vector3(-relativeVelocity.x * Mathf.Abs(relativeVelocity.x), -relativeVelocity.y * Mathf.Abs(relativeVelocity.y), -relativeVelocity.z * Mathf.Abs(relativeVelocity.z));
		Vector3 drag = Vector3.Scale(quadratic, dragMultiplier);
		// Lateral drag is scaled by topSpeed / |v|; a car at rest has none to scale.
		if (relativeVelocity.magnitude > 0f)
		{
			// With v = (6, 0, 20) and drag factor 2, x is -72 × 160 / 20.9 ≈ -551, so sideways
			// slip is resisted hardest at low total speed.
			drag.x *= topSpeed / relativeVelocity.magnitude;
		}
		// Small sideways speeds without the handbrake use plain linear damping instead.
		if (Mathf.Abs(relativeVelocity.x) < 5f && !handbrake)
		{
			drag.x = -relativeVelocity.x * dragMultiplier.x;
		}
		float groundCoef = 1f;
		if (!canDrive)
		{
			groundCoef = 0.5f;
		}
		// Scaled by mass, so the resulting acceleration does not depend on how heavy the car is.
		GetComponent<Rigidbody>().AddForce(transform.TransformDirection(drag) * GetComponent<Rigidbody>().mass * groundCoef * Time.deltaTime);
	}
	private void UpdateFriction(Vector3 relativeVelocity)
	{
		// Grip falls with sideways speed squared; at vx = 10 with no upgrade the peak is 180 and
		// the tail 80, and at vx ≈ 16.7 the peak reaches 0.
		float sideSqr = relativeVelocity.x * relativeVelocity.x;
		float extremum = 280f + baseCarControl.steeringUpgrade;
		float asymptote = 130f + baseCarControl.steeringUpgrade;
		// Near standstill grip is made very high to hold the car still; currentSpeed is refreshed
		// only in PLAY.
		if (GameIstatistics.currentSpeed < 5f)
		{
			extremum = 10000f;
			asymptote = 5000f;
		}
		wfc.extremumValue = Mathf.Clamp(extremum - sideSqr, 0f, extremum);
		wfc.asymptoteValue = Mathf.Clamp(asymptote - sideSqr / 2f, 0f, asymptote);
		foreach (Wheel wheel in wheels)
		{
			wheel.collider.sidewaysFriction = wfc;
			wheel.collider.forwardFriction = wfc;
		}
	}
	/// <summary>
	/// Power drops to 0 on release, rises when throttle matches the direction of travel, and falls
	/// 300 per second otherwise.
	/// </summary>
	private void CalculateEnginePower(Vector3 relativeVelocity)
	{
		float normPower = 0f;
		if (throttle == 0f)
		{
			currentEnginePower = 0f;
		}
		else if (HaveTheSameSign(relativeVelocity.z, throttle))
		{
			// normPower is 2 × power / top-gear force, so it reaches 2 when power equals the top
			// force.
			normPower = currentEnginePower / engineForceValues[engineForceValues.Length - 1] * 2f;
			currentEnginePower += Time.deltaTime * 200f * EvaluateNormPower(normPower);
		}
		else
		{
			currentEnginePower -= Time.deltaTime * 300f;
		}
		// Power is held inside the current gear's band: [0, force0] in gear 0, and [force of the
		// previous gear, force of this gear] above that while the throttle is held; released, it
		// stays at the zero set above.
		if (currentGear == 0)
		{
			currentEnginePower = Mathf.Clamp(currentEnginePower, 0f, engineForceValues[0]);
		}
		else if (throttle != 0f)
		{
			// Gear 1 keeps power within about 2098 to 6424 with the defaults, so shifting up lifts
			// power straight to the new gear's floor.
			currentEnginePower = Mathf.Clamp(currentEnginePower, engineForceValues[currentGear - 1], engineForceValues[currentGear]);
		}
	}
	private void CalculateState()
	{
		canDrive = false;
		canSteer = false;
		foreach (Wheel wheel in wheels)
		{
			if (wheel.collider.isGrounded)
			{
				if (wheel.steerWheel)
				{
					canSteer = true;
				}
				if (wheel.driveWheel)
				{
					canDrive = true;
				}
			}
		}
	}
	/// <summary>
	/// Drive force needs throttle matching the direction of travel and no handbrake; otherwise a
	/// brake force based on gear 0's force applies.
	/// </summary>
	private void ApplyThrottle(bool canDrive, Vector3 relativeVelocity)
	{
		if (carRelativeVelocity.z < 0f)
		{
			RearDriving = true;
		}
		else
		{
			RearDriving = false;
		}
		if (throttle < 0f)
		{
			isBreak = true;
		}
		else
		{
			isBreak = false;
		}
		if (canDrive)
		{
			float driveForce = 0f;
			float brakeForce = 0f;
			if (HaveTheSameSign(relativeVelocity.z, throttle))
			{
				if (!handbrake)
				{
					float slopeCoef = 1f;
					// A negative pitch means the nose is up; at -15 degrees the climb boost is
					// 1.5, or 1.75 in gear 0.
					float pitch = Mathf.DeltaAngle(0f, transform.localEulerAngles.x);
					float pitchDivisor = 30f;
					if (currentGear == 0)
					{
						pitchDivisor = 20f;
					}
					if (pitch < 0f)
					{
						slopeCoef = 1f + Mathf.Abs(pitch) / pitchDivisor;
					}
					if (isNitro)
					{
						driveForce = Mathf.Sign(throttle) * currentEnginePower * GetComponent<Rigidbody>().mass * ((0.5f + baseCarControl.acceUpgrade) * 1.25f * slopeCoef);
					}
					else
					{
						driveForce = Mathf.Sign(throttle) * currentEnginePower * GetComponent<Rigidbody>().mass * ((0.5f + baseCarControl.acceUpgrade) * slopeCoef);
					}
				}
			}
			else if (relativeVelocity.z < 0f)
			{
				brakeForce = Mathf.Sign(throttle) * engineForceValues[0] * GetComponent<Rigidbody>().mass * (0.8f + baseCarControl.brakeUpgrade);
			}
			else
			{
				// At standstill, reverse throttle lands here and gives a backward push, so the car
				// can start reversing.
				brakeForce = Mathf.Sign(throttle) * engineForceValues[0] * GetComponent<Rigidbody>().mass * (0.1f + baseCarControl.brakeUpgrade);
			}
			GetComponent<Rigidbody>().AddForce(transform.forward * Time.deltaTime * (driveForce + brakeForce));
		}
		if (throttle != 0f)
		{
			// The target is forward speed over the current gear's top speed; in gear 1 (70) at 56
			// it is 0.8, eased in at 8 per second.
			engineRpm = Mathf.Lerp(engineRpm, Mathf.Clamp(1f - (gearSpeeds[currentGear] - Mathf.Abs(relativeVelocity.z)) / gearSpeeds[currentGear], 0f, 1f), 8f * Time.deltaTime);
		}
		else
		{
			engineRpm = Mathf.Lerp(engineRpm, 0f, Time.deltaTime);
		}
	}
	private void ApplySteering(bool canSteer, Vector3 relativeVelocity)
	{
		if (canSteer)
		{
			// The pivot distance is 3 at steer 0 and 3 / sin 60° ≈ 3.46 at full lock.
			float pivotOffset = 3f / Mathf.Sin((90f - steer * 30f) * Mathf.Deg2Rad);
			float maxTurn = EvaluateSpeedToTurn(GetComponent<Rigidbody>().velocity.magnitude) / 10f;
			// At forward speed 20, full lock and default turns, 20 / 3.46 is clamped to 1.375 and
			// scaled to about 2.06.
			float turn = Mathf.Clamp(relativeVelocity.z / pivotOffset, -maxTurn, maxTurn) * 1.5f;
			Vector3 backOffset = transform.TransformDirection(Vector3.back * 2f);
			// Rotates the transform directly around a point 2 units behind the car, shifted
			// sideways by pivotOffset × steer.
			transform.RotateAround(transform.position + backOffset + transform.right * pivotOffset * steer, transform.up, turn * Mathf.Rad2Deg * Time.deltaTime * steer * 4f);
			// Extra yaw runs while the handbrake drag is still reduced, including the
			// StopHandbraking ramp, or when steering hard off full throttle.
			if (initialDragMultiplierX > dragMultiplier.x || (throttle < 1f && Mathf.Abs(steer) > 0.25f))
			{
				// Uses extraRotCoef from the previous pass, before the lines below update it.
				float spinDirection = Mathf.Sign(steer) * extraRotCoef;
				float speedRatio = GameIstatistics.currentSpeed / topSpeed;
				if (handbrake)
				{
					if (speedRatio < 0.35f)
					{
						// Below 35% of top speed on the handbrake, the extra spin creeps toward 50
						// times its base.
						extraRotCoef = Mathf.Lerp(extraRotCoef, 50f, 0.2f * Time.deltaTime);
					}
					else
					{
						extraRotCoef = 1f;
					}
				}
				else if (throttle == 0f)
				{
					extraRotCoef = 0.35f;
				}
				else
				{
					extraRotCoef = 0.9f;
				}
				// With no steer, the spin follows the current yaw rate, or a random direction when
				// that rate is under 1.
				if (steer == 0f)
				{
					if (GetComponent<Rigidbody>().angularVelocity.y < 1f)
					{
						spinDirection = Random.Range(-1f, 1f);
					}
					else
					{
						spinDirection = GetComponent<Rigidbody>().angularVelocity.y;
					}
				}
				// Spins around the midpoint of the front wheels, fading to zero as speed
				// approaches topSpeed.
				transform.RotateAround(transform.TransformPoint((frontWheels[0].localPosition + frontWheels[1].localPosition) * 0.5f), transform.up, GetComponent<Rigidbody>().velocity.magnitude * Mathf.Clamp01(1f - speedRatio) * spinDirection * Time.deltaTime * 2f);
			}
			else
			{
				extraRotCoef = 1f;
			}
		}
	}
	private float Convert_Miles_Per_Hour_To_Meters_Per_Second(float value)
	{
		// 1 mph is exactly 0.44704 m/s; the other converter uses its reciprocal.
		return value * 0.44704f;
	}
	private float Convert_Meters_Per_Second_To_Miles_Per_Hour(float value)
	{
		return value * 2.2369363f;
	}
	/// <summary>
	/// Mathf.Sign returns 1 for 0, so zero counts as positive here.
	/// </summary>
	private bool HaveTheSameSign(float first, float second)
	{
		if (Mathf.Sign(first) == Mathf.Sign(second))
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Falls linearly from maximumTurn at rest to minimumTurn at half topSpeed; with the defaults,
	/// speed 40 gives 12.5.
	/// </summary>
	private float EvaluateSpeedToTurn(float speed)
	{
		if (speed > topSpeed / 2f)
		{
			return minimumTurn;
		}
		float slowness = 1f - speed / (topSpeed / 2f);
		return minimumTurn + slowness * (maximumTurn - minimumTurn);
	}
	/// <summary>
	/// Gives 10 at no power, 1 at normPower 1 and 0.1 at 2, so power climbs fast at first and
	/// slowly near the top.
	/// </summary>
	private float EvaluateNormPower(float normPower)
	{
		if (normPower < 1f)
		{
			return 10f - normPower * 9f;
		}
		return 1.9f - normPower * 0.9f;
	}
	private void OnTriggerEnter(Collider other)
	{
		destructableControl(other);
	}
	private void destructableControl(Collider other)
	{
		// The tag comparison is exact and case-sensitive.
		if (other.transform.tag.Equals("destructable"))
		{
			DestructablesManager.DestructableTriggered(other.transform.gameObject);
		}
	}
	private void findNearestRoadMarker()
	{
		// Runs only every third frame and only in the game scene.
		if (Time.frameCount % 3 != 0 || GameData.GetCurrentScene() != GameScenes.GAME)
		{
			return;
		}
		int mask = 1 << LayerMask.NameToLayer("roadMarker");
		Collider[] colliders = Physics.OverlapSphere(transform.position, 100f, mask);
		float minFrontDistance = 9999f;
		float minDistance = 9999f;
		RoadMarker frontMarker = null;
		RoadMarker fallbackMarker = null;
		foreach (Collider markerCollider in colliders)
		{
			// Distance along the car's forward axis: zero or more means the marker is ahead.
			float frontDistance = Vector3.Dot(Vector3.forward, transform.InverseTransformPoint(markerCollider.transform.position));
			if (frontDistance >= 0f && frontDistance < minFrontDistance)
			{
				minFrontDistance = frontDistance;
				frontMarker = markerCollider.transform.GetComponent<RoadMarker>();
			}
			// This tracks the lowest local z, so among markers behind the car it keeps the one
			// farthest back; it is used only when none is ahead.
			if (frontDistance < minDistance)
			{
				minDistance = frontDistance;
				fallbackMarker = markerCollider.transform.GetComponent<RoadMarker>();
			}
		}
		if (frontMarker != null)
		{
			nearestRoadMarker = frontMarker;
		}
		else if (fallbackMarker != null)
		{
			nearestRoadMarker = fallbackMarker;
		}
		if (frontMarker == null && fallbackMarker == null)
		{
			Debug.Log("Nearest RoadMarker Couldnt Find!!!");
		}
	}
	private void updateIstatistic()
	{
		// Statistics, and the currentSpeed that friction, drift and stuck checks read, advance
		// only in PLAY.
		if (GameData.CURRENT_GAME_STATE == GameState.PLAY)
		{
			GameIstatistics.raceTime += Time.deltaTime;
			GameIstatistics.currentSpeed = GetComponent<Rigidbody>().velocity.magnitude;
			// At speed 60 over a 0.02 s frame, 1.2 is added to distance and to highSpeedDistance.
			float stepDistance = GameIstatistics.currentSpeed * Time.deltaTime;
			GameIstatistics.distance += stepDistance;
			if (CarDriftEffectControl.isDrifting)
			{
				GameIstatistics.driftDistance += stepDistance;
			}
			if (GameIstatistics.currentSpeed > 50f)
			{
				GameIstatistics.highSpeedDistance += stepDistance;
			}
			if (CarDriftEffectControl.carIsInBadGround)
			{
				GameIstatistics.dirtyGroundDistance += stepDistance;
			}
		}
	}
	public void enableKapan()
	{
		if (!isKapan)
		{
			// With strength plus upgrade at 0.5 a hit costs 0.06 health; at 1 or more it costs
			// 0.01.
			baseCarControl.health -= 0.1f * (1.1f - Mathf.Clamp(baseCarControl.strength + baseCarControl.strengthUpgrade, 0f, 1f));
			isKapan = true;
			// Invoke looks the method up by name, so renaming disableKapan breaks the release;
			// repeat calls within that second are ignored.
			Invoke("disableKapan", 1f);
		}
	}
	public void disableKapan()
	{
		isKapan = false;
	}
	private void checkFlyingStability()
	{
		if (holdVelocity)
		{
			// The INTERCEPTOR game type stops rotation at once; other types ease it toward zero.
			if (GameData.CURRENT_GAME_TYPE == GameType.INTERCEPTOR)
			{
				GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
			}
			else
			{
				GetComponent<Rigidbody>().angularVelocity = Vector3.Lerp(GetComponent<Rigidbody>().angularVelocity, Vector3.zero, 6f * Time.deltaTime);
			}
			holdVelocityTime += Time.deltaTime;
			if (holdVelocityTime > 0.15f)
			{
				holdVelocityTime = 0f;
				holdVelocity = false;
			}
		}
		// Airborne after last touching layer 18: count the jump once, refill nitro, level toward
		// 25 degrees nose-down while keeping yaw, and remove air drag.
		if (isFlying && isInRampa)
		{
			if (GameData.CURRENT_GAME_STATE == GameState.PLAY && !isFlyed)
			{
				isFlyed = true;
				GameIstatistics.jumpCount++;
			}
			nitroFuelVal = Mathf.Clamp(nitroFuelVal + 0.5f * Time.deltaTime, 0f, 2f);
			Quaternion airRotation = Quaternion.Euler(new Vector3(25f, transform.eulerAngles.y, 0f));
			transform.localRotation = Quaternion.Slerp(transform.localRotation, airRotation, 1f * Time.deltaTime);
			GetComponent<Rigidbody>().angularVelocity = Vector3.Lerp(GetComponent<Rigidbody>().angularVelocity, Vector3.zero, 3f * Time.deltaTime);
			GetComponent<Rigidbody>().drag = 0f;
		}
		else
		{
			GetComponent<Rigidbody>().drag = 0.05f;
			// On landing, a jump counted in PLAY is reported once, and then the flag resets.
			if (isFlyed)
			{
				GameIstatistics.eventDescQueue.Enqueue(new GameIstatistics.EventInfoData(0, "JUMP : " + GameIstatistics.jumpCount));
				if (GameData.isSocialEnabled)
				{
					PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_JUMP", 1);
				}
			}
			isFlyed = false;
		}
	}
	public void Destroy_Controller()
	{
	}
}
