/*
 * Toggles the static currentActiveGroup between GROUP1 and GROUP2, first one second after Start
 * and then every signTime seconds.
 */
using UnityEngine;

public class TrafficLightControl : MonoBehaviour {

	public float signTime = 5.0f;

	public enum TrafficLightGroup{
		GROUP1,
		GROUP2
	}

	public static TrafficLightGroup currentActiveGroup = TrafficLightGroup.GROUP1;

	void Start () {
		Invoke("changeActiveGroup", 1.0f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void changeActiveGroup(){
		switch (currentActiveGroup) {
		case TrafficLightGroup.GROUP1:
			currentActiveGroup = TrafficLightGroup.GROUP2;
			break;
		case TrafficLightGroup.GROUP2:
			currentActiveGroup = TrafficLightGroup.GROUP1;
			break;
		}
		// Each call reschedules itself, keeping the cycle going.
		Invoke("changeActiveGroup", signTime);
	}
}
