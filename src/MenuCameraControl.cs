/*
 * Drives the menu scene's camera and the menu-wide services that ride on it. Awake loads saved
 * game data, sets up the advert configuration and reports to the native Android side, and
 * schedules a rating check. Each frame, Update syncs the lens effect and music with the settings,
 * then picks a camera behaviour from GameData.CURRENT_GAME_STATE. That behaviour is a slow tour of
 * anchor points, an orbit around the spawned car, or a glide to the location monitor. A small
 * random sway is then added on top. The car is spawned on request, and the rating dialog's buttons
 * write a persistent "rated" flag.
 */
using UnityEngine;
using System;

public class MenuCameraControl : MonoBehaviour
{
	public GameObject[] carPrefabs;
	public int[] carIndexes;
	public GameObject rateDialog;
	public Camera uiCamera;
	public Transform[] mainMenuAnimPoints;
	/// <summary>
	/// Index of the anchor the tour is heading for; nextAnimIndex advances it and wraps it to 0.
	/// </summary>
	private int mainMenuAnimPointIndex = 0;
	/// <summary>
	/// World point where cars are spawned; the car-view orbit is centred on it.
	/// </summary>
	public Vector3 carSpawnPoint = Vector3.zero;
	public Transform monitorLocation;

	private GameObject currentCar;

	/// <summary>
	/// Starts at -1 so it never equals a real index, which makes the first main-menu frame snap to
	/// the first anchor.
	/// </summary>
	private int mainMenuAnimPointOldIndex = -1;

	/// <summary>
	/// Orbit speeds in screen pixels per frame, as read from drags; ScnToNormX scales them before
	/// use.
	/// </summary>
	private float velocityX = 0;
	private float velocityY = 0;

	/// <summary>
	/// Set on entry to the car view to aspect/width, which equals 1/Screen.height.
	/// </summary>
	private float scnCoefW = 0;

	private bool isMouseDown = false;
	/// <summary>
	/// True until the camera has finished gliding to the car; states other than the two car views
	/// set it back so the glide replays on return.
	/// </summary>
	private bool isFirstSelectCarView = true;

	private Vector2 currentMousePosition = Vector2.zero;
	private Vector2 deltaPositon = Vector2.zero;
	private Vector2 lastMousePositon = Vector2.zero;

	private Quaternion randomRotation = Quaternion.identity;
	private float randomTimeout = 0f;
	private float randomWait = 0f;

	// Use this for initialization
	void Awake ()
	{
		// Runs before initAD and the field-of-view scaling so that both read loaded GameData.
		GameData.load ();
		initAD ();
		lensDirtiness = GetComponent<LensDirtiness> ();
		menuMusicAudioSource = GetComponent<AudioSource> ();
		// Both the scene camera and the UI camera are widened or narrowed by the same factor so
		// they stay matched.
		camera.fieldOfView *= GameData.aspectCorrection;
		uiCamera.fieldOfView *= GameData.aspectCorrection;
		// The rating check is called on the Android activity one second after start.
		Invoke ("checkRating", 1f);
	}

	private AudioSource menuMusicAudioSource;




