// Stand-in for Unity's Input: keys, touches, tilt and mouse as the player or a test sets them; Down/Up hold for the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static Dictionary<KeyCode, int> downFrame = new Dictionary<KeyCode, int>();
		static Dictionary<KeyCode, int> upFrame = new Dictionary<KeyCode, int>();
		static Touch[] touchList = new Touch[0];

		public static Vector3 acceleration { get; set; }
		public static Vector3 mousePosition { get; private set; }
		public static Touch[] touches { get { return (Touch[])touchList.Clone(); } }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch(int index) { return touchList[index]; }

		public static void SetKey(KeyCode key, bool down)
		{
			if (down == held.Contains(key)) return;
			if (down) held.Add(key); else held.Remove(key);
			(down ? downFrame : upFrame)[key] = Time.frameCount + 1;
		}
		public static void SetAcceleration(Vector3 value) { acceleration = value; }
		public static void SetTouches(Touch[] value) { touchList = value ?? new Touch[0]; }
		public static void SetMouse(Vector3 position, bool button0)
		{
			mousePosition = position;
			SetKey(KeyCode.Mouse0, button0);
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { int f; return downFrame.TryGetValue(key, out f) && f == Time.frameCount; }
		public static bool GetKeyUp(KeyCode key) { int f; return upFrame.TryGetValue(key, out f) && f == Time.frameCount; }
		/// <summary>
		/// An unknown key name reads as KeyCode.None and gives false here, unlike Unity, which
		/// throws an ArgumentException.
		/// </summary>
		public static bool GetKey(string name) { return GetKey(Key(name)); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		// Unity's key names: "space", "escape", "return", "up", "a", ...
		static KeyCode Key(string name)
		{
			switch (name)
			{
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "enter": return KeyCode.Return;
			}
			KeyCode k;
			return Enum.TryParse(name, true, out k) ? k : KeyCode.None;
		}

		/// <summary>
		/// The raw value is returned at once, unlike Unity, whose GetAxis smooths toward the keys'
		/// value over time.
		/// </summary>
		public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }
		public static float GetAxisRaw(string axisName)
		{
			if (axisName == "Vertical") return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
			if (axisName == "Horizontal") return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
			// Any other axis name gives 0 here, where Unity throws for an axis that is not set up.
			return 0f;
		}
		static float Axis(KeyCode a, KeyCode b) { return held.Contains(a) || held.Contains(b) ? 1f : 0f; }

		internal static void Reset()
		{
			held.Clear();
			downFrame.Clear();
			upFrame.Clear();
			touchList = new Touch[0];
			acceleration = Vector3.zero;
			mousePosition = Vector3.zero;
		}
	}
}
