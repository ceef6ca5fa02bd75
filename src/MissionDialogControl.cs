/*
 * Fills a three-row objectives dialog from MissionControl.GameTaskList and opens it through its
 * Animator. Each row gets the task's text and a toggle for whether it is finished. The title shows
 * the level as 1-based.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionDialogControl : MonoBehaviour
{
	public Text titleText;

	public Text text1;
	public Text text2;
	public Text text3;

	public Toggle toggle1;
	public Toggle toggle2;
	public Toggle toggle3;

	public void load()
	{
		int index = 0;
		titleText.text = "Current Objectives For Level " + (GameData.currentLevel + 1);
		foreach (MissionControl.GameTask gt in MissionControl.GameTaskList) {
			string localText = MissionControl.GetGameTaskText(gt.type,gt.val);
			// Only the first three tasks are shown. Rows with no task keep whatever they showed
			// before.
			switch(index)
			{
			case 0:
				text1.text = localText;
				toggle1.isOn = gt.isFinished;
				break;
			case 1:
				text2.text = localText;
				toggle2.isOn = gt.isFinished;
				break;
			case 2:
				text3.text = localText;
				toggle3.isOn = gt.isFinished;
				break;
			}
			index++;
		}

		gameObject.GetComponent<Animator>().SetBool("isEnabled",true);
	}
}
