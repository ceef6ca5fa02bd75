/*
 * Shows only the hand-brake help object that matches the steering type: tilt gets its own object,
 * and every other type gets the touch one.
 */
using UnityEngine;

public class HelpPanelControl : MonoBehaviour {
		public GameObject tiltHandBrake;
		public GameObject touchHandBrake;

		void Start () {
				if (GameData.CURRENT_STEERING_TYPE == SteeringType.TILT) {
						tiltHandBrake.SetActive (true);
						touchHandBrake.SetActive (false);
				} else {
						tiltHandBrake.SetActive (false);
						touchHandBrake.SetActive (true);
				}
		}
}
