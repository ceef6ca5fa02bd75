using UnityEngine;

/// <summary>
/// The driving shared by the AI cars. The subclass picks currentTarget and the ray results
/// (hitAngle, isBrake, hitDistanceBrakeCoef) in AIUpdate; the physics steps here steer toward the
/// target, accelerate, brake, and keep friction and drag as the player's controller does. Cars
/// only drive while the game state is PLAY, so they wait on the grid during the countdown.
/// </summary>
public abstract class BaseAIControl : MonoBehaviour
{
	public class Wheel
	{
		public WheelCollider collider;
		public Transform wheelGraphic;
		public bool driveWheel;
		public bool steerWheel;
		public float wheelRadius;
		public ParticleSystem roadSmokeEffect;
	}

	protected BaseCarControl baseCarControl;
	protected Transform trans;
	protected Rigidbody _rigidbody;
	protected Transform playerTrans;
	protected PlayerCarController playerController;
	protected Transform mainCamera;
	protected Vector3 dragMultiplier = new Vector3(2f, 5f, 1f);
	protected int obstacleMask;
	protected int playerMask;
	//Local ray origins at the front of the car
	protected Vector3 rayStartPoint_FL;
	protected Vector3 rayStartPoint_FM;
	protected Vector3 rayStartPoint_FR;

	public Vector3 currentTarget;
	public int currentTargetIndex;
	public bool isPlayerTargeted;
	public bool isActiveTracking;
	/// <summary>
	/// Length of the side rays that turn the car.
	/// </summary>
	public float hitRotationDistance = 10f;
	/// <summary>
	/// Length of the front ray that brakes the car.
	/// </summary>
	public float hitDistance = 20f;
	public bool isBrake;
	public float hitDistanceBrakeCoef;
	public float leftDistance;
	public float rightDistance;
	/// <summary>
	/// Steering added by the rays: positive turns right, negative left.
	/// </summary>
	public float hitAngle;
	public bool isDrift;

	public Wheel flWheel;
	public Wheel frWheel;
	public Wheel rlWheel;
	public Wheel rrWheel;

	public float topSpeed = 75f;
	public int numberOfGears = 5;
	public int maximumTurn = 15;
	public int minimumTurn = 10;
	public float suspensionRange = 0.1f;
	public float steer;
	public int currentGear;

	protected float[] engineForceValues;
	protected float[] gearSpeeds;
	private Wheel[] wheels;
	private WheelFrictionCurve wfc;
	private bool canDrive;
	private bool canSteer;

	protected void Awake()
	{
		trans = transform;
		_rigidbody = rigidbody;
	}

	/// <summary>
	/// A WheelCollider for each of the children Whl_FL, Whl_FR, Whl_RL and Whl_RR; the front
	/// wheels steer, the rear ones drive.
	/// </summary>
	protected void SetupWheelColliders()
	{
		wfc = default(WheelFrictionCurve);
		wfc.extremumSlip = 1f;
		wfc.extremumValue = 50f;
		wfc.asymptoteSlip = 2f;
		wfc.asymptoteValue = 25f;
		wfc.stiffness = 1f;

		foreach (Transform child in GetComponentsInChildren<Transform>())
		{
			if (child.name.Equals("Whl_FL"))
			{
				flWheel = SetupWheel(child, true);
			}
			else if (child.name.Equals("Whl_FR"))
			{
				frWheel = SetupWheel(child, true);
			}
			else if (child.name.Equals("Whl_RL"))
			{
				rlWheel = SetupWheel(child, false);
			}
			else if (child.name.Equals("Whl_RR"))
			{
				rrWheel = SetupWheel(child, false);
			}
		}
		wheels = new Wheel[] { flWheel, frWheel, rlWheel, rrWheel };
	}

	private Wheel SetupWheel(Transform wheelTransform, bool isFrontWheel)
	{
		GameObject colliderObj = new GameObject(wheelTransform.name + " Collider");
		colliderObj.transform.position = wheelTransform.position;
		colliderObj.transform.parent = trans;
		colliderObj.transform.rotation = wheelTransform.rotation;
		colliderObj.layer = 24;

		WheelCollider wheelCollider = colliderObj.AddComponent<WheelCollider>();
		wheelCollider.suspensionDistance = suspensionRange;
		JointSpring suspensionSpring = wheelCollider.suspensionSpring;
		suspensionSpring.spring = isFrontWheel ? 18500f : 9000f;
		suspensionSpring.damper = 50f;
		wheelCollider.suspensionSpring = suspensionSpring;
		wheelCollider.sidewaysFriction = wfc;

		Wheel wheel = new Wheel();
		wheel.collider = wheelCollider;
		wheel.wheelGraphic = wheelTransform;
		wheel.wheelRadius = wheelTransform.GetComponent<Renderer>().bounds.size.y / 2f;
		wheelCollider.radius = wheel.wheelRadius;
		wheel.steerWheel = isFrontWheel;
		wheel.driveWheel = !isFrontWheel;
		return wheel;
	}

	/// <summary>
	/// As the player's: each gear adds a quarter of the speed still left below topSpeed, and its
	/// force grows with the square of the gear speed.
	/// </summary>
	protected void SetupGears()
	{
		engineForceValues = new float[numberOfGears];
		gearSpeeds = new float[numberOfGears];
		float left = topSpeed;
		for (int i = 0; i < numberOfGears; i++)
		{
			gearSpeeds[i] = left / 4f + (i > 0 ? gearSpeeds[i - 1] : 0f);
			left -= left / 4f;
		}
		float forceCoef = topSpeed / gearSpeeds[numberOfGears - 1];
		for (int j = 0; j < numberOfGears; j++)
		{
			engineForceValues[j] = gearSpeeds[j] * gearSpeeds[j] * forceCoef;
		}
	}

