using UnityEngine;

/// <summary>
/// The in-game notice's animation, whose events the engine would call: while hidden it tells the
/// panel a notice may show (setEventTextReadyToShow), and two seconds after showing it hides again
/// (disableAnim).
/// </summary>
public class NoticeAnimation : MonoBehaviour
{
	public float showTime = 2f;
	private float shown;

	void Update()
	{
		EventDescControl control = GetComponent<EventDescControl>();
		if (!GetComponent<Animator>().GetBool("isEnabled")) {
			shown = 0f;
			control.setEventTextReadyToShow();
		} else {
			shown += Time.deltaTime;
			if (shown >= showTime) {
				control.disableAnim();
			}
		}
	}
}
