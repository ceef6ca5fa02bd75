/*
 * Runs the game-over screen when its panel is enabled: it pays out the earned cash, records and
 * submits a new best score per game type, removes all cars, then either shows a level-up panel or
 * animates the statistics rows and counts the cash up on screen. The count-up and the row reveal
 * are chains of Invoke calls that reschedule themselves, driven by the fields earnedCashDisplayed
 * and panelVisibleIndex. Single-player games also run an interstitial ad schedule kept in GameData
 * counters. Buttons then restart the race, continue to location selection or leave to the main
 * menu through the loading scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamOverPanelControl : MonoBehaviour {

	private const string ACHIEVEMENT_DANGEROUS_DRIVER = "YOUR_ACHIEVEMENT_ID_1";
	private const string ACHIEVEMENT_FIRST_RACE = "YOUR_ACHIEVEMENT_ID_2";
	private const string LEADERBOARD_FREE_RIDE = "YOUR_LEADERBOARD_ID_FREE_RIDE";
	private const string LEADERBOARD_RACE = "YOUR_LEADERBOARD_ID_RACE";
	private const string LEADERBOARD_TIME_TRIAL = "YOUR_LEADERBOARD_ID_TIME_TRIAL";
	private const string LEADERBOARD_INTERCEPTOR = "YOUR_LEADERBOARD_ID_INTERCEPTOR";

	private CameraControl cameraControl;
	
	//OBJECTS OF INSTATISTIC PANELS
	public GameObject distanceObj;
	public GameObject distanceHighSpeedObj;
	public GameObject driftObj;
	public GameObject nearMissObj;
	public GameObject escapeCopObj;
	public GameObject cashPanelObj;
	public GameObject jumpObj;
	
	
	//PANELS
	public GameObject cashPanel;
	public GameObject IstatisticPanel;
	public GameObject levelUpPanel;
	public GameObject bestScorePanel;
	public GameObject socialPanel;
	public GameObject supriseBox;  
	
	public GameObject kiipRewardPanel;
	
	//TEXTS
	//ISTATISTIC TEXTS
	public Text distanceText;
	public Text distanceHighSpeedText;
	public Text driftText;
	public Text nearMissText;
	public Text escapeCopText;
	public Text earnedCashText;
	public Text jumpText;
	public Text restartBtnText;
	public Text mainMenuBtnText;
	
	public Text levelText;
	
	/// <summary>
	/// Static, so the count carries over between game-over screens; it is incremented on every
	/// showAds call.
	/// </summary>
	private static int adCount = 0;
	
	/// <summary>
	/// Which statistics row showPanels animates next, 0 to 5.
	/// </summary>
	private int panelVisibleIndex = 0;
	
	private int earnedCash      = 0;
	/// <summary>
	/// Value shown while counting up towards earnedCash; reset to 0 on each enable.
	/// </summary>
	private int earnedCashDisplayed = 0;
	
	private AudioSource audioSource;
	private AudioClip  comboClip;
	private AudioClip  collectClip;
	
	private bool isBestScore;
	/// <summary>
	/// Earned cash of the finished run, used both as best-score value and for the Facebook score
	/// feed.
	/// </summary>
	private int  score;
	
	/// <summary>
	/// Moment name passed to KiipHelper.saveMoment; an empty value hides the surprise box.
	/// </summary>
	string kiipId = string.Empty;
	
	void Awake()
	{  //load sounds and createAudioSource
			
		comboClip   = (AudioClip) Resources.Load("Sounds/combosnd", typeof(AudioClip));
		collectClip = (AudioClip) Resources.Load("Sounds/collectCoin", typeof(AudioClip));
		
		// The source is created here, so the clips play through this object without needing one
		// set up in the editor.
		audioSource              = gameObject.AddComponent<AudioSource>();
		audioSource.playOnAwake  = false;
		audioSource.loop         = false;
	}

	void Start () 
	{
		cameraControl = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraControl>();
	}
	
	//triggered when panel activated only
	void OnEnable()
	{
		// Reset first; checkBestScore may set "bestscoremoment", and a continued race then
		// overrides it with "winner".
		kiipId = string.Empty;
		
		checkBestScore();
		
		mainMenuBtnText.text = "MAIN MENU";
		if(GameoverPreparePanelOperations.isSpawnUpdated)
		{
			restartBtnText.text = "CONTINUE";
			kiipId = "winner"; 
		}else
		{
			restartBtnText.text = "RESTART";
		}
		
		if(GameData.CURRENT_GAME_MODE == GameMode.MULTI)
		{
			restartBtnText.text = "RE-MATCH";
			mainMenuBtnText.text = "LEAVE MATCH";
		}
		
		// The surprise box is offered only when a best score or a continued race produced a moment
		// name.
		if(!kiipId.Equals(string.Empty))
		{
			supriseBox.SetActive(true);
		}else
		{
			supriseBox.SetActive(false);
		}
		
		earnedCash = GameIstatistics.getEarnedCash(); 
		earnedCashDisplayed = 0;
		 
		// Credit is added in full at once; the count-up below is display only.
		GameData.addCredit(earnedCash);		
		
		// Turns off the row animations before the staged reveal, so a second game over starts from
		// hidden rows.
		disableAllPanels();
		setPanelValues(); //gives all values onto istatistic panel
		
		destroyGameObjects(); //destroys all cars
		
		// The short delay lets this enable finish before the level-up or earnings display starts.
		Invoke("enableOperations",.1f); //triggers showoff opertons like earnings and level up
		
		if(GameData.CURRENT_GAME_MODE == GameMode.SINGLE)
		{
			showAds(); //TRIGGERS INTERSTAIL ADV
		}
		
		if(GameData.isSocialEnabled)
		{
			PlayGameServices.unlockAchievement(ACHIEVEMENT_DANGEROUS_DRIVER,true);
			PlayGameServices.incrementAchievement(ACHIEVEMENT_FIRST_RACE,1);
		}
		
		// Subscribed on every enable and removed in OnDisable, so the handlers are never added
		// twice across repeated game overs.
		GooglePlusHelper.OnFirstLogin += this.showLeaderboard;
		
		KiipHelper.OnKiipFailed += onKiipNotAvailable;
	}
	
	void OnDisable()
	{
		GooglePlusHelper.OnFirstLogin -= this.showLeaderboard;
		KiipHelper.OnKiipFailed -= onKiipNotAvailable;
	}
	
	/// <summary>
	/// Kiip failure handler: grants 1000 credit and shows a notice panel instead.
	/// </summary>
	void onKiipNotAvailable()
	{
		GameData.addCredit(1000);
		kiipRewardPanel.SetActive(true);
	}
	
	public void closePanel()
	{
		kiipRewardPanel.SetActive(false);
	}
	
	/// <summary>
	/// Example: a pattern "3,2" shows an ad on the third call, then moves to index 1 and shows one
	/// on every second call after that, since the index stops at the last entry. A ready ad also
	/// needs buyedCredit at zero; otherwise the Kiip reward path is tried.
	/// </summary>
	public void showAds()
	{
		AdvertiseItem currItem = GameData.currentAdConfig.getAdvertiseItemByType("Interstail"); 
		
		string[] patternArr = currItem.getDisplayPattern().Split(',');
		 
		// Each pattern entry is parsed as the number of game overs between ads.
		int modResult = int.Parse(patternArr[GameData.PatternIndex]);
		
		GameData.PatternCount++;
		
		Debug.Log("Ad mod:" + modResult);
		Debug.Log("pattern count:" + GameData.PatternCount);
		Debug.Log("pattern index:" + GameData.PatternIndex);
		
		if((GameData.PatternCount == modResult) && GameData.buyedCredit <= 0)
		{  
			// Count restarts for the next interval whether or not an ad is actually shown below.
			GameData.PatternCount = 0;
			if(GameData.PatternIndex < (patternArr.Length -1))
			{
				GameData.PatternIndex++;
			}
			
			if(currItem.getDisplayStatus())
			{
				// Picks one advertiser by weight; names other than "ADMob" and "Facebook" show
				// nothing.
				AdvertiserItem advertiser = AdHelper.getWeightedRandomAd(currItem.getAdvertiserItems());
				if(advertiser.getName().Equals("ADMob"))
				{  
					Debug.Log("interstatial gameover admob showed");
					GameData.CallAndroidMethodCurrentActivity("showAd",string.Empty);
				}else if(advertiser.getName().Equals("Facebook"))
				{
					Debug.Log("interstatial gameover facebook showed");
					GameData.CallAndroidMethodCurrentActivity("loadInterstitialAd","0");
				}
			}
		}else
		{
			AdvertiseItem item = GameData.currentAdConfig.getAdvertiseItemByType("Reward");
			
			// Kiip shows only when the advertiser is both enabled and in hard mode.
			AdvertiserItem advertiser = item.getAdvertiserByName("Kiip");
			if(advertiser.getDisplayStatus() && advertiser.getHardMode())
			{
				showKiip();
			}
		}	
		
		adCount++;
		// Persists the pattern counters so the schedule continues after a restart.
		GameData.save();
	}
	
	public void showKiip()
	{
		// Hides the surprise box once the moment has been saved.
		KiipHelper.saveMoment(kiipId);
		
		supriseBox.SetActive(false);
	}
	 
	/// <summary>
	/// The flag is ignored; the leaderboard for the current game type is shown. Also used as the
	/// first-login handler, so the board opens once a login started below succeeds.
	/// </summary>
	private void showLeaderboard(bool isShow)
	{ 
		switch(GameData.CURRENT_GAME_TYPE)
		{
		case GameType.FREE_RIDE:
			PlayGameServices.showLeaderboard(LEADERBOARD_FREE_RIDE);
			break;
		case GameType.RACE:
			PlayGameServices.showLeaderboard(LEADERBOARD_RACE);
			break;
		case GameType.TIMETRIAL:
			PlayGameServices.showLeaderboard(LEADERBOARD_TIME_TRIAL);
			break;
		case GameType.INTERCEPTOR:
			PlayGameServices.showLeaderboard(LEADERBOARD_INTERCEPTOR);
			break;
		}
	}
	 
	public void shareOnFacebook()
	{
		GameObject CurrentSceneObjectsHolder = GameObject.Find ("StaticGameControl");
		CurrentSceneObjectsHolder.GetComponent<FacebookHelper>().ScoreFeed(score);
	}
	
	/// <summary>
	/// Without social login it starts a login instead; the OnFirstLogin subscription then opens the
	/// leaderboard.
	/// </summary>
	public void showLeaderboard()
	{
		if(GameData.isSocialEnabled)
		{
			showLeaderboard (true);
		}else
		{
			GooglePlusHelper.Login();
		}
	}
	
	/// <summary>
	/// Also sets kiipId and the best-score panel, which OnEnable reads right after this call.
	/// </summary>
	private void checkBestScore()
	{
		isBestScore = false;
		
		score = GameIstatistics.getEarnedCash();
		
		//THERE IS BUG IN LEADERBOARD 
		if(score > 100000)
		{
			// Such a score is stored and submitted as 0, so it never becomes a new best.
			score = 0;
		}
		
		// Each branch saves and submits only when the score beats that type's stored best; a tie
		// is not a new best.
		switch(GameData.CURRENT_GAME_TYPE)
		{
		case GameType.FREE_RIDE:
			if(score > GameData.BEST_SCORE_FREE)
			{
				GameData.BEST_SCORE_FREE = score;		//SAVING 
				GameData.save();				//SAVES ALL DATA
				if(GameData.isSocialEnabled)
				{
					PlayGameServices.submitScore(LEADERBOARD_FREE_RIDE,score);
				}
				
				isBestScore = true;
			}
			break; 
		case GameType.RACE:
			if(score > GameData.BEST_SCORE_RACE)
			{
				GameData.BEST_SCORE_RACE = score;		//SAVING 
				GameData.save();				//SAVES ALL DATA
				if(GameData.isSocialEnabled)
				{
					PlayGameServices.submitScore(LEADERBOARD_RACE,score);
				}
				isBestScore = true;
			}
			break;
		case GameType.TIMETRIAL:
			if(score > GameData.BEST_SCORE_TIME)
			{
				GameData.BEST_SCORE_TIME = score;		//SAVING 
				GameData.save();				//SAVES ALL DATA
				if(GameData.isSocialEnabled)
				{
					PlayGameServices.submitScore(LEADERBOARD_TIME_TRIAL,score);
				}
				isBestScore = true;
			}
			break;
		case GameType.INTERCEPTOR:
			if(score > GameData.BEST_SCORE_INTER)
			{
				GameData.BEST_SCORE_INTER = score;		//SAVING 
				GameData.save();				//SAVES ALL DATA
				if(GameData.isSocialEnabled)
				{
					PlayGameServices.submitScore(LEADERBOARD_INTERCEPTOR,score);
				}
				isBestScore = true;
			}
			break;
		}
		if(isBestScore)
		{
			kiipId = "bestscoremoment";  
			bestScorePanel.SetActive(true);
		}else
		{
			bestScorePanel.SetActive(false);
		}
	}
	
	/// <summary>
	/// On a level-up only the level panel is shown, and the earnings rows and cash count stay
	/// hidden until displayEarnings is called.
	/// </summary>
	public void enableOperations()
	{
		//LEVELUP  
		if(!GameIstatistics.isLevelUp)
		{
			displayEarnings();
		}else
		{
			if(GameData.isSoundEnabled)
			{
				audioSource.volume = GameData.soundVolume;
				audioSource.PlayOneShot(comboClip);
			}
			cashPanel.SetActive(false);
			socialPanel.SetActive(false);
			IstatisticPanel.SetActive(false);
			levelUpPanel.SetActive(true);
			
			levelText.text = GameData.currentLevel.ToString();
			
			levelUpPanel.GetComponent<Animator>().SetBool("isEnabled",true);
		}
	}
	
	public void displayEarnings()
	{ 
		levelUpPanel.SetActive(false);
		cashPanel.SetActive(true); 
		socialPanel.SetActive(true);
		IstatisticPanel.SetActive(true);
		// Restarting at 0 makes the reveal begin with the distance row each time.
		panelVisibleIndex = 0;  
		//SHOWS PANELS
		
		Invoke("showPanels",0.25f);
		
		// Count-up starts 0.1 s in and the row reveal 0.25 s in, so both run side by side.
		Invoke("incEarnedCredit",0.1f);
		
		cashPanelObj.GetComponent<Animator>().SetBool("isEnabled",true);
	}
	
	/// <summary>
	/// The static counters are reset here because the destroyed helicopters and police no longer
	/// count as active.
	/// </summary>
	public void destroyGameObjects()
	{
		//DESTROYING HELIS
		GameObject [] helis = GameObject.FindGameObjectsWithTag("heli");
		foreach(GameObject obj in helis)
		{
			GameObject.DestroyObject(obj);	
		}
		
		HeliControl.currentHeliCount = 0;
		
		GameObject [] rivals = GameObject.FindGameObjectsWithTag("rival");
		foreach(GameObject obj in rivals)
		{
			GameObject.DestroyObject(obj);	
		}
		
		GameObject [] polices = GameObject.FindGameObjectsWithTag("police");
		foreach(GameObject obj in polices)
		{
			GameObject.DestroyObject(obj);	
		}
		
		PoliceControl.currentActivePoliceCount = 0;
		
		//DESTROYING MAIN CAR
		GameObject playerCarObj = GameObject.FindGameObjectWithTag("Player");
		GameObject.DestroyObject(playerCarObj);
	}
	
	/// <summary>
	/// Example: for 1230 the shown value goes 250, 350, 450 and so on; the steps shrink as the gap
	/// closes and every step is smaller than the gap, so it ends exactly on the total. With 0
	/// earned it shows 0, plays the sound once and stops.
	/// </summary>
	public void incEarnedCredit()
	{
		int diff = earnedCash - earnedCashDisplayed;
		if(diff > 4000)
		{
			earnedCashDisplayed += 1000;
		}else if(diff > 2000)
		{
			earnedCashDisplayed += 500;
		}else if(diff > 1000)
		{
			earnedCashDisplayed += 250;
		}else if(diff > 500)
		{
			earnedCashDisplayed += 100;
		}else if(diff > 100)
		{
			earnedCashDisplayed += 50;
		}else if(diff > 50)
		{
			earnedCashDisplayed += 10;
		}else if(diff > 25)
		{
			earnedCashDisplayed += 5;
		}else if(diff > 0)
		{
			earnedCashDisplayed += 1;
		}
		
		earnedCashText.text = earnedCashDisplayed.ToString();
		
		if(GameData.isSoundEnabled)
		{
			audioSource.volume = GameData.soundVolume;
			audioSource.PlayOneShot(collectClip);
		}
		
		// Each tick schedules the next one until the total is reached.
		if(earnedCashDisplayed < earnedCash)
		{
			Invoke("incEarnedCredit",.075f);
		}
	}
	
	/// <summary>
	/// Reveals one row per call, in the order of the switch.
	/// </summary>
	public void showPanels()
	{
		switch(panelVisibleIndex)
		{
		case 0:
			distanceObj.GetComponent<Animator>().SetBool("isEnabled",true);	
			break;
		case 1:
			distanceHighSpeedObj.GetComponent<Animator>().SetBool("isEnabled",true);		
			break;
		case 2:
			driftObj.GetComponent<Animator>().SetBool("isEnabled",true);		
			break;
		case 3:
			nearMissObj.GetComponent<Animator>().SetBool("isEnabled",true);		
			break;
		case 4:
			escapeCopObj.GetComponent<Animator>().SetBool("isEnabled",true);		
			break;
		case 5:
			jumpObj.GetComponent<Animator>().SetBool("isEnabled",true);		
			break;
		}
		
		//SHOW NEXT PANEL 
		if(++panelVisibleIndex < 6)
		{
			// Six rows 0.25 s apart, so the last one starts 1.5 s after displayEarnings.
			Invoke("showPanels",.25f);
		}
	}
	
	private void setPanelValues()
	{
		distanceText.text = GameData.GetDistanceString(GameIstatistics.distance);
		distanceHighSpeedText.text = GameData.GetDistanceString(GameIstatistics.highSpeedDistance);
		driftText.text = GameData.GetDistanceString(GameIstatistics.driftDistance);
		nearMissText.text = GameIstatistics.nearMissCount.ToString();
		escapeCopText.text = GameIstatistics.escapeCopCount.ToString();
		jumpText.text = GameIstatistics.jumpCount.ToString();
	}
	
	/// <summary>
	/// Statistics are cleared first so the next run starts from zero.
	/// </summary>
	public void restartGame()
	{
		GameIstatistics.reset(); 
		 
		earnedCashText.text = "0";  
		
		//IF CONTINUE FROM RACE
		if(GameoverPreparePanelOperations.isSpawnUpdated)
		{
			// A continued race goes back to location selection through the loading scene.
			GameData.CURRENT_GAME_STATE = GameState.SELECTLOCATION;
			GameLoadingSceneControl.TARGET_SCENE = GameScenes.MAINMENU; //LOAD GARAGE
			Application.LoadLevel("GameLoadingScene"); //GO TO LOADING SCENE
		}
		else
		{//IF RESTART A RACE
			//TURN OFF ALL PANELS AND PANELS 
			disableAllPanels(); 
			cashPanelObj.GetComponent<Animator>().SetBool("isEnabled",false);
			
			// Start may not have run yet, so the camera is looked up again if the field is still
			// empty.
			if(!cameraControl)
			{
				cameraControl = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraControl>();
			}
			cameraControl.prepareGame();
			
			GameData.CURRENT_GAME_STATE = GameState.PREPARETOPLAY;
		}
	}
	
	/// <summary>
	/// In multiplayer the match is cancelled and the local state set to not ready before leaving.
	/// </summary>
	public void gotoMainMenu()
	{
		if(GameData.CURRENT_GAME_MODE == GameMode.MULTI)
		{
			MultiPlayerHelper.cancelMultiplayer();
			MultiPlayerHelper.MP_YOUR_CURRENT_STATE = MultiPlayerHelper.MP_STATE_NOT_READY;
		}
		
		GameIstatistics.reset(); 
		
		GameData.CURRENT_GAME_STATE = GameState.SELECTCAR;
		GameLoadingSceneControl.TARGET_SCENE = GameScenes.MAINMENU;
	
		Application.LoadLevel("GameLoadingScene");
	}
	
	private void disableAllPanels()
	{
		distanceObj.GetComponent<Animator>().SetBool("isEnabled",false);
		distanceHighSpeedObj.GetComponent<Animator>().SetBool("isEnabled",false);		
		driftObj.GetComponent<Animator>().SetBool("isEnabled",false);	
		nearMissObj.GetComponent<Animator>().SetBool("isEnabled",false);
		escapeCopObj.GetComponent<Animator>().SetBool("isEnabled",false);
		jumpObj.GetComponent<Animator>().SetBool("isEnabled",false);
	}
}
