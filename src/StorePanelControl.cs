/*
 * Drives the store panel. loadPrices reads a semicolon-separated price string from the Android
 * activity into the price labels. Update rewrites the bundle button states and labels every frame
 * from GameData's bundle flags. storeProccess maps a button index to a store product id. If the
 * first price label is empty after loading, every price shows N/A.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorePanelControl : MonoBehaviour {

	public Text buyText;
	public Text credit1PriceText;
	public Text credit2PriceText;
	public Text credit3PriceText;
	public Text credit4PriceText;
	public Text credit5PriceText;
	public Text credit6PriceText;

	public Button buyButton;
	public Button unlockButton;

	/// <summary>
	/// Set by Update when the unlock bundle is owned, so button 5 buys only the remaining bundle.
	/// </summary>
	private bool isOnlyBuy;
	private string buyPrice = string.Empty;
	private string unlockBuyPrice = string.Empty;

	private bool isStoreAvail = true;

	void Start () {
	}

	public void loadPrices () {
		
		// The returned string is split on ';' into one entry per price slot.
		string[] prices = GameData.CallAndroidStringMethodCurrentActivity("getCreditPrices",string.Empty).Split(';');
		if(prices!=null && prices.Length>1){
			credit1PriceText.text = prices[0];
			credit2PriceText.text = prices[1];
			credit3PriceText.text = prices[2];
			credit4PriceText.text = prices[3];
			credit5PriceText.text = prices[6];
			credit6PriceText.text = prices[5];
			buyPrice = prices[4];
			unlockBuyPrice = prices[6];
		}

		// The first label decides whether the store counts as available. An empty string from the
		// platform call leaves it empty and triggers the N/A fallback.
		if(credit1PriceText.text.Equals(string.Empty)){
			credit1PriceText.text = "N/A";
			credit2PriceText.text = "N/A";
			credit3PriceText.text = "N/A";
			credit4PriceText.text = "N/A";
			credit5PriceText.text = "N/A";
			credit6PriceText.text = "N/A";
			buyPrice = "N/A";
			unlockBuyPrice = "N/A";
			isStoreAvail = false;
		}else{
			isStoreAvail = true;
		}
	}

	void Update () {
	
		// Three states: unlocked but not bought, neither, or bought. Running every frame keeps the
		// buttons current after a purchase changes the flags.
		if(GameData.BUNDLE_UNLOCK && !GameData.BUNDLE_BUY){
			buyButton.interactable = true;
			unlockButton.interactable = false;
			buyText.text = "BUY ALL CARS";
			credit5PriceText.text = buyPrice;
			credit6PriceText.text = "PURCHASED";
			isOnlyBuy = true;
		}else if(!GameData.BUNDLE_UNLOCK && !GameData.BUNDLE_BUY){
			buyButton.interactable = true;
			unlockButton.interactable = true;
			buyText.text = "UNLOCK&BUY ALL CARS";
			credit5PriceText.text = unlockBuyPrice;
			isOnlyBuy = false;
		}else{
			buyButton.interactable = false;
			unlockButton.interactable = false;
			credit5PriceText.text = "PURCHASED";
			credit6PriceText.text = "PURCHASED";
			isOnlyBuy = false;
		}
		
	}

	/// <summary>
	/// Indices 0 to 3 buy the credit packs and 4 buys the unlock bundle. For 5, the product depends
	/// on isOnlyBuy, and other values do nothing.
	/// </summary>
	public void storeProccess (int type) {
		switch(type){
		case 0:
			GooglePlusHelper.buyFromStore("credit_1");
			break;
		case 1:
			GooglePlusHelper.buyFromStore("credit_2");
			break;
		case 2:
			GooglePlusHelper.buyFromStore("credit_3");
			break;
		case 3:
			GooglePlusHelper.buyFromStore("credit_4");
			break;
		case 4:
			GooglePlusHelper.buyFromStore("unlock_all_car");
			break;
		case 5:
			if(isOnlyBuy){
				GooglePlusHelper.buyFromStore("buy_all_car");
			}else{
				GooglePlusHelper.buyFromStore("unlockbuy_all_car");
			}
			break;
		}
	}

}
