using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules under the cars: CarCrashController's damage, PlayerCarController's gears, nitro and
/// resets, and the AI's targets and drop-out.
/// </summary>
public class CarRuleTests : GameTest
{
	BaseCarControl player;

	void StartEvent(GameType type, int spawn)
	{
		PlayerPrefs.SetInt("IsHelpShowed", 1);
		LoadEvent(type, spawn);
		Engine.Step();
		player = GameObject.FindGameObjectWithTag("Player").GetComponent<BaseCarControl>();
	}

	void Play()
	{
		Run("click StartRace", "frames 160");
	}

	// A head-on hit of `car` by `other` at `speed` (50 gives the full crash factor 1); the car's
	// health after it.
	static float Hit(BaseCarControl car, GameObject other, float speed)
	{
		ContactPoint contact = new ContactPoint();
		contact.normal = Vector3.forward;
		contact.point = car.transform.position;
		contact.thisCollider = car.GetComponent<BoxCollider>();
		Collision collision = new Collision();
		collision.relativeVelocity = new Vector3(0f, 0f, -speed);
		collision.collider = other.GetComponent<Collider>();
		collision.contacts = new ContactPoint[] { contact };
		typeof(CarCrashController).GetMethod("OnCollisionEnter", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(car.GetComponent<CarCrashController>(), new object[] { collision });
		return car.health;
	}

	// Damage by who hits whom: strength (with upgrades for all but the police) cuts it; the player
	// hit by the target in an interceptor loses nothing; health never goes below 0; the player's
	// hits are counted, the same vehicle once in a row.
	[Fact]
	public void CrashDamage_ByTypeTagAndStrength()
	{
		PlayerPrefs.SetFloat("shield0", 0.5f);
		StartEvent(GameType.RACE, 0);
		Play();
		GameObject parked = GameObject.Find("ParkedCar");
		BaseCarControl rival = Car("rival");
		BaseCarControl police = Car("police");

		// Car 0: strength 0.3, shield 0.5 adds 0.05.
		Assert.Equal(1f - 0.1f * (1f - 0.35f * 0.6f), Hit(player, parked, 50f), 4);
		Assert.Equal(1f - 0.5f * 0.1f * (1f - 0.35f * 0.6f) - 0.1f * (1f - 0.35f * 0.6f), Hit(player, parked, 25f), 4);
		Assert.Equal(1, GameIstatistics.vehicleHitCount);
		Hit(player, rival.gameObject, 50f);
		Assert.Equal(1, GameIstatistics.rivalHitCount);
		Assert.Equal(1f - 0.25f * (1f - 0.3f * 0.6f), Hit(police, player.gameObject, 50f), 4);
		Assert.Equal(1f - 0.1f * (1f - 0.3f * 0.6f), Hit(rival, player.gameObject, 50f), 4);

		player.health = 0.05f;
		Assert.Equal(0f, Hit(player, parked, 50f));
		Assert.Equal(GameState.GAMOVERPREPARE, GameData.CURRENT_GAME_STATE);

		GameData.CURRENT_GAME_TYPE = GameType.INTERCEPTOR;
		player.health = 1f;
		Assert.Equal(1f, Hit(player, rival.gameObject, 50f));
	}

	// In an interceptor the target rammed by the player loses 0.15 + 0.25 of the crash factor;
	// at 0 it is eliminated and the game ends.
	[Fact]
	public void CrashDamage_InterceptorTargetEliminated()
	{
		StartEvent(GameType.INTERCEPTOR, 2);
		Play();
		BaseCarControl target = Car("rival");
		Assert.Equal(1f - 0.15f - 0.25f, Hit(target, player.gameObject, 50f), 4);
		Assert.Equal(1f - 0.4f - 0.15f - 0.125f, Hit(target, player.gameObject, 25f), 4);
		Assert.Equal(GameState.PLAY, GameData.CURRENT_GAME_STATE);
		Assert.Equal(0f, Hit(target, player.gameObject, 50f));
		Assert.Equal(GameState.GAMOVERPREPARE, GameData.CURRENT_GAME_STATE);
		Assert.Equal(1, GameIstatistics.eliminateCount);
		Assert.Same(target.transform, GameIstatistics.lastEliminatedRacer);
		Assert.Equal("RACER ELIMINATED", GameIstatistics.eventDescQueue.Peek().desc);
		Run("frames 1");
		Assert.True(target.cursor == null);
	}

	// Multiplayer interceptor: the escaper loses 0.15 + 0.25 of the factor to the chaser and is
	// caught at 0; the chaser takes nothing from the escaper; the opponent's health comes from
	// the shared value.
	[Fact]
	public void CrashDamage_InterceptorMulti()
	{
		GameData.CURRENT_GAME_MODE = GameMode.MULTI;
		StartEvent(GameType.INTERCEPTOR, 2);
		Play();
		// No opponent ever joins here, so the test puts one on the road.
		GameObject opponent = (GameObject)Object.Instantiate(Prefabs.rival, new Vector3(50f, 0f, 50f), Quaternion.identity);
		opponent.tag = "rival";
		BaseCarControl other = opponent.GetComponent<BaseCarControl>();
		other.carType = CarType.RIVAL;
		Engine.Step();

		MultiPlayerHelper.currentInterceptorAs = CarType.RIVAL;
		Assert.Equal(0.6f, Hit(player, opponent, 50f), 4);
		Assert.Equal(1f - 0.4f - 0.1f * (1f - 0.3f * 0.6f), Hit(player, GameObject.Find("ParkedCar"), 50f), 4);
		player.health = 0.2f;
		Assert.Equal(0f, Hit(player, opponent, 50f));
		Assert.Equal(GameState.GAMOVERPREPARE, GameData.CURRENT_GAME_STATE);

		MultiPlayerHelper.currentInterceptorAs = CarType.POLICE;
		player.health = 1f;
		Assert.Equal(1f, Hit(player, opponent, 50f));
		MultiPlayerHelper.otherDamageCount = 0.3f;
		Assert.Equal(0.3f, Hit(other, player.gameObject, 50f));
	}

	// Gears follow the forward speed (gear speeds 40, 70, 92.5, 109.4 for top speed 160), the
	// last one the highest; reversing stays in the first; a released throttle drives no more. The
	// HUD shows gear + 1.
	[Fact]
	public void Gears_FollowForwardSpeed()
	{
		StartEvent(GameType.TIMETRIAL, 1);
		Play();
		// Held W on the straight shifts up by itself, and the distance above 50 m/s counts.
		Run("key W 300");
		Assert.Equal(2, PlayerCarController.currentGear);
		Assert.True(GameIstatistics.highSpeedDistance > 0f);
		Rigidbody body = player.GetComponent<Rigidbody>();
		// Released, the throttle drives no more: the car coasts down out of the second gear.
		Run("frames 120");
		Assert.True(body.velocity.z < 40f, "speed " + body.velocity.z);
		float[] speeds = { 30f, 45f, 75f, 100f, 150f, -30f };
		int[] gears = { 0, 1, 2, 3, 4, 0 };
		for (int i = 0; i < speeds.Length; i++) {
			player.transform.position = new Vector3(300f, 0f, 100f);
			body.velocity = player.transform.forward * speeds[i];
			Engine.Step();
			Assert.Equal(gears[i], PlayerCarController.currentGear);
		}
		Run("frames 10");
		Assert.Equal((PlayerCarController.currentGear + 1).ToString(), GameObject.Find("Gear").GetComponent<UnityEngine.UI.Text>().text);
	}

	// Nitro burns 0.5 a second (less with the upgrade) only in PLAY and only with fuel; the tank
	// refills 0.05 a second plus the upgrade, up to 2.
	[Fact]
	public void Nitro_UseAndRefill()
	{
		PlayerCarController.nitroFuelVal = 1f;
		StartEvent(GameType.TIMETRIAL, 1);
		Run("key E 50");
		Assert.Equal(1f, PlayerCarController.nitroFuelVal);
		Play();
		float fuel = PlayerCarController.nitroFuelVal;
		Run("key E 50");
		Assert.Equal(fuel - 0.5f, PlayerCarController.nitroFuelVal, 3);
		Run("frames 50");
		Assert.Equal(fuel - 0.45f, PlayerCarController.nitroFuelVal, 3);
		Run("key E 100");
		Assert.Equal(0f, PlayerCarController.nitroFuelVal);
		Assert.False(player.GetComponent<PlayerCarController>().isNitro);

		PlayerPrefs.SetFloat("nitro0", 0.5f);
		PlayerCarController.nitroFuelVal = 1.9f;
		StartEvent(GameType.TIMETRIAL, 1);
		Play();
		fuel = PlayerCarController.nitroFuelVal;
		Run("key E 50");
		Assert.Equal(fuel - 0.25f, PlayerCarController.nitroFuelVal, 3);
		Run("frames 50");
		Assert.Equal(2f, PlayerCarController.nitroFuelVal);
	}

	// A car on its side for 2 s, or stuck with no wheel on the ground for 3 s, is put back on the
	// nearest road marker, level and still.
	[Fact]
	public void FlipAndStuck_ResetOntoTheRoad()
	{
		StartEvent(GameType.TIMETRIAL, 1);
		Play();
		int flipped = 0;
		PlayerCarController.OnCarFlipped += () => flipped++;
		player.transform.position = new Vector3(300f, 0f, 100f);
		player.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
		Run("frames 95");
		Assert.Equal(0, flipped);
		Run("frames 10");
		Assert.Equal(1, flipped);
		Assert.Equal(0f, player.transform.eulerAngles.z, 1);
		Assert.Equal(0.5f, player.transform.position.y, 1);
		Assert.Equal(300f, player.transform.position.x, 1);

		player.transform.position = new Vector3(300f, 30f, 200f);
		Run("frames 140");
		Assert.Equal(1, flipped);
		Run("frames 20");
		Assert.Equal(2, flipped);
		Assert.Equal(0.5f, player.transform.position.y, 1);
		Assert.Equal(Vector3.zero, player.GetComponent<Rigidbody>().velocity);
	}

	// The police start on the road in a race, on the player in free ride; they track a player
	// within 40 m until 80 m, aiming ahead of a fast one; they drop out once, wrecked or 400 m
	// behind, counted as an escape in PLAY only, and go once 100 m away.
	[Fact]
	public void Police_TargetsAndDropOut()
	{
		StartEvent(GameType.RACE, 0);
		PoliceControl police = Object.FindObjectOfType<PoliceControl>();
		Assert.False(police.isPlayerTargeted);
		Play();
		Run("frames 30");
		Assert.True(police.isActiveTracking && police.isPlayerTargeted);

		// A player over 20 m/s is aimed at 20 m ahead and 4 m to the left.
		player.transform.position = police.transform.position + new Vector3(0f, 0f, 30f);
		player.transform.rotation = Quaternion.identity;
		GameIstatistics.currentSpeed = 30f;
		police.checkForNewTarget();
		police.Update_Controller();
		Assert.Equal(player.transform.position + new Vector3(-4f, 0f, 20f), police.currentTarget);

		police.GetComponent<BaseCarControl>().health = 0f;
		Run("frames 30");
		Assert.Equal(1, GameIstatistics.escapeCopCount);
		Assert.True(police.isDestroyed());
		Run("frames 60");
		Assert.Equal(1, GameIstatistics.escapeCopCount);
		Assert.True(police);
		Run("call Car0(Clone) Transform set_position 0,0,300", "frames 30");
		Assert.False(police);

		GameData.CURRENT_GAME_TYPE = GameType.FREE_RIDE;
		Load(GameScenes.GAME);
		police = Object.FindObjectOfType<PoliceControl>();
		Assert.True(police.isPlayerTargeted);
		GameData.CURRENT_GAME_STATE = GameState.GAMOVERPREPARE;
		Run("call Car0(Clone) Transform set_position 0,0,500", "frames 30");
		Assert.Equal(0, PoliceControl.currentActivePoliceCount);
		Assert.Equal(0, GameIstatistics.escapeCopCount);
	}

	// A race rival starts for the second route point and takes the next one within 25 m; the
	// interceptor's target has no route target and escapes 800 m from the camera.
	[Fact]
	public void Rival_RouteTargetsAndEscape()
	{
		StartEvent(GameType.RACE, 4);
		RouteManager route = Find<RouteManager>("routeManager");
		RivalControl rival = Object.FindObjectOfType<RivalControl>();
		Assert.Equal(route.currentRouteList[1].getPosition(), rival.currentTarget);
		Assert.Equal(1, rival.currentTargetIndex);
		rival.transform.position = route.currentRouteList[1].getPosition() + Vector3.right * 20f;
		rival.AIUpdate();
		Assert.Equal(route.currentRouteList[2].getPosition(), rival.currentTarget);

		StartEvent(GameType.INTERCEPTOR, 2);
		rival = Object.FindObjectOfType<RivalControl>();
		Assert.Equal(0, rival.currentTargetIndex);
		Play();
		Assert.False(GameIstatistics.rivalEscaped);
		rival.transform.position = new Vector3(0f, 0f, 900f);
		Run("frames 30");
		Assert.True(GameIstatistics.rivalEscaped);
		Assert.Equal(GameState.GAMOVERPREPARE, GameData.CURRENT_GAME_STATE);
	}
}
