using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The prefabs (assets): cars, checkpoint and finish, the road-graph pieces and the particles. The
/// particle prefabs are registered under the "Prefabs/…" paths the code loads; the others are set in
/// fields. Made once and kept, as the engine keeps assets between scenes.
/// </summary>
public static class Prefabs
{
	public const int CAR_COUNT = 3;

	public static GameObject[] cars;
	public static GameObject rival;
	public static GameObject police;
	public static GameObject checkPoint;
	public static GameObject finishPoint;
	public static GameObject node;
	public static GameObject edge;
	public static GameObject roadSmoke;
	public static GameObject groundSmoke;
	public static GameObject skidMark;

	public static void RegisterAll()
	{
		Engine.RegisterPrefab("Prefabs/crashParticlePrefab", Particle("crashParticlePrefab", true));
		Engine.RegisterPrefab("Prefabs/smallCrashParticlePrefab", Particle("smallCrashParticlePrefab", true));
		Engine.RegisterPrefab("Prefabs/hitGroundParticlePrefab", Particle("hitGroundParticlePrefab", true));
		Engine.RegisterPrefab("Prefabs/damageParticlePrefab", Engine.Prefab("damageParticlePrefab", go => {
			Build.Obj("smoke", go.transform).AddComponent<ParticleSystem>();
		}));
		roadSmoke = Particle("roadSmokePrefab", false);
		groundSmoke = Particle("groundSmokePrefab", false);
		skidMark = Engine.Prefab("skidMarkPrefab", go => { });

		cars = new GameObject[CAR_COUNT];
		for (int i = 0; i < CAR_COUNT; i++) {
			int carId = i;
			cars[i] = Engine.Prefab("Car" + i, go => PlayerCar(go, carId));
		}
		rival = Engine.Prefab("RivalCar", go => AICar(go, true));
		police = Engine.Prefab("PoliceCar", go => AICar(go, false));
		checkPoint = Engine.Prefab("CheckPoint", go => Gate(go, "checkPoint"));
		finishPoint = Engine.Prefab("FinishPoint", go => Gate(go, "finishPoint"));
		node = Engine.Prefab("Node", go => {
			go.tag = "node";
			go.layer = LayerMask.NameToLayer("Ignore Raycast");
			Node n = go.AddComponent<Node>();
			n.connectedNodes = new Transform[0];
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(16f, 6f, 16f);
			box.center = new Vector3(0f, 3f, 0f);
			box.isTrigger = true;
		});
		edge = Engine.Prefab("Edge", go => go.AddComponent<Edge>());
	}

	static GameObject Particle(string name, bool destroyed)
	{
		return Engine.Prefab(name, go => {
			go.AddComponent<ParticleSystem>();
			if (destroyed) {
				go.AddComponent<ParticleDestroyControl>();
			}
		});
	}

	/// <summary>
	/// A trigger gate across the road, tagged for RouteManager and the cars' triggers. Triggers sit
	/// on "Ignore Raycast" so that the AI's rays don't take them for obstacles.
	/// </summary>
	static void Gate(GameObject go, string tag)
	{
		go.tag = tag;
		go.layer = LayerMask.NameToLayer("Ignore Raycast");
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(24f, 6f, 3f);
		box.center = new Vector3(0f, 3f, 0f);
		box.isTrigger = true;
	}

	/// <summary>
	/// What every car has: a rigidbody, a box above the wheels, the body, four wheels whose
	/// renderer bounds give their radius (0.35 m), road smoke, crash handling and a cursor.
	/// </summary>
	static BaseCarControl Car(GameObject go, int carId, string layer)
	{
		go.layer = LayerMask.NameToLayer(layer);
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.mass = 1200f;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(1.8f, 1f, 4f);
		box.center = new Vector3(0f, 1f, 0f);

		BaseCarControl car = go.AddComponent<BaseCarControl>();
		car.carId = carId;
		car.carWidth = 1f;
		car.carHeight = 2.2f;
		car.topSpeed = 0.5f + 0.1f * carId;
		car.acceleration = 0.4f + 0.1f * carId;
		car.brake = 0.4f;
		car.steering = 0.4f;
		car.strength = 0.3f + 0.1f * carId;
		car.upgrageMultiplier = 1 + carId;
		car.playerBodyTrans = Build.Obj("Body", go.transform).transform;
		car.playerBodyTrans.gameObject.AddComponent<MeshRenderer>();
		car.cursor = Build.Obj("Cursor", go.transform, new Vector3(0f, 3f, 0f));

		Wheel(go, "Whl_FL", -0.8f, 1.3f);
		Wheel(go, "Whl_FR", 0.8f, 1.3f);
		Wheel(go, "Whl_RL", -0.8f, -1.3f);
		Wheel(go, "Whl_RR", 0.8f, -1.3f);

		go.AddComponent<CarCrashController>();
		CarDriftEffectControl drift = go.AddComponent<CarDriftEffectControl>();
		drift.roadSmokePrefab = roadSmoke;
		drift.groundSmokePrefab = groundSmoke;
		drift.skidMarkPrefab = skidMark;
		return car;
	}

