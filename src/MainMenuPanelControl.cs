/*
 * Runs the main menu's social buttons. When social features are off, a button stores which action
 * it wants and starts a login. The OnFirstLogin handler then runs that action and clears the
 * request. The handler is attached on enable and detached on disable. A pending googleLogin flag
 * triggers one delayed login.
 */
using UnityEngine;

public class MainMenuPanelControl : MonoBehaviour
{
		private int socialRedirect = -1; //0 leaderboards, 1 achievements, 2 multiplayer

		void OnEnable ()
		{
				TextLocalization.Init ();
				TextLocalization.SelectLanguage (GameData.CURRENT_LANGUAGE.ToString ());
		
				GooglePlusHelper.OnFirstLogin += onFirstLoginCallback;
        
				if (GameData.googleLogin) {
						GameData.googleLogin = false;
						// The flag is cleared before the delayed call, so only one login is
						// queued; Invoke finds the method by its string name.
						Invoke("loginToGooglePlus", 1f);
				}
		}

		void OnDisable ()
		{
				GooglePlusHelper.OnFirstLogin -= onFirstLoginCallback;
		}

		private void onFirstLoginCallback (bool isShow)
		{
				if (socialRedirect == 0) {
						PlayGameServices.showLeaderboards ();
				} else if (socialRedirect == 1) {
						PlayGameServices.showAchievements ();
				} else if (socialRedirect == 2) {
						GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<MenuManager> ().showSelectCarMenu (gameObject);
				}
        
				// Clearing the request stops a later login from repeating the action.
				socialRedirect = -1;
		}

		public void showLeaderboards ()
		{
				if (GameData.isSocialEnabled) {
						PlayGameServices.showLeaderboards ();
				} else {
						socialRedirect = 0;
						GooglePlusHelper.Login ();
				}
		}

		public void loginToGooglePlus(){
				GooglePlusHelper.Login ();
		}

		public void showAchievements ()
		{
				if (GameData.isSocialEnabled) {
						PlayGameServices.showAchievements ();
				} else {
						socialRedirect = 1;
						GooglePlusHelper.Login ();
				}
		}

		public void startMultiplayer ()
		{
				if (GameData.isSocialEnabled) {
						GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<MenuManager> ().showSelectCarMenu (gameObject);
				} else {
						socialRedirect = 2;
						GooglePlusHelper.Login ();
				}
		}
}