	protected void CalculateState()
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
	/// Steers toward currentTarget by its side offset plus the rays' hitAngle, turning the body
	/// about a pivot as the player's controller does. A target behind turns at full lock.
	/// </summary>
	protected void updateRotation()
	{
		if (!canSteer || GameData.CURRENT_GAME_STATE != GameState.PLAY)
		{
			isDrift = false;
			return;
		}

		Vector3 localTarget = trans.InverseTransformPoint(currentTarget);
		float targetSteer;
		if (localTarget.z > 0f)
		{
			targetSteer = localTarget.x / localTarget.magnitude * 2f;
		}
		else
		{
			targetSteer = Mathf.Sign(localTarget.x);
		}
		steer = Mathf.Clamp(targetSteer + hitAngle, -1f, 1f);

		Vector3 localVelocity = trans.InverseTransformDirection(_rigidbody.velocity);
		float pivotOffset = 3f / Mathf.Sin((90f - steer * 30f) * Mathf.Deg2Rad);
		float maxTurn = EvaluateSpeedToTurn(_rigidbody.velocity.magnitude) / 10f;
		float turn = Mathf.Clamp(localVelocity.z / pivotOffset, -maxTurn, maxTurn) * 1.5f;
		trans.RotateAround(trans.position + trans.TransformDirection(Vector3.back * 2f) + trans.right * pivotOffset * steer, trans.up, turn * Mathf.Rad2Deg * Time.deltaTime * steer * 4f);

		// Turning hard at speed smokes the wheels.
		isDrift = Mathf.Abs(steer) > 0.5f && localVelocity.z > 20f;
	}

	/// <summary>
	/// Accelerates along forward up to topSpeed while a drive wheel is grounded; while isBrake
	/// it brakes by hitDistanceBrakeCoef instead, down to 10 so that a blocked car still creeps
	/// on.
	/// </summary>
	protected void updateMovement(Vector3 localVelocity)
	{
		currentGear = 0;
		for (int i = 0; i < numberOfGears - 1; i++)
		{
			if (localVelocity.z > gearSpeeds[i])
			{
				currentGear = i + 1;
			}
		}

		if (!canDrive || GameData.CURRENT_GAME_STATE != GameState.PLAY)
		{
			return;
		}

		float force = 0f;
		if (isBrake && localVelocity.z > 10f)
		{
			force = -engineForceValues[0] * hitDistanceBrakeCoef * (0.5f + baseCarControl.brake);
		}
		else if (localVelocity.z < topSpeed)
		{
			force = engineForceValues[currentGear] * (1f + baseCarControl.acceleration);
		}
		_rigidbody.AddForce(trans.forward * force * _rigidbody.mass * Time.deltaTime);
	}

	/// <summary>
	/// As the player's: grip falls with the square of sideways speed, and near standstill very
	/// high grip keeps the car from sliding.
	/// </summary>
	protected void UpdateFriction(Vector3 localVelocity)
	{
		float sideSqr = localVelocity.x * localVelocity.x;
		float extremum = 280f;
		float asymptote = 130f;
		if (localVelocity.magnitude < 5f)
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
	/// As the player's: quadratic drag on every local axis scaled by dragMultiplier, linear
	/// sideways under 5, halved while no drive wheel is grounded.
	/// </summary>
	protected void UpdateDrag(Vector3 localVelocity)
	{
		Vector3 quadratic = new Vector3(-localVelocity.x * Mathf.Abs(localVelocity.x), -localVelocity.y * Mathf.Abs(localVelocity.y), -localVelocity.z * Mathf.Abs(localVelocity.z));
		Vector3 drag = Vector3.Scale(quadratic, dragMultiplier);
		if (Mathf.Abs(localVelocity.x) < 5f)
		{
			drag.x = -localVelocity.x * dragMultiplier.x;
		}
		else
		{
			drag.x *= topSpeed / localVelocity.magnitude;
		}
		float groundCoef = canDrive ? 1f : 0.5f;
		_rigidbody.AddForce(trans.TransformDirection(drag) * _rigidbody.mass * groundCoef * Time.deltaTime);
	}

	/// <summary>
	/// Spins each grounded wheel by its ground speed.
	/// </summary>
	protected void UpdateWheelGraphics()
	{
		WheelHit hit;
		foreach (Wheel wheel in wheels)
		{
			if (wheel.collider.GetGroundHit(out hit))
			{
				float groundSpeed = Vector3.Dot(_rigidbody.GetPointVelocity(hit.point), trans.forward);
				wheel.wheelGraphic.Rotate(Vector3.right * (groundSpeed / wheel.wheelRadius) * Time.deltaTime * Mathf.Rad2Deg);
			}
		}
	}

	private float EvaluateSpeedToTurn(float speed)
	{
		if (speed > topSpeed / 2f)
		{
			return minimumTurn;
		}
		return minimumTurn + (1f - speed / (topSpeed / 2f)) * (maximumTurn - minimumTurn);
	}

	/// <summary>
	/// The position's offset along the source's forward axis; negative when it is behind.
	/// </summary>
	protected float getTargetFrontOfDistance(Transform source, Vector3 position)
	{
		return Vector3.Dot(Vector3.forward, source.InverseTransformPoint(position));
	}

	protected bool isSameDirection(Transform a, Transform b)
	{
		return Vector3.Dot(a.forward, b.forward) > 0f;
	}

	protected bool isSameDirectionWithTrans(Transform t)
	{
		return isSameDirection(trans, t);
	}
}