	private void initAD()
	{
		Debug.Log("initAd");
		// When nothing is stored under this key, the built-in configuration below is used instead.
		string s = PlayerPrefs.GetString ("ad_config");

		if (!s.Equals (string.Empty)) {
			Debug.Log("loaded from disk");
			GameData.currentAdConfig = Newtonsoft.Json.JsonConvert.DeserializeObject<AdvertiseConfig> (s);
		} else {
			Debug.Log("loaded from default");
			GameData.defaultAdConfig = Newtonsoft.Json.JsonConvert.DeserializeObject<AdvertiseConfig> ("{\"adverts\":[{\"advertise_type\":\"Banner\",\"display_status\":true,\"advertisers\":[{\"name\":\"ADMob\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":100,\"display_status\":true},{\"name\":\"AppLovin\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":0,\"display_status\":false}],\"display_pattern\":\"1,2,2\"},{\"advertise_type\":\"Interstail\",\"display_status\":true,\"advertisers\":[{\"name\":\"ADMob\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":5,\"display_status\":true},{\"name\":\"Facebook\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":95,\"display_status\":true},{\"name\":\"AppLovin\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":0,\"display_status\":false}],\"display_pattern\":\"1,2\"},{\"advertise_type\":\"InterstailHome\",\"display_status\":true,\"advertisers\":[{\"name\":\"ADMob\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":5,\"display_status\":true},{\"name\":\"Facebook\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":95,\"display_status\":true},{\"name\":\"AppLovin\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":0,\"display_status\":false}],\"display_pattern\":\"1,2\"},{\"advertise_type\":\"Video\",\"display_status\":true,\"advertisers\":[{\"name\":\"Vungle\",\"init_id\":\"XDDGFFDCCDD\",\"display_status\":true,\"display_percentage\":100}],\"display_pattern\":\"1,2,2\"},{\"advertise_type\":\"Reward\",\"display_status\":true,\"advertisers\":[{\"name\":\"Kiip\",\"init_id\":\"XDDGFFDCCDD\",\"display_percentage\":100,\"display_status\":true,\"soft_mode\":true,\"hard_mode\":false}],\"display_pattern\":\"1,2,2\"},{\"advertise_type\":\"InHouse\",\"display_status\":false,\"inhouse_detail\":[{\"inhouse_url\":\"https://play.google.com/store/apps/details?id=com.lanlevo.hwracer&hl=tr\",\"inhouse_icon\":\"https://lh6.ggpht.com/4Fy17a7Cw9ftux4sMsBgUM6HoTPhq4Je4fOK-ajuwqCPuLLavUdRZ5sT-6Cu24RUdg=w96\",\"inhouse_icon_hoover\":\"https://lh6.ggpht.com/4Fy17a7Cw9ftux4sMsBgUM6HoTPhq4Je4fOK-ajuwqCPuLLavUdRZ5sT-6Cu24RUdg=w96\"}]},{\"advertise_type\":\"InHouseGameOver\",\"display_status\":true,\"inhouse_detail\":[{\"inhouse_url\":\"https://play.google.com/store/apps/details?id=com.lanlevo.isflashlight\",\"inhouse_icon\":\"https://lh4.ggpht.com/YlKJjgnltLyErvGv5uVadFiEdr-7l_HMsZc3XMxhvqfhJ5dwwQl76yTtvErZ8YkgbA=w300\",\"inhouse_icon_hoover\":\"https://lh4.ggpht.com/YlKJjgnltLyErvGv5uVadFiEdr-7l_HMsZc3XMxhvqfhJ5dwwQl76yTtvErZ8YkgbA=w300\"},{\"inhouse_url\":\"https://play.google.com/store/apps/details?id=com.lanlevo.ktm\",\"inhouse_icon\":\"https://lh3.ggpht.com/uqFOLoscXaf-iL4w_bAkseHcbc81Ty21pkIyIM2kp98xLpHs9Z2G5r-Kp4g5jFaOKQ=w300\",\"inhouse_icon_hoover\":\"https://lh3.ggpht.com/uqFOLoscXaf-iL4w_bAkseHcbc81Ty21pkIyIM2kp98xLpHs9Z2G5r-Kp4g5jFaOKQ=w300\"}]}]}");
			GameData.currentAdConfig = GameData.defaultAdConfig;
		}

		// Advertisers switched off in the config are dropped from the two interstitial lists, so
		// later picks only see enabled ones.
		GameData.currentAdConfig.getAdvertiseItemByType ("Interstail").getAdvertiserItems().RemoveAll( x => x.getDisplayStatus().Equals(false));
		GameData.currentAdConfig.getAdvertiseItemByType ("InterstailHome").getAdvertiserItems().RemoveAll( x => x.getDisplayStatus().Equals(false));

		// A configuration request is sent after the local config is in place, so the menu has a
		// usable config whether or not a reply arrives.
		ClientRequest clientReq = new ClientRequest (22);
		clientReq.setPackageName ("com.lanlevo.racerunderground");
		clientReq.setCommand(RequestCommand.ADVERTISE_CONFIG);
		sendToServer (clientReq);
	}

