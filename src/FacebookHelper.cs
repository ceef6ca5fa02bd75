/*
 * Initializes the Facebook SDK on wake, activates the app once per device using a saved preference
 * flag, and posts a high-score feed story. When the player is logged out, ScoreFeed saves the
 * score and a pending flag, then starts login. LoginCallback replays ScoreFeed with that saved
 * score once login succeeds.
 */
using Facebook;
using UnityEngine;

public class FacebookHelper : MonoBehaviour {
    private bool isFeedInvoked;
    private int score;
    void Awake() {
        FB.Init(OnInitComplete, OnHideUnity, null);
    }
    private void OnInitComplete() {
        Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);
        // The flag is saved to PlayerPrefs, so ActivateApp runs only on the first initialization
        // while that preference persists.
        if (PlayerPrefs.GetInt("IsFbPublishSend", 0) == 0) {
            FB.ActivateApp();
            PlayerPrefs.SetInt("IsFbPublishSend", 1);
            PlayerPrefs.Save();
        }
    }
    private void OnHideUnity(bool isGameShown) {
        Debug.Log("Is game showing? " + isGameShown);
    }
    public void login() {
        CallFBLogin();
    }
    public void ScoreFeed(int score) {
        if (!FB.IsLoggedIn) {
            // These two fields carry the request across the asynchronous login, because the
            // callback gets no score.
            isFeedInvoked = true;
            this.score = score;
            CallFBLogin();
            return;
        }
        string shareLink = "https://play.google.com/store/apps/details?id=com.lanlevo.racerunderground";
        FB.Feed(
            toId: "",
            link: shareLink,
            linkName: "Racer Underground",
            linkCaption: "my new high score",
            linkDescription: "score :" + score,
            picture: "http://203.0.113.71/RacerUnderground/ru256.png",
            mediaSource: "",
            actionName: "",
            actionLink: "",
            reference: "",
            properties: null,
            callback: delegate (FBResult response) {
                if (response.Error == null)
                {
                }
            }
        );
    }
    private void CallFBLogin() {
        // Logged-in players skip the dialog.
        if (!FB.IsLoggedIn) {
            FB.Login("public_profile,email,user_friends", LoginCallback);
        }
    }
    void LoginCallback(FBResult result) {
        if (result.Error != null) {
            Debug.Log("Error Response:\n" + result.Error);
        }
        else if (!FB.IsLoggedIn) {
            Debug.Log("Login cancelled by Player");
        }
        else if (isFeedInvoked) {
            Debug.Log("Login was successful!");
            // Cleared before retrying, so a later successful login won't post the same score
            // again.
            isFeedInvoked = false;
            ScoreFeed(score);
        }
    }
}
