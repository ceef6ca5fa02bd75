using UnityEngine;

/// <summary>
/// The in-game notice's animation, whose events the engine would call: while hidden it tells the
/// panel a notice may show (setEventTextReadyToShow), and two seconds after showing it hides again
/// (disableAnim).
/// </summary>
public class NoticeAnimation : MonoBehaviour
{
	public float showTime = 2f;
	private float timeShown;

	void Update()
	{
		EventDescControl control = GetComponent<EventDescControl>();
		if (!GetComponent<Animator>().GetBool("isEnabled")) {
			timeShown = 0f;
			control.setEventTextReadyToShow();
		} else {
			timeShown += Time.deltaTime;
			if (timeShown >= showTime) {
				control.disableAnim();
			}
		}
	}
}
