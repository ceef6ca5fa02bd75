using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The game scene's flow, on its main camera: prepareGame places the cars of the event, the
/// countdown leads to PLAY, each game state shows its panel, and the camera follows the player car.
/// </summary>
public class CameraControl : MonoBehaviour
{
	public GameObject[] carPrefabs;
	public GameObject rivalPrefab;
	public GameObject policePrefab;

	//PANELS
	public GameObject readyPanel;
	public GameObject inGamePanel;
	public GameObject pausePanel;
	public GameObject gameoverPreparePanel;
	public GameObject gameoverPanel;
	public Text countdownText;

	public int readyCounter = 4;

	private Transform trans;
	private CameraMotionEffectControl motionEffect;
	private RouteManager routeManager;

	private Transform playerTrans;
	private BaseCarControl[] racers = new BaseCarControl[4];
	private int racerCount;

	private GameState shownState;
	private int shownView = -1;
	private Vector3 camPosition;
	private Quaternion camRotation;

	// One view for each CURRENT_CAMERA_POSITON, in the car's frame: 0 behind, 1 the driver's seat,
	// 2 far behind, 3 the bonnet, 4 high above.
	private Vector3[] viewOffsets = {
		new Vector3 (0f, 2.2f, -6f),
		new Vector3 (-0.35f, 1.1f, 0.1f),
		new Vector3 (0f, 3.2f, -9f),
		new Vector3 (0f, 1.3f, 1.8f),
		new Vector3 (0f, 6f, -14f)
	};

	// Rivals line up beside the player on the start grid.
	private Vector3[] gridOffsets = {
		Vector3.right * 3.5f,
		Vector3.left * 3.5f,
		Vector3.right * 7f
	};

	void Awake ()
	{
		trans = transform;
		motionEffect = GetComponent<CameraMotionEffectControl> ();
		routeManager = GameObject.Find ("routeManager").GetComponent<RouteManager> ();
	}

	void Start ()
	{
		prepareGame ();
	}

	public void prepareGame ()
	{
		GameIstatistics.reset ();
		Time.timeScale = 1f;
		CancelInvoke ();
		PoliceControl.currentActivePoliceCount = 0;

		// Race and time trial draw their route and finish; the other types only take the route's
		// markers to face the road and place the interceptor's target.
		int routeIndex = Mathf.Min (routeManager.routeCount - 1, Mathf.Max (0, GameData.SPAWN_INDEX));
		List<RoadMarker> path;
		if (GameData.CURRENT_GAME_TYPE == GameType.RACE || GameData.CURRENT_GAME_TYPE == GameType.TIMETRIAL) {
			routeManager.generateCurrentRoute (GameData.SPAWN_INDEX);
			path = routeManager.currentRouteList;
		} else {
			path = routeManager.generateRoutePath (routeManager.startPoints [routeIndex], routeManager.endPoints [routeIndex]);
		}

		Vector3 startPos = routeManager.startPoints [routeIndex].transform.position;
		Quaternion startRot = facing (startPos, path [Mathf.Min (3, path.Count - 1)].getPosition ());

		BaseCarControl player = spawnCar (carPrefabs [GameData.CURRENT_CAR_INDEX], startPos, startRot, "Player", CarType.PLAYER, 0);
		playerTrans = player.transform;
		racers = new BaseCarControl[4];
		racers [0] = player;
		racerCount = 1;
		shownView = -1;

		if (GameData.CURRENT_GAME_MODE == GameMode.SINGLE) {
			switch (GameData.CURRENT_GAME_TYPE) {
			case GameType.RACE:
				for (int i = 1; i < 4; i++) {
					racers [i] = spawnCar (rivalPrefab, startPos + startRot * gridOffsets [i - 1], startRot, "rival", CarType.RIVAL, i);
				}
				racerCount = 4;
				spawnPolice (startPos, startRot);
				break;
			case GameType.INTERCEPTOR:
				// The target starts on the route at the first marker 40 m or more away, and roams
				// the roads from there in the route's direction.
				int k = 1;
				while (k < path.Count - 1 && Vector3.Distance (path [k].getPosition (), startPos) < 40f) {
					k++;
				}
				RoadMarker marker = path [k];
				bool isReverted = path [k - 1].transform.parent == marker.transform.parent && path [k - 1].index > marker.index;
				BaseCarControl target = spawnCar (rivalPrefab, marker.getPosition (), facing (path [k - 1].getPosition (), marker.getPosition ()), "rival", CarType.RIVAL, 1);
				target.GetComponent<RivalControl> ().setCurrentRoadMarkerValues (marker.transform.parent.GetComponent<RoadMarkerGroup> (), marker.index, isReverted);
				spawnPolice (startPos, startRot);
				break;
			default:
				spawnPolice (startPos, startRot);
				break;
			}
		}

		readyCounter = 4;
		GameData.CURRENT_GAME_STATE = GameState.PREPARETOPLAY;
		checkState ();
	}

	private BaseCarControl spawnCar (GameObject prefab, Vector3 position, Quaternion rotation, string tag, CarType carType, int raceIndex)
	{
		GameObject carObj = (GameObject)Instantiate (prefab, position, rotation);
		carObj.tag = tag;
		BaseCarControl carControl = carObj.GetComponent<BaseCarControl> ();
		carControl.carType = carType;
		carControl.raceIndex = raceIndex;
		carControl.InitCar ();
		return carControl;
	}

	private void spawnPolice (Vector3 startPos, Quaternion startRot)
	{
		spawnCar (policePrefab, startPos + startRot * (Vector3.back * 20f), startRot, "police", CarType.POLICE, 0);
		PoliceControl.currentActivePoliceCount++;
	}

