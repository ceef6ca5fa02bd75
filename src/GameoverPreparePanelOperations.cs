/*
 * Fills in the game-over screen on each enable: it shows the event or free-ride panel, then scores
 * the finished run by game type and mode, and writes the result text, reward and tier star into
 * the UI and into GameIstatistics.successCash. Top-tier results in time trial, single-player
 * interceptor and race also report mission and retention progress, and in single mode they advance
 * the saved spawn point. After scoring, the cash and figure statistics are checked, a level-up is
 * applied when MissionControl.isAllTaskFinished returns true, and the game-over sound plays
 * shortly after.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameoverPreparePanelOperations : MonoBehaviour {
		public GameObject eventPanel;
		public GameObject freeRidePanel;
		public Image starImage;
		public Text resultText;
		public Text priceText;
		public Text freeRideTitleText;
		public Text winnerText;

		private AudioSource audioSource;

		private AudioClip gameOverClip;

		/// <summary>
		/// Reset to false on every enable and set true only by updateSpawnPoint, so it records
		/// whether this game-over moved the spawn point.
		/// </summary>
		public static bool isSpawnUpdated = false;

		void Awake ()
		{
				gameOverClip = Resources.Load<AudioClip> ("Sounds/gameover");
				// The AudioSource is added at runtime, so the panel object does not need an audio
				// component of its own.
				audioSource = gameObject.AddComponent<AudioSource> ();
				// Priority 255 is near the least important end of Unity's 0–256 scale, so other
				// sources win when voices run short; playOnAwake off stops the new source from
				// sounding as soon as it is created.
				audioSource.priority = 255;
				audioSource.playOnAwake = false;
				audioSource.loop = false;
		}

		void OnEnable ()
		{
				isSpawnUpdated = false;
				// Both panels are hidden first and then exactly one is shown: free ride gets its
				// own panel and every other type gets the event panel.
				eventPanel.SetActive (false);
				freeRidePanel.SetActive (false);
		
		//если Multiplayer, то отправить инфу другим игрокам, что выиграешь
		if (MultiPlayerHelper.MP_OTHER_CURRENT_STATE == MultiPlayerHelper.MP_STATE_READY) {
						MultiPlayerHelper.sendRealTimeMessageSTATE (MultiPlayerHelper.MP_STATE_NOT_READY); //мне  надо отправить другим игрокам что я выиграл
				}

				// Cleared whether or not a message was sent, so the opponent counts as not ready
				// after every game-over.
				MultiPlayerHelper.MP_OTHER_CURRENT_STATE = MultiPlayerHelper.MP_STATE_NOT_READY;
		
				if (GameData.CURRENT_GAME_TYPE == GameType.FREE_RIDE) {
						freeRidePanel.SetActive (true);
			
				} else {
						eventPanel.SetActive (true);
				}
		
		
				// FREE_RIDE does no scoring, so its case is empty. Interceptor splits by mode
				// because multiplayer scoring depends on which side the player drove.
				switch (GameData.CURRENT_GAME_TYPE) {
				case GameType.TIMETRIAL:
						prepareTimeTrialAndInterceptor ();
						break;
				case GameType.RACE:
						prepareRace ();
						break;
				case GameType.INTERCEPTOR:
						if (GameData.CURRENT_GAME_MODE == GameMode.SINGLE) {
								prepareTimeTrialAndInterceptor ();
						} else {
								prepareInterceptorMulti ();
						}
						break;

				case GameType.FREE_RIDE:
						

						break;

				}
		
				GameIstatistics.checkCollectCash ();
				GameIstatistics.checkGameFigures ();
		
				// This runs after the prepare methods, so any CheckGameTask calls they made for
				// this result come before the completion check.
				if (MissionControl.isAllTaskFinished ()) {
						GameData.incLevel ();
						MissionControl.incLevelOfAllTask ();
						MissionControl.updateTasks ();
						GameIstatistics.isLevelUp = true;
				}
		
				// Invoke finds the method by its string name, so renaming playGameOverSound means
				// changing this string too.
				Invoke ("playGameOverSound", 0.05f);
		}

		public void playGameOverSound ()
		{
				if (GameData.isSoundEnabled) {
						// Volume is read from GameData at play time, so a changed setting applies
						// here.
						audioSource.volume = GameData.soundVolume;
						audioSource.PlayOneShot (gameOverClip);
				}
		}

		private void prepareTimeTrialAndInterceptor ()
		{
				// The star starts hidden, so a failure leaves it off; each paying tier turns it on
				// with its own colour.
				starImage.gameObject.SetActive (false);
				BaseCarControl playerControl = GameObject.FindGameObjectWithTag ("Player").GetComponent<BaseCarControl> ();

				// Checked in order: a wreck fails even with a good time, and an escaped rival
				// counts only in interceptor. Neither branch sets successCash.
				if (playerControl.health <= 0.0f) {
						resultText.color = Color.red;
						resultText.text = "WRECKED";
						priceText.text = "0";
				} else if (GameData.CURRENT_GAME_TYPE == GameType.INTERCEPTOR && GameIstatistics.rivalEscaped) {
						resultText.color = Color.red;
						resultText.text = "RIVAL ESCAPED";
						priceText.text = "0";
				} else {
						resultText.color = Color.white;
						// Tiers use strict less-than and the first match wins. For example, with
						// targets of 60, 75 and 90 s, a time of 70 lands in tier 2, and exactly 60
						// also drops to tier 2.
						if (GameIstatistics.raceTime < GameData.TARGET_TIME_1) {
								GameIstatistics.successCash = GameData.CURRENT_REWARD_1;
								starImage.gameObject.SetActive (true);
								starImage.color = new Color (1.0f, 0.8f, 0.0f, 1.0f);
								// Only the top tier moves the spawn point and reports progress;
								// interceptor takes the else branch for its task type and
								// achievement.
								updateSpawnPoint ();
								if (GameData.CURRENT_GAME_TYPE == GameType.TIMETRIAL) {
										MissionControl.CheckGameTask (GameTaskTypes.TIMETRIAL, 1);
										RetantionControl.checkRetantionMission (GameTaskTypes.TIMETRIAL);
										if (GameData.isSocialEnabled && GameData.CURRENT_GAME_DIFICULTY == GameDifficulty.HARD)
												PlayGameServices.unlockAchievement ("ACHIEVEMENT_ID_TIMETRIAL_HARD", true);
								} else {
										MissionControl.CheckGameTask (GameTaskTypes.INTERCEPTION, 1);
										RetantionControl.checkRetantionMission (GameTaskTypes.INTERCEPTION);
										if (GameData.isSocialEnabled && GameData.CURRENT_GAME_DIFICULTY == GameDifficulty.HARD)
												PlayGameServices.unlockAchievement ("ACHIEVEMENT_ID_INTERCEPTOR_HARD", true);
								}

						} else if (GameIstatistics.raceTime < GameData.TARGET_TIME_2) {
								GameIstatistics.successCash = GameData.CURRENT_REWARD_2;
								starImage.gameObject.SetActive (true);
								starImage.color = new Color (0.74f, 0.43f, 0.43f, 1.0f);
						} else if (GameIstatistics.raceTime < GameData.TARGET_TIME_3) {
								GameIstatistics.successCash = GameData.CURRENT_REWARD_3;
								starImage.gameObject.SetActive (true);
								starImage.color = new Color (0.749f, 0.749f, 0.749f, 1.0f);
						} else {
								// Slower than all three targets: the early return skips the time
								// and price lines below, so TIMEOUT and a zero price remain.
								resultText.color = Color.red;
								resultText.text = "TIMEOUT";
								priceText.text = "0";
								return;
						}

						resultText.text = GameData.GetTimeString (GameIstatistics.raceTime);
						priceText.text = GameIstatistics.successCash.ToString ();
				}
		}

		private void prepareInterceptorMulti ()
		{
				starImage.gameObject.SetActive (false);
				// Cleared first so that only a top-tier result shows YOU WIN. This multiplayer
				// path never moves the spawn point or reports missions.
				winnerText.text = string.Empty;
				BaseCarControl playerControl = GameObject.FindGameObjectWithTag ("Player").GetComponent<BaseCarControl> ();
				resultText.color = Color.white;
		
				// As police, the checks follow the single-player order: wreck, then escape, then
				// time tiers where faster is better.
				if (MultiPlayerHelper.currentInterceptorAs == CarType.POLICE) {
						if (playerControl.health <= 0.0f) {
								resultText.color = Color.red;
								resultText.text = "WRECKED";
								priceText.text = "0";
								return;
						} else if (MultiPlayerHelper.currentInterceptorAs == CarType.POLICE && GameIstatistics.rivalEscaped) {
								resultText.color = Color.red;
								resultText.text = "RIVAL ESCAPED";
								priceText.text = "0";
								return;
						} else {
				
								if (GameIstatistics.raceTime < GameData.TARGET_TIME_1) {
										GameIstatistics.successCash = GameData.CURRENT_REWARD_1;
										starImage.gameObject.SetActive (true);
										starImage.color = new Color (1.0f, 0.8f, 0.0f, 1.0f);
										winnerText.color = Color.yellow;
										winnerText.text = "YOU WIN";
								} else if (GameIstatistics.raceTime < GameData.TARGET_TIME_2) {
										GameIstatistics.successCash = GameData.CURRENT_REWARD_2;
										starImage.gameObject.SetActive (true);
										starImage.color = new Color (0.74f, 0.43f, 0.43f, 1.0f);
								} else if (GameIstatistics.raceTime < GameData.TARGET_TIME_3) {
										GameIstatistics.successCash = GameData.CURRENT_REWARD_3;
										starImage.gameObject.SetActive (true);
										starImage.color = new Color (0.749f, 0.749f, 0.749f, 1.0f);
								} else {
										resultText.color = Color.red;
										resultText.text = "TIMEOUT";
										priceText.text = "0";
										return;
								}
						}
				} else {
						// On the other side the tiers are reversed with greater-than, so lasting
						// longer pays more. With targets of 60, 75 and 90 s, 95 s earns reward 1,
						// 80 s earns reward 2, 65 s earns reward 3, and 60 s or less is BUSTED.
						if (GameIstatistics.raceTime > GameData.TARGET_TIME_3) {
								GameIstatistics.successCash = GameData.CURRENT_REWARD_1;
								starImage.gameObject.SetActive (true);
								starImage.color = new Color (1.0f, 0.8f, 0.0f, 1.0f);
								winnerText.color = Color.yellow;
								winnerText.text = "YOU WIN";
						} else if (GameIstatistics.raceTime > GameData.TARGET_TIME_2) {
								GameIstatistics.successCash = GameData.CURRENT_REWARD_2;
								starImage.gameObject.SetActive (true);
								starImage.color = new Color (0.74f, 0.43f, 0.43f, 1.0f);
						} else if (GameIstatistics.raceTime > GameData.TARGET_TIME_1) {
								GameIstatistics.successCash = GameData.CURRENT_REWARD_3;
								starImage.gameObject.SetActive (true);
								starImage.color = new Color (0.749f, 0.749f, 0.749f, 1.0f);
						} else {
								resultText.color = Color.red;
								resultText.text = "BUSTED";
								priceText.text = "0";
								return;
						}
				}

				// Reached only by paying tiers, because every failure above returns early with its
				// own text.
				resultText.text = GameData.GetTimeString (GameIstatistics.raceTime);
				priceText.text = GameIstatistics.successCash.ToString ();
		}

		private void prepareRace ()
		{
				starImage.gameObject.SetActive (false);
				winnerText.text = string.Empty;
				BaseCarControl playerControl = GameObject.FindGameObjectWithTag ("Player").GetComponent<BaseCarControl> ();
				// A wrecked car fails whatever its position.
				if (playerControl.health <= 0.0f) {
						resultText.color = Color.red;
						resultText.text = "WRECKED";
						priceText.text = "0";
				} else {
						resultText.color = Color.white;
						// Positions 1 to 3 pay rewards 1 to 3 and show a star; any other position
						// shows no star.
						if (GameIstatistics.racePosition == 1) {
								GameIstatistics.successCash = GameData.CURRENT_REWARD_1;
								starImage.gameObject.SetActive (true);
								starImage.color = new Color (1.0f, 0.8f, 0.0f, 1.0f);
								updateSpawnPoint ();
								MissionControl.CheckGameTask (GameTaskTypes.RACE_1ST_FINISH, 1);
								RetantionControl.checkRetantionMission (GameTaskTypes.RACE_1ST_FINISH);
								if (GameData.CURRENT_GAME_DIFICULTY == GameDifficulty.HARD && GameData.isSocialEnabled)
										PlayGameServices.unlockAchievement ("ACHIEVEMENT_ID_RACE_HARD", true);
						} else if (GameIstatistics.racePosition == 2) {
								GameIstatistics.successCash = GameData.CURRENT_REWARD_2;
								starImage.gameObject.SetActive (true);
								starImage.color = new Color (0.74f, 0.43f, 0.43f, 1.0f);
						} else if (GameIstatistics.racePosition == 3) {
								GameIstatistics.successCash = GameData.CURRENT_REWARD_3;
								starImage.gameObject.SetActive (true);
								starImage.color = new Color (0.749f, 0.749f, 0.749f, 1.0f);
						}

						// The multiplayer label depends only on first place; any other position
						// reads YOU LOSE.
						if (GameData.CURRENT_GAME_MODE == GameMode.MULTI) {
								if (GameIstatistics.racePosition == 1) {
										winnerText.color = Color.yellow;
										winnerText.text = "YOU WIN";
								} else {
										winnerText.color = Color.red;
										winnerText.text = "YOU LOSE";
								}
						}
			
						// A position outside 1–4 matches no case and leaves resultText unchanged.
						switch (GameIstatistics.racePosition) {
						case 1:
								resultText.text = "1st";
								break;
						case 2:
								resultText.text = "2nd";
								break;
						case 3:
								resultText.text = "3rd";
								break;
						case 4:
								resultText.text = "4th";
								break;
						}

						priceText.text = GameIstatistics.successCash.ToString ();
				}
		}

		private void updateSpawnPoint ()
		{
				// In multiplayer nothing changes here and isSpawnUpdated stays false.
				if (GameData.CURRENT_GAME_MODE == GameMode.SINGLE) {
						//spawn point parse
						LocationData.SpawnPoint spawnPoint = LocationData.spawnPoints [GameData.SPAWN_INDEX];
						PlayerPrefs.SetInt ("UPDATED_SPAWN_INDEX", GameData.SPAWN_INDEX);
						PlayerPrefs.Save ();
						// The point's own type rotates RACE to TIMETRIAL to INTERCEPTOR to RACE,
						// and the difficulty of the type it had is raised first. For example, a
						// RACE point at EASY becomes a TIMETRIAL point with race difficulty
						// MEDIUM.
						switch (spawnPoint.type) {
						case GameType.RACE:
								spawnPoint.raceDifficulty = incDiff (spawnPoint.raceDifficulty);
								spawnPoint.type = GameType.TIMETRIAL;
								break;
						case GameType.TIMETRIAL:
								spawnPoint.timeTrialDifficulty = incDiff (spawnPoint.timeTrialDifficulty);
								spawnPoint.type = GameType.INTERCEPTOR;
								break;
						case GameType.INTERCEPTOR:
								spawnPoint.interceptorDifficulty = incDiff (spawnPoint.interceptorDifficulty);
								spawnPoint.type = GameType.RACE;
								break;
						}
						spawnPoint.save ();
						isSpawnUpdated = true;
				}
		}

		/// <summary>
		/// Steps up one level and then saturates: EASY gives MEDIUM, MEDIUM gives HARD, and HARD or
		/// any other value gives HARD.
		/// </summary>
		private GameDifficulty incDiff (GameDifficulty diff)
		{
				switch (diff) {
				case GameDifficulty.EASY:
						return GameDifficulty.MEDIUM;
				case GameDifficulty.MEDIUM:
						return GameDifficulty.HARD;
				default:
						return GameDifficulty.HARD;
				}
		}
}
