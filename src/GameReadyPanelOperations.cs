/*
 * Shows the pre-race panel with reward rows copied from the GameData values set by
 * EventInformationOperations, and gates the race start. Single player is marked ready at once
 * through the static isReadyToPlay. In multiplayer, Update waits a few frames and for a measured
 * opponent delay, sends this side's READY state and records the network time. A two-step state
 * machine then waits for the opponent's READY, optionally delays by twice the opponent's delay,
 * and finally starts the camera countdown. Leaving the match cancels multiplayer and loads the
 * main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameReadyPanelOperations : MonoBehaviour
{
	public GameObject earningPanel;
	public GameObject multiPanel;
	public Text rewardText1;
	public Text rewardText2;
	public Text rewardText3;
	public Text earningText1;
	public Text earningText2;
	public Text earningText3;
	
	public Text TitleText;
	
	public Text opponentNameDesc;  
	
	public Text multiDescText; 
	
	public GameObject star2Img; 
	public GameObject star3Img;
	public GameObject credit2Img;
	public GameObject credit3Img; 
	 
	/// <summary>
	/// 0 waits for the opponent's READY, 1 counts up to waitTime before starting.
	/// </summary>
	private int state = 0;
	/// <summary>
	/// Frames counted before this side sends its state.
	/// </summary>
	private int startCount = 0;
	private bool isStarted = false;
	
	/// <summary>
	/// Network time when this side sent its READY state, compared with the opponent's last state
	/// time.
	/// </summary>
	private double startRaceTime = 0;
	
	private float waitCount = 0;
	private float waitTime  = 0; 
	
	/// <summary>
	/// Static, so other classes can read it; only single player sets it true here.
	/// </summary>
	public static bool isReadyToPlay = false;
	
	void OnEnable()
	{
		multiPanel.SetActive(false);
		state = 0; 
		
		startCount =0;
		
		waitCount = 0;
		
		isStarted = false;
		isReadyToPlay = false;
		
		if(GameData.CURRENT_GAME_MODE == GameMode.MULTI)
		{
			if(GameData.CURRENT_GAME_TYPE == GameType.FREE_RIDE)
			{
				star2Img.SetActive(false); 
				star3Img.SetActive(false);
				
				credit2Img.SetActive(false);
				credit3Img.SetActive(false);
			}
			 
			multiPanel.SetActive(true);
			
			MultiPlayerHelper.MP_YOUR_CURRENT_STATE = MultiPlayerHelper.MP_STATE_READY;
		}else
		{
			// Single player needs no handshake.
			isReadyToPlay = true;
		}
		 
		refreshInfo();
	}
	
	void Update()
	{
		if(GameData.CURRENT_GAME_MODE == GameMode.MULTI && MultiPlayerHelper.isGameInMultiPlayer)
		{
			if(MultiPlayerHelper.opponentParticipant != null)
			{
				opponentNameDesc.text = MultiPlayerHelper.opponentParticipant.displayName;
			}
			
			if(!isStarted)
			{
				// Post-increment: the check first passes on the eleventh frame, when startCount
				// was 10, and keeps passing until otherDelay is non-zero.
				if(startCount++ >= 10)
				{
					if(MultiPlayerHelper.otherDelay != 0)
					{
						isStarted = true;
						MultiPlayerHelper.sendRealTimeMessageSTATE(MultiPlayerHelper.MP_YOUR_CURRENT_STATE);
						// Recorded after sending so the ping difference below uses this side's
						// start time.
						startRaceTime = Network.time;
					}
				}
			}else
			{
				switch(state)
				{
				case 0:
					multiDescText.text = "WAITING FOR OTHER PLAYER..."; 
					
					if(MultiPlayerHelper.MP_OTHER_CURRENT_STATE == MultiPlayerHelper.MP_STATE_READY)
					{
						state = 1; 
						
						//CALCULATE PING DIFFERENCE
						double pingDiff = startRaceTime - MultiPlayerHelper.otherLastStateTime;
						
						// Positive when the opponent's last state time is earlier than this side's
						// start; then the wait is twice otherDelay, e.g. 0.15 gives 0.3 s,
						// otherwise the race starts at once.
						if(pingDiff > 0)
						{
							waitTime = (float)MultiPlayerHelper.otherDelay * 2;
						}else
						{
							waitTime = 0;
						}
					}
					break;
				case 1:
					// Frame time accumulates only while in state 1, after the opponent was seen as
					// ready.
					waitCount += Time.deltaTime;
					
					if(waitCount >= waitTime)
					{
						// The non-empty text serves as a once-only guard, so the countdown is
						// started on a single frame only.
						if(!multiDescText.text.Equals(string.Empty))
						{
							multiDescText.text = string.Empty;
							GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraControl>().readyCounter = 4;
							GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraControl>().showRaceArea();
						}
					}
					break;	
				}
			}
		}
	}
	
	/// <summary>
	/// Same exit as the game-over screen's leave: cancel the match, reset statistics and load the
	/// main menu through the loading scene.
	/// </summary>
	public void leaveMatch()
	{ 
		MultiPlayerHelper.cancelMultiplayer();
		MultiPlayerHelper.MP_YOUR_CURRENT_STATE = MultiPlayerHelper.MP_STATE_NOT_READY;
		
		GameIstatistics.reset(); 
		 
		GameData.CURRENT_GAME_STATE = GameState.SELECTCAR;
		GameLoadingSceneControl.TARGET_SCENE = GameScenes.MAINMENU;
	
		Application.LoadLevel("GameLoadingScene");
	}
	
	public void refreshInfo () 
	{
		// Hidden by default; free ride leaves it hidden.
		earningPanel.SetActive(false);
		
		earningText1.text = GameData.CURRENT_REWARD_1.ToString();
		earningText2.text = GameData.CURRENT_REWARD_2.ToString();
		earningText3.text = GameData.CURRENT_REWARD_3.ToString();
		
		switch(GameData.CURRENT_GAME_TYPE)
		{
		case GameType.RACE:
			TitleText.text = "RACE";
			earningPanel.SetActive(true);
			rewardText1.text = "1st";
			rewardText2.text = "2nd";
			rewardText3.text = "3rd";
			
			// Multiplayer race pays only for first place, so the second and third rows are
			// cleared.
			if(GameData.CURRENT_GAME_MODE == GameMode.MULTI)
			{
				rewardText2.text = string.Empty;
				rewardText3.text = string.Empty;
				earningText2.text = string.Empty;
				earningText3.text = string.Empty;				
			}
			break;
		case GameType.TIMETRIAL:
			TitleText.text = "TIME TRIAL";
			earningPanel.SetActive(true);
			rewardText1.text = GameData.GetTimeString(GameData.TARGET_TIME_1);
			rewardText2.text = GameData.GetTimeString(GameData.TARGET_TIME_2);
			rewardText3.text = GameData.GetTimeString(GameData.TARGET_TIME_3);
			break;
		case GameType.INTERCEPTOR:
			TitleText.text = "INTERCEPTOR";
			earningPanel.SetActive(true);
			rewardText1.text = GameData.GetTimeString(GameData.TARGET_TIME_1);
			rewardText2.text = GameData.GetTimeString(GameData.TARGET_TIME_2);
			rewardText3.text = GameData.GetTimeString(GameData.TARGET_TIME_3);
			break;
		case GameType.FREE_RIDE:
			TitleText.text = "FREE RIDE";
			break;
		}
	}
}
