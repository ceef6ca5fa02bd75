/*
 * Grants a credit reward at most once per run when this panel starts, by comparing today's date
 * with the last claim date in PlayerPrefs. It then shows the panel with either the daily or the
 * monthly title and the amount, or hides it if today was already claimed.
 */
using UnityEngine;
using SimpleJSON;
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
        if (!isChecked)
        {
            isChecked = true;
            checkReward();
        }
    }

    void checkReward()
    {
        string today = System.DateTime.Now.ToString("yyyy-MM-dd");
        // The last claim's "yyyy-MM-dd"; its first seven characters are the month.
        string lastClaim = PlayerPrefs.GetString("DAILY_REWARD_DATE", string.Empty);
        if (lastClaim.Equals(today))
        {
            content.SetActive(false);
            return;
        }
        // The first-ever claim (no stored date) counts as daily; a stored claim from an earlier
        // month makes this one monthly.
        bool isMonthly = lastClaim.Length > 0 && !lastClaim.StartsWith(today.Substring(0, 7));
        int reward = isMonthly ? 2500 : 500;
        PlayerPrefs.SetString("DAILY_REWARD_DATE", today);
        GameData.addCredit(reward);
        dailyTitle.gameObject.SetActive(!isMonthly);
        monthlyTitle.gameObject.SetActive(isMonthly);
        creditText.text = reward.ToString();
        content.SetActive(true);
    }
}