	public void sendToServer(ClientRequest clientReq)
	{
		// The request is serialised to JSON and passed to the current Android activity's
		// "sendServer" method.
		GameData.CallAndroidStringMethodCurrentActivity ("sendServer", Newtonsoft.Json.JsonConvert.SerializeObject (clientReq));
	}

	public void checkRating()
	{
		GameData.CallAndroidMethodCurrentActivity ("checkRating", string.Empty);
	}

	// Update is called once per frame
	void Update ()
	{
		// The lens dirt effect is on only at HIGH graphics quality, and it is re-checked every
		// frame so changes in settings apply at once.
		if (GameData.CURRENT_GFX_QUALITY != GFXQuality.HIGH) {
			lensDirtiness.enabled = false;
		} else {
			lensDirtiness.enabled = true;
		}

		// Music follows the settings every frame: the volume is reapplied while music is enabled,
		// and playback stops when it is disabled.
		if (GameData.isMusicEnabled) {
			menuMusicAudioSource.volume = GameData.musicVolume;
			if (!menuMusicAudioSource.isPlaying) {
				menuMusicAudioSource.Play ();
			}
		} else {
			if (menuMusicAudioSource.isPlaying) {
				menuMusicAudioSource.Stop ();
			}
		}

		switch (GameData.CURRENT_GAME_STATE)
		{
			case GameState.MAINMENU:
				animateForMainMenu ();
				isFirstSelectCarView = true;
				break;
			case GameState.SETTINGS:
				animateForMainMenu ();
				isFirstSelectCarView = true;
				break;
			// SELECTCAR and UPGRADECAR leave isFirstSelectCarView alone, so moving between them
			// keeps the current orbit without a new glide.
			case GameState.SELECTCAR:
				selectCarView ();
				break;
			case GameState.UPGRADECAR:
				selectCarView ();
				break;
			case GameState.SELECTLOCATION:
				isFirstSelectCarView = true;
				selectLocationView ();
				break;
			case GameState.SELECTGAMETYPE:
				isFirstSelectCarView = true;
				selectLocationView();
				break;
			case GameState.SELECTDIFFICULTY:
				isFirstSelectCarView = true;
				selectLocationView ();
				break;
		}

		// The sway is applied after the state behaviour, so it adds to whatever rotation that
		// behaviour set this frame.
		applyRandomRotation ();
	}

	/// <summary>
	/// Replaces any car already shown with a new instance of carPrefabs[GameData.CURRENT_CAR_INDEX]
	/// at the spawn point. The new car is set up as the player's car and its control component is
	/// returned. carPrefabs must have an entry at that index.
	/// </summary>
	public BaseCarControl generateCar()
	{
		if (currentCar) {
			UnityEngine.Object.DestroyObject(currentCar);
		}

		currentCar = (GameObject)GameObject.Instantiate (carPrefabs [GameData.CURRENT_CAR_INDEX],carSpawnPoint,Quaternion.identity);
		BaseCarControl bcc = currentCar.GetComponent<BaseCarControl> ();
		bcc.carType = CarType.PLAYER;
		bcc.InitCar ();

		return bcc;
	}

	private void animateForMainMenu ()
	{
		// Runs once each time the index changes. It jumps to the new anchor and faces 95° past the
		// anchor's yaw. It then schedules the next change in 15 s, so the tour moves to the next
		// anchor every 15 s.
		if (mainMenuAnimPointOldIndex != mainMenuAnimPointIndex) {
			transform.position = mainMenuAnimPoints [mainMenuAnimPointIndex].position;
			transform.rotation = Quaternion.Euler (Vector3.up * (mainMenuAnimPoints [mainMenuAnimPointIndex].localEulerAngles.y + 95f));
			mainMenuAnimPointOldIndex = mainMenuAnimPointIndex;
			Invoke ("nextAnimIndex",15f);
		}

		// Between jumps the camera drifts along its own right axis at 0.05 units per second.
		transform.position += transform.TransformDirection (Vector3.right * 0.05f * Time.deltaTime);
	}

