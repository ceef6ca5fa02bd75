/*
 * Holds the current touch-control state in static flags for other code to read. UI buttons call
 * inputDown and inputUp with an int that is cast to InputButton. Pressing the accelerator again
 * within 0.2 s of releasing it turns on nitro. Nitro switches off when the accelerator is released
 * or the nitro fuel runs out. Each enable clears every flag and both timestamps and shows the
 * touch or tilt panel.
 */
using UnityEngine;

public class InputPanelControl : MonoBehaviour {
		public GameObject touchPanel;
		public GameObject tiltPanel;

		public static bool accePressed = false;
		public static bool brakePressed = false;
		public static bool handBrakePressed = false;
		public static bool leftSteerPressed = false;
		public static bool rightSteerPressed = false;

		public static bool nitroPressed = false;

		private float acceDownTime = 0.0f;
		private float acceUpTime = 0.0f;

		void OnEnable ()
		{
				accePressed = false;
				brakePressed = false;
				handBrakePressed = false;
				leftSteerPressed = false;
				rightSteerPressed = false;
				nitroPressed = false;
				acceDownTime = 0.0f;
				acceUpTime = 0.0f;

				if (GameData.CURRENT_STEERING_TYPE == SteeringType.TOUCH) {
						touchPanel.SetActive (true);
						tiltPanel.SetActive (false);
				} else {
						touchPanel.SetActive (false);
						tiltPanel.SetActive (true);
				}          
		}

		void Update ()
		{
				// Running out of fuel cancels nitro even while the accelerator is held.
				if (PlayerCarController.nitroFuelVal <= 0.0f) {
						nitroPressed = false;
				}
		}
	
		//track all button down events
		public void inputDown (int input)
		{
				InputButton type = (InputButton)input;          
	
				switch (type) {
				case InputButton.ACCE:
						accePressed = true;
						// A press only counts as a double tap after an earlier press and release.
						// For example, a release at 10.00 followed by a press at 10.15 gives 0.15,
						// which is under 0.2, so nitro turns on.
						if (acceDownTime != 0.0f && acceUpTime != 0.0f) {
								float sinceRelease = Time.time - acceUpTime;
								if (sinceRelease < 0.2f) {
										nitroPressed = true;
								}
						}
						acceDownTime = Time.time;
						break;
				case InputButton.BRAKE:
						brakePressed = true;
						break;
				case InputButton.HANDBRAKE:
						handBrakePressed = true;
						break;
				case InputButton.LEFTSTEER:
						leftSteerPressed = true;
						break;
				case InputButton.RIGHTSTEER:
						rightSteerPressed = true;
						break;
				}
		}

		public void inputUp (int input)
		{
				InputButton type = (InputButton)input;          
	
				switch (type) {
				case InputButton.ACCE:
						accePressed = false;
						nitroPressed = false;
						acceUpTime = Time.time;
						break;
				case InputButton.BRAKE:
						brakePressed = false;
						break;
				case InputButton.HANDBRAKE:
						handBrakePressed = false;
						break;
				case InputButton.LEFTSTEER:
						leftSteerPressed = false;
						break;
				case InputButton.RIGHTSTEER:
						rightSteerPressed = false;
						break;
				}
		}
}
