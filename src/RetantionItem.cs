/*
 * Represents one named retention item from JSON that holds a list of missions, from which one
 * mission can be drawn at random.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;

public class RetantionItem{

	[JsonProperty("item_name")]
	string name;

	[JsonProperty("missions")]
	List<MissionItem> missionList = new List<MissionItem>();
	public RetantionItem(){
		
	}


	public void setName(string name){
		this.name = name;
	}
	public string getName(){
		return name;
	}

	public void setMissionList(List<MissionItem> missionList){
		this.missionList = missionList;
	}

	public List<MissionItem> getMissionList(){
		return missionList;
	}

	public MissionItem getRondomMission(){
		System.Random rnd = new System.Random();
		// Next(Count) returns 0 to Count-1; with an empty list it returns 0, and the indexing
		// below then throws.
		int index = rnd.Next(missionList.Count);

		return missionList[index];

	}


}
