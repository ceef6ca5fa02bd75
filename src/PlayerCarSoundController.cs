using UnityEngine;

/// <summary>
/// Sits on the player car: plays the crash sound after CarCrashController.OnCarCrash and feeds the
/// car's CarSoundFx its rpm and volume, playing in PLAY and stopped otherwise.
/// </summary>
public class PlayerCarSoundController : MonoBehaviour
{
	/// <summary>
	/// 0 a hard crash, 1 a light one; set by CarCrashController after it raises OnCarCrash, so the
	/// clip is chosen on the next Update.
	/// </summary>
	public static int crashType;
	private bool isCrashed;

	private BaseCarControl baseCarControl;
	private CarSoundFx carSoundFx;
	private AudioSource crashSource;
	private AudioClip hardCrashClip;
	private AudioClip lightCrashClip;

	void Start()
	{
		baseCarControl = GetComponent<BaseCarControl>();
		carSoundFx = GetComponentInChildren<CarSoundFx>();

		crashSource = gameObject.AddComponent<AudioSource>();
		crashSource.playOnAwake = false;
		crashSource.loop = false;
		hardCrashClip = Resources.Load<AudioClip>("Sounds/hardCrash");
		lightCrashClip = Resources.Load<AudioClip>("Sounds/lightCrash");
	}

	void OnEnable()
	{
		CarCrashController.OnCarCrash += noteCrash;
	}

	void OnDisable()
	{
		CarCrashController.OnCarCrash -= noteCrash;
	}

	private void noteCrash()
	{
		isCrashed = true;
	}

	private void playCrashSound()
	{
		if (GameData.isSoundEnabled)
		{
			crashSource.volume = GameData.soundVolume;
			if (crashType == 0)
			{
				crashSource.PlayOneShot(hardCrashClip);
			}
			else
			{
				crashSource.PlayOneShot(lightCrashClip);
			}
		}
	}

	void Update()
	{
		if (isCrashed)
		{
			isCrashed = false;
			playCrashSound();
		}
		if (GameData.CURRENT_GAME_STATE == GameState.PLAY && GameData.isSoundEnabled)
		{
			carSoundFx.start();
			carSoundFx.rpm = PlayerCarController.engineRpm * baseCarControl.maxRpmForSound;
			carSoundFx.volume = GameData.soundVolume;
		}
		else
		{
			carSoundFx.stop();
		}
	}
}
