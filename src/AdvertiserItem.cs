using Newtonsoft.Json;

// The private fields are set by JsonConvert only.
#pragma warning disable 0649

public class AdvertiserItem{

	[JsonProperty("name")]
	string name;

	/// <summary>
	/// The advertiser's weight in AdHelper.getWeightedRandomAd.
	/// </summary>
	[JsonProperty("display_percentage")]
	int displayPercentage;

	[JsonProperty("display_status")]
	bool displayStatus;

	[JsonProperty("hard_mode")]
	bool hardMode;

	public AdvertiserItem(){

	}

	public string getName(){
		return name;
	}

	public int getDisplayPercentage(){
		return displayPercentage;
	}

	public bool getDisplayStatus(){
		return displayStatus;
	}

	public bool getHardMode(){
		return hardMode;
	}

}
