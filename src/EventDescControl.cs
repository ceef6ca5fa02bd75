/*
 * Sets a shared flag allowing event text to show, and clears this animator's isEnabled.
 */
using UnityEngine;

public class EventDescControl : MonoBehaviour {

	public void setEventTextReadyToShow()
	{
		InGamePanelOperations.eventTextReadyToShow = true;
	}
	
	public void disableAnim()
	{
		GetComponent<Animator>().SetBool("isEnabled",false);
	}
}