	static void Wheel(GameObject car, string name, float x, float z)
	{
		GameObject wheel = Build.Obj(name, car.transform, new Vector3(x, 0.35f, z));
		MeshRenderer r = wheel.AddComponent<MeshRenderer>();
		r.bounds = new Bounds(wheel.transform.position, new Vector3(0.25f, 0.7f, 0.7f));
	}

	static void PlayerCar(GameObject go, int carId)
	{
		Car(go, carId, "player");
		// A longer suspension than the script's default: with no gravity here, a car that the stuck
		// reset puts 0.5 m above the road must still reach it with its wheels.
		go.AddComponent<PlayerCarController>().suspensionRange = 0.6f;

		CarSoundFx fx = go.AddComponent<CarSoundFx>();
		fx.audioClips = new AudioClip[] { new AudioClip("Sounds/engineLow"), new AudioClip("Sounds/engineMid"), new AudioClip("Sounds/engineHigh") };
		fx.idleClip = new AudioClip("Sounds/engineIdle");
		fx.rpms = new Vector2[] { new Vector2(0f, 3000f), new Vector2(2500f, 5500f), new Vector2(5000f, 7000f) };
		fx.fadeValues = new Vector2[] { new Vector2(0f, 2500f), new Vector2(3000f, 5000f), new Vector2(5500f, 7000f) };
		go.AddComponent<PlayerCarSoundController>();

		// The cockpit: steering wheel, gauges, the cracks of the windscreen, the dashboard speed.
		GameObject interior = Build.Obj("Interior", go.transform);
		InteriorControl ic = interior.AddComponent<InteriorControl>();
		ic.steeringObj = Build.Obj("SteeringWheel", interior.transform).transform;
		ic.speedGauge = Build.Obj("SpeedGauge", interior.transform).transform;
		ic.rpmGauge = Build.Obj("RpmGauge", interior.transform).transform;
		ic.crackedObjects = new GameObject[4];
		for (int i = 0; i < 4; i++) {
			ic.crackedObjects[i] = Build.Obj("Crack" + i, interior.transform);
			ic.crackedObjects[i].SetActive(false);
		}
		ic.speedText = Build.Text("DashSpeedText", interior.transform, "");
		ic.maxSpeed = 260f;
		ic.maxRpm = 270f;
	}

	static void AICar(GameObject go, bool isRival)
	{
		Car(go, 0, "vehicle");
		// Top speeds in m/s: the player's car passes 300 km/h (about 86) on a straight, so a rival
		// (27) is beaten and caught, and the police (33) can be outrun: a police car more than 400 m
		// behind drops out, counted as an escape.
		if (isRival) {
			go.AddComponent<RivalControl>().topSpeed = 27f;
		} else {
			go.AddComponent<PoliceControl>().topSpeed = 33f;
		}

		// The health bar over the car, with its texts.
		GameObject bar = Build.Obj("HealthBar", go.transform, new Vector3(0f, 2.5f, 0f));
		HealthBarControl hb = bar.AddComponent<HealthBarControl>();
		hb.healthBarContainer = Build.Obj("Container", bar.transform);
		hb.healthBarBg = Build.Obj("Background", hb.healthBarContainer.transform).transform;
		hb.healthBarBg.gameObject.AddComponent<MeshRenderer>();
		hb.healthBar = Build.Obj("Bar", hb.healthBarContainer.transform).transform;
		hb.healthBar.gameObject.AddComponent<MeshRenderer>();
		hb.healthText = Build.Obj("HealthText", hb.healthBarContainer.transform).AddComponent<EasyFontTextMesh>();
		hb.autoScaleTrans = Build.Obj("AutoScale", bar.transform).transform;
		hb.autoScaleTrans.gameObject.AddComponent<MeshRenderer>();
		hb.posText = Build.Obj("PosText", bar.transform).AddComponent<EasyFontTextMesh>();
		hb.distanceScaling = true;
		hb.healthBarContainer.SetActive(false);
	}
}
