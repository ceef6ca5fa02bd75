/*
 * Drives the in-race HUD. Enabling it shows the input panel and mirror, picks the pause sprite by
 * game mode and calls the Android showBannerAd method with "0"; disabling it calls the same method
 * with "1". Start reads the help flag and shows the time panel or the race-info panel for the game
 * type. Each frame Update shows first-run help once, handles Escape, shows at most one queued
 * event message, finds the player car lazily, and then refreshes the speed, gauges, camera field
 * of view and the time or position text.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGamePanelOperations : MonoBehaviour {
		public Image gauageImage;
		public Image nitroImage;

		public Text speedText;
		public Text distanceText;

		public Text cashText;
		public Text gearText;
		public Text metricText;
	
		public GameObject timePanel;
		public GameObject raceInfoPanel;
		public GameObject inputPanel;

		public Text targetTimeText;
		public Text currentTimeText;
		public Text raceInfoText;
		public Text eventText;
		public Text missionText;
		public GameObject eventDesc;
		public GameObject missionDesc;
	
		public GameObject helpPanel;
		
		public GameObject abortMultiPanel;

		public GameObject mirror;
	
		public Sprite pauseForSingleImg;
		public Sprite pauseForMultiImg;
		public Image pauseButtonImg;
		public Camera inGameCamera;

		private float speed;

		private BaseCarControl carControl;
		private float rpmCoef;
		public static bool eventTextReadyToShow = false;
		private bool isHelpShowed = false;

		void OnEnable ()
		{
				inputPanel.SetActive (true);
				missionText.text = string.Empty;
				eventText.text = string.Empty;
				if (GameData.CURRENT_GAME_MODE == GameMode.SINGLE) {
						pauseButtonImg.sprite = pauseForSingleImg;
				} else {
						pauseButtonImg.sprite = pauseForMultiImg;
				}

				mirror.SetActive (true);
				GameData.CallAndroidMethodCurrentActivity ("showBannerAd", "0");
		}

		void OnDisable ()
		{
				if (inputPanel) {
						inputPanel.SetActive (false);
				}
				GameData.CallAndroidMethodCurrentActivity ("showBannerAd", "1");
		}

		void Start ()
		{
				// A stored non-zero value means help was already shown on this install.
				isHelpShowed = PlayerPrefs.GetInt ("IsHelpShowed", 0) == 0 ? false : true;
				timePanel.SetActive (false);
				raceInfoPanel.SetActive (false);

				if (GameData.CURRENT_GAME_TYPE == GameType.TIMETRIAL || GameData.CURRENT_GAME_TYPE == GameType.INTERCEPTOR) {
						targetTimeText.text = GameData.GetTimeString (GameData.TARGET_TIME_1);
						timePanel.SetActive (true);
				} else if (GameData.CURRENT_GAME_TYPE == GameType.RACE) {
						raceInfoPanel.SetActive (true);
				}
		}

		void Update ()
		{
				// Help waits until the race clock passes 1 s. It then freezes time and physics
				// steps until closeHelpPanel restores them, and the saved flag stops it from
				// appearing again.
				if (!isHelpShowed && GameIstatistics.raceTime > 1.0f) {
						isHelpShowed = true;
						PlayerPrefs.SetInt ("IsHelpShowed", 1);
						PlayerPrefs.Save ();
						helpPanel.SetActive (true);
						Time.timeScale = 0.0f;
						Time.fixedDeltaTime = 0.0f;
				}

				if (Input.GetKeyDown (KeyCode.Escape)) {
						pauseGame ();
				}

				checkForEventText ();

				// The car is looked up each frame until a Player-tagged object exists, and only
				// then do the gauges start updating.
				if (carControl == null) {
						if (GameObject.FindGameObjectWithTag ("Player") != null) {
								carControl = GameObject.FindGameObjectWithTag ("Player").GetComponent<BaseCarControl> ();
								// The coefficient scales rpm to the gauge; for example,
								// maxRpmForSound 4500 gives 0.5, so engineRpm 1 fills half the
								// gauge.
								rpmCoef = carControl.maxRpmForSound / 9000.0f;
						}
				} else {
						//update speed
						speed = speed * 0.1f + GameIstatistics.currentSpeed * 0.9f;
						// speed was smoothed just above: each frame keeps 10% of the old value and
						// takes 90% of the new sample, so 100 followed by a sample of 120 gives
						// 118.
						speedText.text = GameData.GetSpeedString (speed);
						//update distance
						distanceText.text = GameData.GetDistanceString (GameIstatistics.distance);
						//update gauage
						gauageImage.fillAmount = PlayerCarController.engineRpm * rpmCoef;
						nitroImage.fillAmount = PlayerCarController.nitroFuelVal * 0.5f;
						// The field of view widens with rpm: engineRpm 0.5 gives 63 degrees before
						// aspect correction.
						inGameCamera.fieldOfView = (59.0f + PlayerCarController.engineRpm * 8.0f) * GameData.aspectCorrection;

						// These texts refresh only on frames whose count is a multiple of 10, so
						// they can lag by up to nine frames.
						if (Time.frameCount % 10 == 0) {
								cashText.text = GameIstatistics.getEarnedCash ().ToString ();
				
								switch (GameData.CURRENT_METRIC_TYPE) { 
								case MetricType.METER:
										metricText.text = "km/h";
										break;
								case MetricType.MILE:
										metricText.text = "mph";
										break;
								}
				
								// currentGear counts from zero, so gear 0 is shown as "1".
								gearText.text = (PlayerCarController.currentGear + 1).ToString ();
						}
				}

				if (GameData.CURRENT_GAME_TYPE == GameType.TIMETRIAL || GameData.CURRENT_GAME_TYPE == GameType.INTERCEPTOR) {
						currentTimeText.text = GameData.GetTimeWithMilisString (GameIstatistics.raceTime);
						// The timer turns red when less than 5 s remain before TARGET_TIME_1, and
						// it stays red once that target has passed.
						if (GameData.TARGET_TIME_1 - GameIstatistics.raceTime < 5.0f) {
								currentTimeText.color = Color.red;
						} else {
								currentTimeText.color = Color.white;
						}
				} else if (GameData.CURRENT_GAME_TYPE == GameType.RACE) {
						// The field size is 4 in single mode and 2 in multiplayer; any position
						// behind first shows in red.
						raceInfoText.text = "POS " + GameIstatistics.racePosition.ToString () + ((GameData.CURRENT_GAME_MODE == GameMode.SINGLE) ? "/4" : "/2");
						if (GameIstatistics.racePosition > 1) {
								raceInfoText.color = Color.red;
						} else {
								raceInfoText.color = Color.white;
						}
				}
		}

		void OnApplicationPause (bool paused)
		{
				// Backgrounding the app goes through the same pause path as Escape.
				if (paused) {
						pauseGame ();
				}
		}

		public void changeCameraPosition ()
		{
				GameData.CURRENT_CAMERA_POSITON++;

				// The camera position cycles through 0–4 and wraps back to 0.
				if (GameData.CURRENT_CAMERA_POSITON > 4) {
						GameData.CURRENT_CAMERA_POSITON = 0;
				}
		}

		public void pauseGame ()
		{
				if (GameData.CURRENT_GAME_MODE == GameMode.SINGLE) {
						GameData.CURRENT_GAME_STATE = GameState.PAUSE;
				} else {
						abortMultiPanel.SetActive (true);
				}
		}

		//#event
		private void checkForEventText ()
		{
				// At most one queued entry is shown per ready flag. This method clears the flag,
				// so the next entry waits until the flag is true again.
				if (InGamePanelOperations.eventTextReadyToShow && GameIstatistics.eventDescQueue.Count > 0) {
						InGamePanelOperations.eventTextReadyToShow = false;
						GameIstatistics.EventInfoData data = GameIstatistics.eventDescQueue.Dequeue ();
						// Type 0 goes to the event banner; any other type goes to the mission
						// banner.
						if (data.type == 0) {
								eventText.text = data.desc;
								eventDesc.GetComponent<Animator> ().SetBool ("isEnabled", true);
						} else {
								missionText.text = data.desc;
								missionDesc.GetComponent<Animator> ().SetBool ("isEnabled", true);
						}
				}
		}

		public void closeHelpPanel ()
		{
				Time.timeScale = 1.0f;
				// With timeScale back at 1, the physics step becomes 0.025 s.
				Time.fixedDeltaTime = 0.02500f * Time.timeScale;
				helpPanel.SetActive (false);
		}
}
