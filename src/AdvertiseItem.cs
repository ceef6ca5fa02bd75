using System.Collections.Generic;
using Newtonsoft.Json;

// The private fields are set by JsonConvert only.
#pragma warning disable 0649

public class AdvertiseItem{

	[JsonProperty("advertise_type")]
	string advertiseType;

	[JsonProperty("display_status")]
	bool displayStatus;

	[JsonProperty("advertisers")]
	List<AdvertiserItem> advertisers = new List<AdvertiserItem>();

	/// <summary>
	/// Comma-separated game counts between interstitials, e.g. "1,2".
	/// </summary>
	[JsonProperty("display_pattern")]
	string displayPattern;

	public AdvertiseItem(){

	}

	public string getAdvertiseType(){
		return advertiseType;
	}

	public bool getDisplayStatus(){
		return displayStatus;
	}

	/// <summary>
	/// The list itself, so a caller's RemoveAll changes this item.
	/// </summary>
	public List<AdvertiserItem> getAdvertiserItems(){
		return advertisers;
	}

	public string getDisplayPattern(){
		return displayPattern;
	}

	/// <summary>
	/// The first advertiser with the name, or null.
	/// </summary>
	public AdvertiserItem getAdvertiserByName(string name){
		foreach(AdvertiserItem advertiser in advertisers){
			if(advertiser.getName().Equals(name)){
				return advertiser;
			}
		}
		return null;
	}

}
