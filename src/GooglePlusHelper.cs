using System;
using UnityEngine;

/// <summary>
/// Sign-in to Play Game Services and the in-app store.
/// </summary>
public static class GooglePlusHelper {

	/// <summary>
	/// Raised with true after each successful sign-in; the menus open what waited for it.
	/// </summary>
	public static event Action<bool> OnFirstLogin;

	static GooglePlusHelper()
	{
		PlayGameServices.authenticationSucceededEvent += onAuthenticationSucceeded;
	}

	public static void Login()
	{
		PlayGameServices.authenticate();
	}

	private static void onAuthenticationSucceeded(string playerId)
	{
		Debug.Log("signed in: " + playerId);
		GameData.isSocialEnabled = true;
		if (OnFirstLogin != null) {
			OnFirstLogin(true);
		}
	}

	/// <summary>
	/// The store answers 0 when the product was not paid for; any other answer grants it. Bought
	/// credit is also counted in buyedCredit, which turns the game-over interstitials off.
	/// </summary>
	public static void buyFromStore(string productId)
	{
		int result = GameData.CallAndroidMethodCurrentActivity("buyFromStore", productId);
		if (result == 0) {
			return;
		}

		int credit = 0;
		switch (productId) {
		case "credit_1":
			credit = 5000;
			break;
		case "credit_2":
			credit = 12000;
			break;
		case "credit_3":
			credit = 30000;
			break;
		case "credit_4":
			credit = 75000;
			break;
		case "unlock_all_car":
			GameData.BUNDLE_UNLOCK = true;
			break;
		case "buy_all_car":
			GameData.BUNDLE_BUY = true;
			break;
		case "unlockbuy_all_car":
			GameData.BUNDLE_UNLOCK = true;
			GameData.BUNDLE_BUY = true;
			break;
		}

		if (credit > 0) {
			GameData.buyedCredit += credit;
			GameData.addCredit(credit);
		}
		GameData.save();
	}
}
