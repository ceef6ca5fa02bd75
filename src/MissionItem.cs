/*
 * Holds one mission read from JSON through the snake_case keys on its fields: game type, number of
 * games, distance, a finish-first flag, difficulty and award. Progress is tracked on the same
 * object by lowering gameCount and setting isFinished.
 */
using UnityEngine;
using Newtonsoft.Json;

public class MissionItem{
	[JsonProperty("game_type")]
	public string gameType;
	/// <summary>
	/// Games still needed; RetantionControl lowers it by one per matching game and stops at zero.
	/// </summary>
	[JsonProperty("game_count")]
	public int gameCount;
	[JsonProperty("distance")]
	public int distance;
	[JsonProperty("finish_first")]
	public bool isFinishFirst;
	[JsonProperty("game_difficulty")]
	public string gameDifficulty;
	[JsonProperty("award")]
	public int award;


	/// <summary>
	/// Has no JsonProperty name, so Newtonsoft uses the field name; it is set true once gameCount
	/// reaches zero.
	/// </summary>
	public bool isFinished;

	public MissionItem(){

	}

	public void setGameType(string gameType){
		this.gameType = gameType;
	}
	public string getGameType(){
		return gameType;
	}

	public void setGameCount(int gameCount){
		this.gameCount = gameCount;
	}
	public int getGameCount(){
		return gameCount;
	}
	public void setIsFinishFirst(bool isFinishFirst){
		this.isFinishFirst = isFinishFirst;
	}

	public bool getIsFinishFirst(){
		return isFinishFirst;
	}


}