	private Quaternion facing (Vector3 from, Vector3 to)
	{
		Vector3 dir = to - from;
		dir.y = 0f;
		return Quaternion.LookRotation (dir);
	}

	/// <summary>
	/// Leaves the ready panel for the countdown: 3, 2, 1 a second apart, then GO and PLAY.
	/// </summary>
	public void showRaceArea ()
	{
		CancelInvoke ("countDown");
		GameData.CURRENT_GAME_STATE = GameState.READYTOPLAY;
		checkState ();
		countDown ();
	}

	private void countDown ()
	{
		readyCounter--;
		countdownText.gameObject.SetActive (true);
		if (readyCounter > 0) {
			countdownText.text = readyCounter.ToString ();
			Invoke ("countDown", 1f);
		} else {
			countdownText.text = "GO";
			GameData.CURRENT_GAME_STATE = GameState.PLAY;
			checkState ();
			Invoke ("hideCountdown", 1f);
		}
	}

	private void hideCountdown ()
	{
		countdownText.gameObject.SetActive (false);
	}

	/// <summary>
	/// The pause panel's button back to the game.
	/// </summary>
	public void resumeGame ()
	{
		GameData.CURRENT_GAME_STATE = GameState.PLAY;
		checkState ();
	}

	/// <summary>
	/// The result panel's continue button.
	/// </summary>
	public void showGameOver ()
	{
		GameData.CURRENT_GAME_STATE = GameState.GAMEOVER;
		checkState ();
	}

	void Update ()
	{
		checkState ();

		if (GameData.CURRENT_GAME_STATE == GameState.PLAY && GameData.CURRENT_GAME_TYPE == GameType.RACE) {
			updateRacePosition ();
		}

		// Every single-player mode has police: once the last one drops out, another comes from
		// behind the player.
		if (GameData.CURRENT_GAME_STATE == GameState.PLAY && GameData.CURRENT_GAME_MODE == GameMode.SINGLE && PoliceControl.currentActivePoliceCount == 0) {
			spawnPolice (playerTrans.position, playerTrans.rotation);
		}
	}

	/// <summary>
	/// Shows the panels of the game state when it has changed since the last look.
	/// </summary>
	private void checkState ()
	{
		GameState state = GameData.CURRENT_GAME_STATE;
		if (state == shownState) {
			return;
		}
		GameState oldState = shownState;
		shownState = state;

		switch (state) {
		case GameState.PREPARETOPLAY:
			gameoverPanel.SetActive (false);
			gameoverPreparePanel.SetActive (false);
			pausePanel.SetActive (false);
			inGamePanel.SetActive (false);
			countdownText.gameObject.SetActive (false);
			readyPanel.SetActive (true);
			break;
		case GameState.READYTOPLAY:
			readyPanel.SetActive (false);
			break;
		case GameState.PLAY:
			if (oldState == GameState.PAUSE) {
				Time.timeScale = 1f;
			}
			pausePanel.SetActive (false);
			inGamePanel.SetActive (true);
			break;
		case GameState.PAUSE:
			Time.timeScale = 0f;
			pausePanel.SetActive (true);
			pausePanel.GetComponentInChildren<SettingsMenuOperations> ().load ();
			break;
		case GameState.GAMOVERPREPARE:
			pausePanel.SetActive (false);
			inGamePanel.SetActive (false);
			gameoverPreparePanel.SetActive (true);
			break;
		case GameState.GAMEOVER:
			inGamePanel.SetActive (false);
			gameoverPreparePanel.SetActive (false);
			gameoverPanel.SetActive (true);
			break;
		}
	}

	/// <summary>
	/// Each racer's distance to the finish, and the player's place by the rule the rivals' health
	/// bars use: last, and one place up for each unfinished racer further from the finish.
	/// </summary>
	private void updateRacePosition ()
	{
		for (int i = 0; i < racerCount; i++) {
			GameIstatistics.racersFinishDistance [i] = Vector3.Distance (racers [i].transform.position, RouteManager.finishLinePosition);
		}

		int position = racerCount;
		float playerDistance = GameIstatistics.racersFinishDistance [0];
		for (int i = 0; i < racerCount; i++) {
			if (playerDistance < GameIstatistics.racersFinishDistance [i] && !GameIstatistics.racersFinished [i]) {
				position--;
			}
		}
		GameIstatistics.racePosition = position;
	}

	// Leaving the scene from the pause panel must not take a stopped clock to the next scene.
	void OnDestroy ()
	{
		Time.timeScale = 1f;
	}

	void LateUpdate ()
	{
		if (!playerTrans) {
			return;
		}

		// The driver's seat and the bonnet sit fixed on the car; the views behind ease after it,
		// turning with its heading only.
		int view = GameData.CURRENT_CAMERA_POSITON;
		Quaternion heading = Quaternion.Euler (0f, playerTrans.eulerAngles.y, 0f);
		if (view == 1 || view == 3) {
			camPosition = playerTrans.TransformPoint (viewOffsets [view]);
			camRotation = playerTrans.rotation;
		} else {
			Vector3 target = playerTrans.position + heading * viewOffsets [view];
			if (view != shownView) {
				camPosition = target;
			}
			camPosition = Vector3.Lerp (camPosition, target, 8f * Time.deltaTime);
			camRotation = Quaternion.LookRotation (playerTrans.position + Vector3.up * 1.2f - camPosition);
		}
		shownView = view;

		trans.position = camPosition;
		trans.rotation = camRotation;

		if (GameData.CURRENT_GAME_STATE == GameState.PLAY) {
			motionEffect.roadShake ();
			motionEffect.crashEffect ();
			motionEffect.zoomEffect ();
		}
	}
}