	private void nextAnimIndex ()
	{
		mainMenuAnimPointIndex++;
		if (mainMenuAnimPointIndex >= mainMenuAnimPoints.Length) {
			mainMenuAnimPointIndex = 0;
		}
	}

	private void selectCarView()
	{
		if (isFirstSelectCarView) {
			isMouseDown = false;
			velocityX = 0;
			velocityY = 0;
			// The glide target is 1.2 up and 3 along world left from the car, about 3.23 units
			// away, which is inside the 3.5 pull-back radius.
			Vector3 localTarget = carSpawnPoint + Vector3.up * 1.2f + Vector3.left * 3f;
			transform.position = Vector3.Lerp (transform.position, localTarget, 5f * Time.deltaTime);
			float currentAspectRatio = (float)Screen.width / Screen.height;
			scnCoefW = currentAspectRatio / Screen.width;
			transform.LookAt (carSpawnPoint);

			if (Vector3.Distance (transform.position, localTarget) < 0.01f) {
				isFirstSelectCarView = false;
				// Advancing the tour index here means a later return to the main menu snaps to a
				// fresh anchor. CancelInvoke then drops the pending 15 s tour timer so it cannot
				// fire while the car is shown.
				nextAnimIndex ();
				CancelInvoke ();
			} else {
				return;
			}
		}

		calculateVectorXY ();

		Quaternion localRotation = Quaternion.LookRotation (carSpawnPoint - transform.position);
		transform.rotation = Quaternion.Lerp (transform.rotation, localRotation, Time.deltaTime * 4f);

		Vector3 rotateVector = transform.position - carSpawnPoint;
		// Orbits the camera around the car about world Y. For example, at 1080 px screen height a
		// 10 px drag gives 10/1080 × 2500 × (1/60) ≈ 0.39° at 60 fps.
		rotateVector = Quaternion.Euler (new Vector3 (0, ScnToNormX (velocityX) * 2500f * Time.deltaTime, 0)) * rotateVector;
		rotateVector += carSpawnPoint;
		transform.position = new Vector3 (rotateVector.x, Mathf.Clamp (rotateVector.y, 0.5f, 3f), rotateVector.z);

		// At the height limits a fixed vertical speed is forced: -3 at the bottom pushes the
		// camera up through the Vector3.down translate below, and 3 at the top pushes it down.
		if (transform.localPosition.y <= 0.5f) {
			velocityY = -3f;
		} else if (transform.localPosition.y >= 3f) {
			velocityY = 3f;
		}

		transform.Translate (Vector3.down * ScnToNormX (velocityY) * 100f * Time.deltaTime);
		transform.position = new Vector3 (transform.position.x, Mathf.Clamp (transform.position.y, 0.5f, 3f), transform.position.z);

		// If the camera ends up more than 3.5 units from the car, it is eased back toward it.
		if (Vector3.Distance(transform.position,carSpawnPoint)>3.5f)
		{
			transform.position = Vector3.Lerp(transform.position,carSpawnPoint,0.1f * Time.deltaTime);
		}
	}

	private void selectLocationView()
	{
		// Aims at the point one unit to the monitor's local right while moving onto the monitor's
		// position; this is shared by the location, game-type and difficulty states.
		Quaternion localRotation = Quaternion.LookRotation (monitorLocation.position + monitorLocation.TransformDirection (Vector3.right) - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation,localRotation,Time.deltaTime * 4f);
		transform.position = Vector3.Lerp (transform.position, monitorLocation.position, 6f * Time.deltaTime);
	}

