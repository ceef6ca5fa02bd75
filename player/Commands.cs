/*
 * Turns one typed line into an action on the running scene, or a text picture of what is on
 * screen. Execute splits the line into words and dispatches on the first. Find and Visible decide
 * which controls count as on screen, and Show walks Build.panels, using Owner to print each text
 * and control under its nearest listed panel. Malformed commands print the help line, and
 * exceptions are printed instead of escaping.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The player's typed commands, one a line. Execute answers false for `quit`.
/// </summary>
public static class Commands
{
	const string HELP = "commands: frames N | key K[+K...] N | tilt X | click NAME | toggle NAME on|off | slide NAME VALUE | "
		+ "press ACCE|BRAKE|HANDBRAKE|LEFTSTEER|RIGHTSTEER N | pause | resume | call OBJECT COMPONENT METHOD [ARGS] | show | quit";

	public static bool Execute(string line, TextWriter output)
	{
		// A null separator array splits on any whitespace and RemoveEmptyEntries drops runs of it,
		// so "key  W  10" gives three words; a blank line yields none and is ignored.
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) {
			return true;
		}
		int n = 0;
		try {
			switch (w[0]) {
			case "frames":
				if (w.Length == 2 && int.TryParse(w[1], out n)) {
					Engine.Run(n);
					return true;
				}
				break;
			case "key":
				List<KeyCode> keys = new List<KeyCode>();
				// Names are parsed only when there are exactly three words; otherwise keys stays
				// empty and the check below falls through to the help line.
				foreach (string name in w.Length == 3 ? w[1].Split('+') : new string[0]) {
					KeyCode key;
					if (Enum.TryParse(name, true, out key)) {
						keys.Add(key);
					}
				}
				// The count comparison rejects the whole command if any name failed to parse:
				// "W+Bogus 10" gives one key from two names, so nothing is pressed.
				if (keys.Count > 0 && keys.Count == w[1].Split('+').Length && int.TryParse(w[2], out n)) {
					// Every key is held for the whole Engine.Run(n) call and released only after
					// it.
					foreach (KeyCode key in keys) {
						Input.SetKey(key, true);
					}
					Engine.Run(n);
					foreach (KeyCode key in keys) {
						Input.SetKey(key, false);
					}
					return true;
				}
				break;
			case "tilt":
				float x;
				// Invariant culture makes "0.5" parse the same in any locale; only x is set, and y
				// and z become zero.
				if (w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)) {
					Input.SetAcceleration(new Vector3(x, 0f, 0f));
					return true;
				}
				break;
			case "click":
				if (w.Length == 2) {
					Button button = Find<Button>(w[1], output);
					if (button != null) {
						if (button.interactable) {
							button.onClick.Invoke();
						} else {
							output.WriteLine(w[1] + " is not interactable");
						}
					}
					return true;
				}
				break;
			case "toggle":
				if (w.Length == 3 && (w[2] == "on" || w[2] == "off")) {
					Toggle toggle = Find<Toggle>(w[1], output);
					if (toggle != null) {
						toggle.isOn = w[2] == "on";
					}
					return true;
				}
				break;
			case "slide":
				float value;
				if (w.Length == 3 && float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
					Slider slider = Find<Slider>(w[1], output);
					if (slider != null) {
						slider.value = value;
					}
					return true;
				}
				break;
			case "press":
				InputButton input;
				// The button name is matched case-insensitively against InputButton, and its
				// numeric value is what inputDown and inputUp receive.
				if (w.Length == 3 && Enum.TryParse(w[1], true, out input) && int.TryParse(w[2], out n)) {
					InputPanelControl panel = Object.FindObjectOfType<InputPanelControl>();
					// activeInHierarchy also catches a driving panel that exists while it or any
					// parent is switched off.
					if (panel == null || !panel.gameObject.activeInHierarchy) {
						output.WriteLine("no driving buttons on screen");
						return true;
					}
					panel.inputDown((int)input);
					Engine.Run(n);
					panel.inputUp((int)input);
					return true;
				}
				break;
			case "pause":
			case "resume":
				Engine.SendApplicationPause(w[0] == "pause");
				return true;
			case "call":
				if (w.Length >= 4) {
					Call(w, output);
					return true;
				}
				break;
			case "show":
				Show(output);
				return true;
			case "quit":
				return false;
			}
		} catch (Exception e) {
			// Any exception from a command, including a failed argument conversion in Call, is
			// printed, and true keeps the prompt going.
			output.WriteLine("error: " + e);
			return true;
		}
		// Reached only through a break (a known command with the wrong words) or an unknown first
		// word.
		output.WriteLine(HELP);
		return true;
	}

	/// <summary>
	/// Shown: active, and no Animator on the way up has "isEnabled" off.
	/// </summary>
	static bool Visible(Transform t)
	{
		// Animated panels stay active while hidden, so activeInHierarchy alone would count them as
		// shown; the Animator walk catches those.
		if (!t.gameObject.activeInHierarchy) {
			return false;
		}
		for (; t != null; t = t.parent) {
			Animator animator = t.GetComponent<Animator>();
			if (animator != null && !animator.GetBool("isEnabled")) {
				return false;
			}
		}
		return true;
	}

	static T Find<T>(string name, TextWriter output) where T : Component
	{
		// The first visible component with that object name wins; FindObjectsOfType skips inactive
		// objects, so those never match.
		foreach (T c in Object.FindObjectsOfType<T>()) {
			if (c.gameObject.name == name && Visible(c.transform)) {
				return c;
			}
		}
		output.WriteLine("no " + typeof(T).Name + " " + name + " on screen");
		return null;
	}

	/// <summary>
	/// Calls a method of a component of an active object by name, whatever its access (as the
	/// engine's messages do), with the arguments converted to its parameter types.
	/// </summary>
	static void Call(string[] w, TextWriter output)
	{
		GameObject go = GameObject.Find(w[1]);
		if (go == null) {
			output.WriteLine("no active object " + w[1]);
			return;
		}
		Component component = null;
		// The loop does not stop at a match, so with several components of the same type name the
		// last one is used.
		foreach (Component c in go.GetComponents<Component>()) {
			if (c.GetType().Name == w[2]) {
				component = c;
			}
		}
		if (component == null) {
			output.WriteLine(w[1] + " has no " + w[2]);
			return;
		}
		int count = w.Length - 4;
		// Methods match by name and argument count only; the first overload in GetMethods order
		// with that count is taken.
		foreach (MethodInfo m in component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
			ParameterInfo[] ps = m.GetParameters();
			if (m.Name != w[3] || ps.Length != count) {
				continue;
			}
			object[] args = new object[count];
			for (int i = 0; i < count; i++) {
				args[i] = Convert(w[4 + i], ps[i].ParameterType);
			}
			try {
				object result = m.Invoke(component, args);
				if (m.ReturnType != typeof(void)) {
					output.WriteLine("= " + result);
				}
			} catch (TargetInvocationException e) {
				output.WriteLine("error: " + e.InnerException);
			}
			return;
		}
		output.WriteLine(w[2] + " has no method " + w[3] + " taking " + count + " arguments");
	}

	/// <summary>
	/// Enums parse case-insensitively; a Vector3 is "x,y,z" with no spaces, e.g. "1.5,0,-2";
	/// GameObject and Transform are looked up by active object name; anything else goes through
	/// ChangeType with invariant culture.
	/// </summary>
	static object Convert(string s, Type type)
	{
		if (type.IsEnum) {
			return Enum.Parse(type, s, true);
		}
		if (type == typeof(Vector3)) {
			string[] xyz = s.Split(',');
			return new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture), float.Parse(xyz[1], CultureInfo.InvariantCulture), float.Parse(xyz[2], CultureInfo.InvariantCulture));
		}
		if (type == typeof(GameObject)) {
			return GameObject.Find(s);
		}
		if (type == typeof(Transform)) {
			return GameObject.Find(s).transform;
		}
		return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// What a player would see: the scene, the state, credit and level, each shown panel with its
	/// texts and controls, and in a game the player car.
	/// </summary>
	static void Show(TextWriter output)
	{
		output.WriteLine("scene " + Application.loadedLevelName + " | state " + GameData.CURRENT_GAME_STATE
			+ " | credit " + GameData.credit + " | level " + (GameData.currentLevel + 1));
		foreach (GameObject panel in Build.panels) {
			if (panel == null || !Visible(panel.transform)) {
				continue;
			}
			StringBuilder texts = new StringBuilder();
			foreach (Text t in panel.GetComponentsInChildren<Text>()) {
				// Owner(t) == panel keeps a text of a nested listed panel, such as HelpPanel
				// inside InGamePanel, off its parent's line, so each text is printed once.
				if (t.text.Length > 0 && Owner(t.transform) == panel && Visible(t.transform)) {
					texts.Append((texts.Length > 0 ? " | " : " ") + t.text.Replace("\n", " / "));
				}
			}
			StringBuilder controls = new StringBuilder();
			foreach (Selectable c in panel.GetComponentsInChildren<Selectable>()) {
				if (Owner(c.transform) != panel || !Visible(c.transform)) {
					continue;
				}
				controls.Append(" " + c.gameObject.name);
				if (c is Toggle) {
					controls.Append(((Toggle)c).isOn ? "=on" : "=off");
				} else if (c is Slider) {
					// At most two decimals: 0.5 prints "0.5", 1 prints "1", 0.333 prints "0.33".
					controls.Append("=" + ((Slider)c).value.ToString("0.##", CultureInfo.InvariantCulture));
				} else if (!c.interactable) {
					controls.Append("(disabled)");
				}
			}
			output.WriteLine("[" + panel.name + "]" + texts);
			if (controls.Length > 0) {
				output.WriteLine("   controls:" + controls);
			}
		}
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player != null && GameData.GetCurrentScene() == GameScenes.GAME) {
			Vector3 p = player.transform.position;
			// Health is scaled by 100 and truncated, so 0.756 prints 75%; argument 9 is the
			// heading, the y Euler angle.
			output.WriteLine(string.Format(CultureInfo.InvariantCulture, "car: speed {0} {1} | health {2}% | position ({3:0.0}, {4:0.0}, {5:0.0}) heading {9:0} | place {6} | time {7} | distance {8}",
				GameData.GetSpeedString(GameIstatistics.currentSpeed), GameData.CURRENT_METRIC_TYPE == MetricType.MILE ? "mph" : "km/h",
				(int)(player.GetComponent<BaseCarControl>().health * 100), p.x, p.y, p.z, GameIstatistics.racePosition,
				GameData.GetTimeWithMilisString(GameIstatistics.raceTime), GameData.GetDistanceString(GameIstatistics.distance),
				player.transform.eulerAngles.y));
			StringBuilder others = new StringBuilder();
			foreach (BaseCarControl car in Object.FindObjectsOfType<BaseCarControl>()) {
				if (car.carType != CarType.PLAYER) {
					others.Append(string.Format(CultureInfo.InvariantCulture, " {0} ({1:0}, {2:0}) {3}%", car.tag, car.transform.position.x, car.transform.position.z, (int)(car.health * 100)));
				}
			}
			if (others.Length > 0) {
				output.WriteLine("others:" + others);
			}
		}
	}

	/// <summary>
	/// The nearest listed panel at or above t.
	/// </summary>
	static GameObject Owner(Transform t)
	{
		// The walk starts at t itself, so a listed panel owns itself; null when nothing on the
		// chain is in Build.panels.
		for (; t != null; t = t.parent) {
			if (Build.panels.Contains(t.gameObject)) {
				return t.gameObject;
			}
		}
		return null;
	}
}
