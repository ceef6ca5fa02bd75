using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The ad configuration: one AdvertiseItem per ad type (Banner, Interstail, InterstailHome, Video,
/// Reward, InHouse, InHouseGameOver).
/// </summary>
public class AdvertiseConfig{

	[JsonProperty("adverts")]
	List<AdvertiseItem> adverts = new List<AdvertiseItem>();

	public AdvertiseConfig(){

	}

	/// <summary>
	/// The first item of the type, or null when the config has none.
	/// </summary>
	public AdvertiseItem getAdvertiseItemByType(string type){
		foreach(AdvertiseItem item in adverts){
			if(item.getAdvertiseType().Equals(type)){
				return item;
			}
		}
		return null;
	}

}
