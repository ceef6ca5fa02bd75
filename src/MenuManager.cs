/*
 * Switches the menu scene between its panels by setting the "isEnabled" flag on each panel's
 * Animator. It records each step in GameData.CURRENT_GAME_STATE, which the camera script reads to
 * pick its motion. The flow runs from the main menu to car selection and then to location
 * selection. There the monitor and event panels appear, and startGame loads the level through the
 * loading scene. Escape walks the same path backwards. Banner-ad requests, the Facebook like
 * reward and the game-mode choice also pass through here.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
	public GameObject mainMenuPanel;
	public GameObject selectCarMenuPanel;
	public GameObject selectLocationMenuPanel;
	public GameObject selectLocationMonitorPanel;
	public GameObject multiplayerPanel;
	public GameObject selectEventInfoMonitorPanel;
	public GameObject settingsMenuPanel;
	public GameObject fbLikeButton;
	public GameObject quitApplicationDialog;
	public GameObject menuCanvasCamera;
	public GameObject msgBox;
	public Text msgBoxTitleText;
	public Text msgBoxDescText;

	/// <summary>
	/// Set when the like page is opened. The next resume of the app then counts as the like.
	/// </summary>
	private bool isWentToLikeFacebook;

	// Use this for initialization
	void Start ()
	{
		// The menu canvas camera stays off until the location monitor is shown.
		menuCanvasCamera.SetActive (false);
	}

	void OnEnable()
	{
		if (GameData.isFacebookLiked) {
			fbLikeButton.SetActive (false);
		} else {
			fbLikeButton.SetActive (true);
		}

		// Restores the panel that matches the saved state when the menu is enabled. Null is passed
		// because there is no previous panel to hide.
		switch(GameData.CURRENT_GAME_STATE)
		{
		case GameState.MAINMENU:
			showMainMenu(null);
			break;
		case GameState.SELECTCAR:
			showSelectCarMenu(null);
			break;
		case GameState.SELECTLOCATION:
			showSelectLocationMenu(null);
			break;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// Escape goes one step back. In the main menu it opens the quit dialog, and in settings it
		// hands off to the settings panel's save prompt.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			switch(GameData.CURRENT_GAME_STATE)
			{
			case GameState.MAINMENU:
				quitApplicationDialog.GetComponent<Animator>().SetBool("isEnabled",true);
				break;
			case GameState.SELECTCAR:
				showMainMenu(selectCarMenuPanel);
				break;
			case GameState.SELECTLOCATION:
				showSelectCarMenu(selectLocationMenuPanel);
				break;
			case GameState.SETTINGS:
				settingsMenuPanel.GetComponent<SettingsMenuOperations>().saveQuery();
				break;
			}
		}
	}

	public void showSelectLocationMenu(GameObject currentMenu)
	{
		if (currentMenu) {
			currentMenu.GetComponent<Animator> ().SetBool ("isEnabled", false);
		}
		GameData.CURRENT_GAME_STATE = GameState.SELECTLOCATION;
		selectLocationMenuPanel.GetComponent<Animator> ().SetBool ("isEnabled", true);
		// The monitor panel comes up 1.25 s after the location menu; showSelectCarMenu cancels
		// this if the player backs out first.
		Invoke ("showLocationMonitorDelayed", 1.25f);
		AdvertiseItem adverts = GameData.currentAdConfig.getAdvertiseItemByType ("Banner");
		if (adverts.getDisplayStatus ()) {
			GameData.CallAndroidMethodCurrentActivity ("showBannerAd", "1");
		}
	}

	private void showLocationMonitorDelayed()
	{
		menuCanvasCamera.SetActive (true);
		// In single-player mode the monitor panel opens and a new-event check follows 0.1 s later;
		// otherwise the multiplayer panel opens instead.
		if (GameData.CURRENT_GAME_MODE == GameMode.SINGLE) {
			selectLocationMonitorPanel.GetComponent<Animator> ().SetBool ("isEnabled", true);
			Invoke ("checkForNewEvent", 0.1f);
		} else {
			multiplayerPanel.GetComponent<Animator> ().SetBool ("isEnabled", true);
		}
	}

	public void checkForNewEvent()
	{
		selectLocationMonitorPanel.GetComponent<locationMenuOperations> ().checkForNewEvent ();
	}

	public void showSelectCarMenu(GameObject currentMenu)
	{
		// Going back to car selection hides every monitor panel and turns the canvas camera off
		// again.
		GameData.CURRENT_GAME_STATE = GameState.SELECTCAR;
		// A monitor still waiting to be shown from the location list is shown no more.
		CancelInvoke ();
		menuCanvasCamera.SetActive(false);

		if (currentMenu!=null) {
			currentMenu.GetComponent<Animator> ().SetBool ("isEnabled", false);
		}

		selectCarMenuPanel.GetComponent<Animator> ().SetBool ("isEnabled", true);
		selectLocationMonitorPanel.GetComponent<Animator> ().SetBool ("isEnabled", false);
		selectEventInfoMonitorPanel.GetComponent<Animator> ().SetBool ("isEnabled", false);
		multiplayerPanel.GetComponent<Animator> ().SetBool ("isEnabled", false);

		AdvertiseItem adverts = GameData.currentAdConfig.getAdvertiseItemByType ("Banner");
		if (adverts.getDisplayStatus ()) {
			GameData.CallAndroidMethodCurrentActivity ("showBannerAd", "0");
		}
	}

	public void setGameMode(int m)
	{
		// 0 selects single-player mode, and any other value selects multiplayer.
		if (m == 0) {
			GameData.CURRENT_GAME_MODE = GameMode.SINGLE;
		} else {
			GameData.CURRENT_GAME_MODE = GameMode.MULTI;
		}
	}

	public void showMainMenu(GameObject currentMenu)
	{
		GameData.CURRENT_GAME_STATE = GameState.MAINMENU;

		if (currentMenu!=null) {
			currentMenu.GetComponent<Animator> ().SetBool ("isEnabled", false);
		}

		mainMenuPanel.GetComponent<Animator>().SetBool ("isEnabled", true);
		Debug.Log ("initAd menumanager");
		AdvertiseItem adverts = GameData.currentAdConfig.getAdvertiseItemByType ("Banner");
		if (adverts.getDisplayStatus ()) {
			GameData.CallAndroidMethodCurrentActivity ("showBannerAd", "1");
		}
	}

	public void showSettingsMenu(GameObject currentMenu)
	{
		GameData.CURRENT_GAME_STATE = GameState.SETTINGS;
		// currentMenu is used without a null check, so a panel must always be passed.
		currentMenu.GetComponent<Animator>().SetBool ("isEnabled", false);
		settingsMenuPanel.GetComponent<Animator>().SetBool ("isEnabled", true);
	}

	public void selectLocation(int spawnIndex)
	{
		// spawnIndex indexes LocationData.spawnPoints. The spawn point fixes the game type and the
		// difficulty stored for that type. Free ride is always EASY. The game state is not changed
		// here.
		GameData.SPAWN_INDEX = spawnIndex;

		GameData.CURRENT_GAME_TYPE = LocationData.spawnPoints [spawnIndex].type;

		switch (GameData.CURRENT_GAME_TYPE)
		{
		case GameType.RACE:
			GameData.CURRENT_GAME_DIFICULTY = LocationData.spawnPoints [spawnIndex].raceDifficulty;
			break;
		case GameType.TIMETRIAL:
			GameData.CURRENT_GAME_DIFICULTY = LocationData.spawnPoints [spawnIndex].timeTrialDifficulty;
			break;
		case GameType.INTERCEPTOR:
			GameData.CURRENT_GAME_DIFICULTY = LocationData.spawnPoints [spawnIndex].interceptorDifficulty;
			break;
		case GameType.FREE_RIDE:
			GameData.CURRENT_GAME_DIFICULTY = GameDifficulty.EASY;
			break;
		}

		selectEventInfoMonitorPanel.GetComponent<Animator>().SetBool ("isEnabled",true);
	}

	public void cancelEventInfo ()
	{
		GameData.CURRENT_GAME_STATE = GameState.SELECTLOCATION;
		selectEventInfoMonitorPanel.GetComponent<Animator>().SetBool ("isEnabled",false);
	}

	public void startGame()
	{
		// The play is logged before the state switch and the scene load.
		trackEvent ();
		GameData.CURRENT_GAME_STATE = GameState.PREPARETOPLAY;
		GameLoadingSceneControl.TARGET_SCENE = GameScenes.GAME;
		Application.LoadLevel ("GameLoadingScene");
	}

	private void trackEvent ()
	{
		string eventName = string.Empty;
		string eventLabel = string.Empty;

		switch (GameData.CURRENT_GAME_TYPE) {
		case GameType.RACE:
			eventName = "RACE";
			break;
		case GameType.TIMETRIAL:
			eventName = "TIMETRIAL";
			break;
		case GameType.INTERCEPTOR:
			eventName = "INTERCEPTOR";
			break;
		case GameType.FREE_RIDE:
			eventName = "FREE_RIDE";
			break;
		}

		switch(GameData.CURRENT_GAME_DIFICULTY)
		{
		case GameDifficulty.EASY:
			eventLabel = "EASY";
			break;
		case GameDifficulty.MEDIUM:
			eventLabel = "MEDIUM";
			break;
		case GameDifficulty.HARD:
			eventLabel = "HARD";
			break;
		}

		// Logs two events, for example "RACE (HARD)" and "CAR:3", each under the "PLAY" action.
		GameData.trackEvent (eventName + " (" + eventLabel + ")", "PLAY",string.Empty, 1);
		GameData.trackEvent ("CAR:" + GameData.CURRENT_CAR_INDEX, "PLAY", string.Empty, 1);
	}

	public void quitApplication()
	{
		Application.Quit ();
	}

	public void likeFacebook()
	{
		isWentToLikeFacebook = true;
		GameData.CallAndroidMethodCurrentActivity ("likeFacebook", string.Empty);
	}

	void OnApplicationPause(bool isPaused)
	{
		// Runs only on a resume after likeFacebook. It marks the page as liked, saves, hides the
		// button, grants 1000 credits and shows the message box.
		if (!isPaused && isWentToLikeFacebook) {
			isWentToLikeFacebook = false;
			GameData.isFacebookLiked = true;
			GameData.save();
			fbLikeButton.SetActive(false);
			GameData.addCredit(1000);
			msgBoxTitleText.text = "Congratulations";
			msgBoxDescText.text = "You like our facebook page & earned <b>1.000</b> credit.";
			msgBox.GetComponent<Animator>().SetBool("isEnabled",true);
		}
	}

	public void closeDialog(GameObject go)
	{
		go.GetComponent<Animator> ().SetBool ("isEnabled", false);
	}

	public void cancelMultiplayer()
	{
		// Only multiplayer mode has a session to cancel.
		if (GameData.CURRENT_GAME_MODE == GameMode.MULTI) {
			MultiPlayerHelper.cancelMultiplayer();
		}
	}
}
