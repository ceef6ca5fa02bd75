using System.Collections.Generic;
using UnityEngine;

public class AdHelper{

	/// <summary>
	/// Picks one advertiser with odds in proportion to its display percentage (ADMob 5 and
	/// Facebook 95 show ADMob 5 times in 100). Null when every percentage is 0.
	/// </summary>
	public static AdvertiserItem getWeightedRandomAd(List<AdvertiserItem> advertisers){
		int total = 0;
		foreach(AdvertiserItem advertiser in advertisers){
			total += advertiser.getDisplayPercentage();
		}

		int pick = Random.Range(0, total);
		foreach(AdvertiserItem advertiser in advertisers){
			if(pick < advertiser.getDisplayPercentage()){
				return advertiser;
			}
			pick -= advertiser.getDisplayPercentage();
		}
		return null;
	}

}
