/*
 * Fills the event information panel for the selected spawn point and game type, and writes the
 * derived rewards and target times back into GameData as well as onto the UI. The spawn point's
 * difficulty picks the label, the three cash rewards and a time offset. For the first six spawn
 * points the distance then yields the target times and the earning texts. A final switch on the
 * game type picks the image, title and description and fills the three reward rows;
 * GameReadyPanelOperations.refreshInfo later reads the same GameData reward and target fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventInformationOperations : MonoBehaviour {

	//IMAGES OF EVENT
	public Sprite raceImage;
	public Sprite timeImage;
	public Sprite interImage;
	public Sprite freeImage;
	//EVENT IMAGE
	public Image eventImage;
	//PANELS
	public GameObject earningPanel;
	//TEXTS
	public Text rewardText1;
	public Text rewardText2;
	public Text rewardText3;
	public Text earningText1;
	public Text earningText2;
	public Text earningText3;
	 
	public Text TitleText;
	public Text descText;
	public Text distanceText;
	public Text diffText;
	
	public GameObject rewardPanel1;
	
	public void refreshInfo () 
	{
		// Hidden by default; only the race, time-trial and interceptor cases turn it back on, so
		// free ride shows no earnings.
		earningPanel.SetActive(false);		
		// Time offset subtracted from the time-trial targets; EASY leaves it at 0, so easy targets
		// are the plain distance-based times.
		float diffScore = 0;
		switch(LocationData.spawnPoints[GameData.SPAWN_INDEX].getDifficulty())
		{
		case GameDifficulty.EASY:
			diffText.text = TextLocalization.Get("Easy");
			GameData.CURRENT_REWARD_1 = 1000;
			GameData.CURRENT_REWARD_2 = 500;
			GameData.CURRENT_REWARD_3 = 250;
			break;
		case GameDifficulty.MEDIUM:
			diffText.text = TextLocalization.Get("Medium");
			diffScore = 30f;
			GameData.CURRENT_REWARD_1 = 1500;
			GameData.CURRENT_REWARD_2 = 750;
			GameData.CURRENT_REWARD_3 = 350;
			break;
		case GameDifficulty.HARD:
			diffText.text = TextLocalization.Get("Hard");
			diffScore = 40f;
			GameData.CURRENT_REWARD_1 = 2000;
			GameData.CURRENT_REWARD_2 = 1000;
			GameData.CURRENT_REWARD_3 = 500;
			break;
		}
			
		float score = 0;
		
		// Only spawn indices 0 to 5 get a distance, target times and earning texts. For later
		// indices the earning texts keep what they showed before, although the rewards above are
		// still updated.
		if(GameData.SPAWN_INDEX <= 5)
		{
			score = LocationData.spawnPoints[GameData.SPAWN_INDEX].distance;
			if(GameData.CURRENT_GAME_TYPE != GameType.INTERCEPTOR)
			{
				// Interceptor shows no distance even when the spawn point has one.
				distanceText.text =  GameData.GetDistanceString(score);
			}
			else
			{
				distanceText.text = string.Empty;
			}
			
			if(GameData.CURRENT_GAME_TYPE == GameType.TIMETRIAL)
			{
				// Example: distance 2000 on MEDIUM gives 2000 × 0.025 − 30 = 20, then 30 and 40
				// for the second and third targets, each 10 more than the last.
				GameData.TARGET_TIME_1 = score * 0.025f - diffScore;
				GameData.TARGET_TIME_2 = score * 0.025f - diffScore + 10;
				GameData.TARGET_TIME_3 = score * 0.025f - diffScore + 20;
			}
			
			if(GameData.CURRENT_GAME_TYPE == GameType.INTERCEPTOR)
			{
				// Fixed targets that ignore distance and difficulty.
				GameData.TARGET_TIME_1 = 90;
				GameData.TARGET_TIME_2 = 120;
				GameData.TARGET_TIME_3 = 180;
			}
			
			earningText1.text = GameData.CURRENT_REWARD_1.ToString();
			earningText2.text = GameData.CURRENT_REWARD_2.ToString();
			earningText3.text = GameData.CURRENT_REWARD_3.ToString();
		}else
		{
			distanceText.text = string.Empty;
		}
		
		switch(GameData.CURRENT_GAME_TYPE)
		{
		case GameType.RACE:
			eventImage.sprite = raceImage;
			TitleText.text = TextLocalization.Get("Race");
			descText.text = TextLocalization.Get("reach_to_finish_first");
			earningPanel.SetActive(true);
			rewardText1.text = "1st";
			rewardText2.text = "2nd";
			rewardText3.text = "3rd";
			break;
		case GameType.TIMETRIAL:
			eventImage.sprite = timeImage;
			TitleText.text = TextLocalization.Get("time_trial_def");
			descText.text = TextLocalization.Get("reach_finish_target_time");
			earningPanel.SetActive(true);
			rewardText1.text = GameData.GetTimeString(GameData.TARGET_TIME_1);
			rewardText2.text = GameData.GetTimeString(GameData.TARGET_TIME_2);
			rewardText3.text = GameData.GetTimeString(GameData.TARGET_TIME_3);
			break;
		case GameType.INTERCEPTOR:
			eventImage.sprite = interImage;
			TitleText.text = TextLocalization.Get("Interceptor");
			descText.text = TextLocalization.Get("eliminate_racer_target_time");
			earningPanel.SetActive(true);
			rewardText1.text = GameData.GetTimeString(GameData.TARGET_TIME_1);
			rewardText2.text = GameData.GetTimeString(GameData.TARGET_TIME_2);
			rewardText3.text = GameData.GetTimeString(GameData.TARGET_TIME_3);
			
			break;
		case GameType.FREE_RIDE:
			eventImage.sprite = freeImage;
			TitleText.text = TextLocalization.Get("free_ride");
			descText.text = TextLocalization.Get("race_in_traffic_free");
			// Free ride clears the difficulty label set by the first switch.
			diffText.text = string.Empty;
			break;
		}
	}
}