	private void calculateVectorXY()
	{
		// In the upgrade view no input is read: a constant horizontal speed of 3 keeps the car
		// turning by itself.
		if (GameData.CURRENT_GAME_STATE != GameState.UPGRADECAR) {
			if (UnityEngine.Input.touchCount > 0) {
				Touch localTouch = UnityEngine.Input.touches [0];
				// Touch speed is only taken from frames where the first finger moved. Otherwise
				// the last value keeps decaying.
				if (localTouch.phase == TouchPhase.Moved) {
					deltaPositon = localTouch.deltaPosition;
					velocityX = deltaPositon.x;
					velocityY = deltaPositon.y;
				}
			}

			if (UnityEngine.Input.GetMouseButtonDown (0)) {
				isMouseDown = true;
				currentMousePosition = UnityEngine.Input.mousePosition;
				lastMousePositon = currentMousePosition;
			}

			if (UnityEngine.Input.GetMouseButtonUp (0)) {
				isMouseDown = false;
			}

			// While the button is held, the per-frame mouse delta becomes the orbit speed, so a
			// drag of 12 px in one frame gives a speed of 12.
			if (isMouseDown) {
				currentMousePosition = UnityEngine.Input.mousePosition;
				deltaPositon = currentMousePosition - lastMousePositon;
				lastMousePositon = currentMousePosition;
				velocityX = deltaPositon.x;
				velocityY = deltaPositon.y;
			}
			
			// With no new input, the speed eases toward zero by 3×deltaTime each frame (about 5%
			// per frame at 60 fps), giving a coasting spin.
			velocityX = Mathf.Lerp (velocityX, 0, 3f * Time.deltaTime);
			velocityY = Mathf.Lerp (velocityY, 0, 3f * Time.deltaTime);
		} else {
			velocityX = 3f;
			velocityY = 0f;
		}
	}

	private float ScnToNormX(float val)
	{
		return val * scnCoefW;
	}

	private void getRandomRotation()
	{
		float mul = 1f;
		// The z component is kept to a quarter of the range of the others.
		randomRotation = new Quaternion(UnityEngine.Random.Range(-mul,mul),UnityEngine.Random.Range(-mul,mul),UnityEngine.Random.Range(-mul * 0.25f,mul * 0.25f),UnityEngine.Random.Range(-mul,mul));
	}

	private void applyRandomRotation()
	{
		// A new random target is picked after a random wait of 0.25–2 s, and the timer restarts.
		randomTimeout += Time.deltaTime;
		if (randomTimeout > randomWait) {
			randomWait = UnityEngine.Random.RandomRange(0.25f,2f);
			randomTimeout = 0f;
			getRandomRotation();
		}
		// The blend factor grows with time since the last pick. At 60 fps it starts near 0.007 ×
		// 1/60 ≈ 0.00012 per frame, so the sway stays slight.
		transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.Euler (transform.rotation.eulerAngles + randomRotation.eulerAngles), Mathf.Clamp (randomTimeout+1f, 1f, 100f) * 0.007f * Time.deltaTime);
	}


	private void showRatingDialog()
	{
		// The dialog is shown only while the stored "rated" flag is still 0.
		if (PlayerPrefs.GetInt ("rated", 0) == 0) {
			rateDialog.GetComponent<Animator> ().SetBool ("isEnabled", true);
		}
	}

	public void rate()
	{
		rateDialog.GetComponent<Animator> ().SetBool ("isEnabled", false);
		// Setting the flag and saving keeps the dialog from showing again in later sessions.
		PlayerPrefs.SetInt ("rated", 1);
		PlayerPrefs.Save ();
		GameData.CallAndroidMethodCurrentActivity ("rate", string.Empty);
	}

	public void remindmelater()
	{
		// Only hides the dialog. The flag stays 0, so the dialog can be shown again later.
		rateDialog.GetComponent<Animator> ().SetBool ("isEnabled", false);
	}

	public void noThanks()
	{
		rateDialog.GetComponent<Animator> ().SetBool ("isEnabled", false);
		PlayerPrefs.SetInt ("rated", 1);
		PlayerPrefs.Save ();
	}

	private LensDirtiness lensDirtiness;
}
