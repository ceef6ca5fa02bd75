/*
 * Fills the objectives panel each time it is enabled. It sets a 1-based level title and asks the
 * Android side to show the banner ad with "0". It then copies up to three tasks from
 * MissionControl.GameTaskList into the text and toggle rows.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionPanelOperations : MonoBehaviour
{
	public Toggle task1Toggle;
	public Toggle task2Toggle;
	public Toggle task3Toggle;

	public Text titleText;

	public Text task1Text;
	public Text task2Text;
	public Text task3Text;

	void OnEnable()
	{
		titleText.text = "Current Objectives For Level " + (GameData.currentLevel + 1);
		GameData.CallAndroidMethodCurrentActivity ("showBannerAd", "0");
		int index = 0;
		foreach (MissionControl.GameTask gt in MissionControl.GameTaskList) {
			string localText = MissionControl.GetGameTaskText(gt.type,gt.val);
			// Tasks after the third are skipped. Rows without a task keep their earlier content.
			switch(index)
			{
				case 0:
					task1Text.text = localText;
					task1Toggle.isOn = gt.isFinished;
					break;
				case 1:
					task2Text.text = localText;
					task2Toggle.isOn = gt.isFinished;
					break;
				case 2:
					task3Text.text = localText;
					task3Toggle.isOn = gt.isFinished;
					break;
			}
			index++;
		}
	}
}
