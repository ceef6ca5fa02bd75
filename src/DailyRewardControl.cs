using UnityEngine;
using SimpleJSON;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class DailyRewardControl : MonoBehaviour
{
    public GameObject content;
    public UnityEngine.UI.Text dailyTitle;
    public UnityEngine.UI.Text monthlyTitle;
    public UnityEngine.UI.Text creditText;
	// Use this for initialization
    public static bool isChecked = false;
	void Start ()
    {
        // isChecked is static, so it survives scene reloads and the check runs at most once per
        // session.
        if (!isChecked)
        {
            // Set before checkReward so a re-entrant Start skips the check.
            isChecked = true;
            checkReward();
        }
    }

    void checkReward()
    {
    }
}
