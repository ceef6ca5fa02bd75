/*
 * Advances the single shared mission in GameData.currentRetantionMission when a game of a matching
 * kind ends. Each case compares the mission's gameType string, lowers gameCount by one, and marks
 * the mission finished when it reaches zero.
 */
using UnityEngine;

public class RetantionControl : MonoBehaviour {

	public static string RACE_REWARD = "Your Reward For Notification";

	public static void checkRetantionMission(GameTaskTypes type, int val = 0){

		// Task types not listed here leave the mission untouched.
		switch(type){
		case GameTaskTypes.RACE_1ST_FINISH:
			// Requiring gameCount != 0 keeps the count from going below zero after completion; the
			// string comparison is exact and case-sensitive.
			if(GameData.currentRetantionMission != null && GameData.currentRetantionMission.gameType.Equals("Race") && GameData.currentRetantionMission.isFinishFirst
				&& GameData.currentRetantionMission.gameCount !=0){
				// Example: with a count of 3, the third first-place race finish brings it to 0 and
				// sets isFinished.
				GameData.currentRetantionMission.gameCount -= 1;
				Debug.Log(GameData.currentRetantionMission.gameCount);
				if(GameData.currentRetantionMission.gameCount ==0){
					GameData.currentRetantionMission.isFinished = true;
					Debug.Log("Race Retantion Mission Finished");
				}
			}
			break;

		case GameTaskTypes.TIMETRIAL:
			// Time trials match on type alone, with no finish-first check.
			if(GameData.currentRetantionMission != null && GameData.currentRetantionMission.gameType.Equals("Time Trial")
				&& GameData.currentRetantionMission.gameCount !=0){
				GameData.currentRetantionMission.gameCount -= 1;
				Debug.Log(GameData.currentRetantionMission.gameCount);
				if(GameData.currentRetantionMission.gameCount ==0){
					GameData.currentRetantionMission.isFinished = true;
					Debug.Log("Race Retantion Mission Finished");

				}
			}
			break;

		case GameTaskTypes.INTERCEPTION:
			// Interception also ignores the finish-first flag.
			if(GameData.currentRetantionMission != null && GameData.currentRetantionMission.gameType.Equals("Interceptor")
				&& GameData.currentRetantionMission.gameCount !=0){
				GameData.currentRetantionMission.gameCount -= 1;
				Debug.Log(GameData.currentRetantionMission.gameCount);
				if(GameData.currentRetantionMission.gameCount ==0){
					GameData.currentRetantionMission.isFinished = true;					
					Debug.Log("Race Retantion Mission Finished");					
				}
			}
			break;


		}
	}

}
