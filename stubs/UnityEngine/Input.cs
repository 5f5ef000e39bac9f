// Stand-in for the Unity engine: Input, set by the start and the tests.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	// Held states are set from outside; Down/Up come from comparing them at the start of each frame.
	public static class Input
	{
		static readonly bool[] mouseHeld = new bool[3], mouseWas = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		static readonly Dictionary<string, bool> buttonHeld = new Dictionary<string, bool>();
		static readonly HashSet<string> buttonWas = new HashSet<string>(), buttonDown = new HashSet<string>(), buttonUp = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static Touch[] touchList = new Touch[0];

		public static Vector3 mousePosition { get; set; }
		public static Vector3 acceleration { get; set; }

		public static void SetMouseButton(int button, bool held) => mouseHeld[button] = held;
		public static bool GetMouseButtonDown(int button) => mouseDown[button];
		public static bool GetMouseButtonUp(int button) => mouseUp[button];

		public static void SetAxis(string axisName, float value) => axes[axisName] = value;
		/// <summary>
		/// An axis that was never set reads 0 here, while Unity throws an ArgumentException for an
		/// axis name that is not set up in its input settings.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

		public static void SetButton(string buttonName, bool held) => buttonHeld[buttonName] = held;
		/// <summary>
		/// An unknown button name gives false here, in GetButtonUp too, while Unity throws an
		/// ArgumentException for a button that is not set up in its input settings.
		/// </summary>
		public static bool GetButtonDown(string buttonName) => buttonDown.Contains(buttonName);
		public static bool GetButtonUp(string buttonName) => buttonUp.Contains(buttonName);
		static bool ButtonHeld(string name) => (buttonHeld.TryGetValue(name, out bool h) && h) || (name == "Fire1" && mouseHeld[0]);

		public static void SetTouches(params Touch[] touches) => touchList = touches ?? new Touch[0];
		public static int touchCount => touchList.Length;
		public static Touch GetTouch(int index) => touchList[index];

		internal static void BeginFrame()
		{
			for (int i = 0; i < mouseHeld.Length; i++)
			{
				mouseDown[i] = mouseHeld[i] && !mouseWas[i];
				mouseUp[i] = !mouseHeld[i] && mouseWas[i];
				mouseWas[i] = mouseHeld[i];
			}
			var names = new HashSet<string>(buttonHeld.Keys) { "Fire1" };
			names.UnionWith(buttonWas);
			buttonDown.Clear();
			buttonUp.Clear();
			foreach (string name in names)
			{
				bool held = ButtonHeld(name), was = buttonWas.Contains(name);
				if (held && !was) buttonDown.Add(name);
				if (!held && was) buttonUp.Add(name);
				if (held) buttonWas.Add(name); else buttonWas.Remove(name);
			}
		}

		internal static void Reset()
		{
			for (int i = 0; i < mouseHeld.Length; i++) mouseHeld[i] = mouseWas[i] = mouseDown[i] = mouseUp[i] = false;
			buttonHeld.Clear();
			buttonWas.Clear();
			buttonDown.Clear();
			buttonUp.Clear();
			axes.Clear();
			touchList = new Touch[0];
			mousePosition = Vector3.zero;
			acceleration = Vector3.zero;
		}
	}
}
