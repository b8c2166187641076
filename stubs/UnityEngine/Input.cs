// A plain stand-in for the Unity engine, not the engine: the mouse and touches that the scripts read, with
// setters for the host. A press lasts the frame it is made in.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary }

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool[] held = new bool[3], down = new bool[3];
		public static List<Touch> touches = new List<Touch>();
		public static HashSet<string> buttons = new HashSet<string>();

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }

		// The host's press of a mouse button at a screen point (y from the bottom), held until Release.
		public static void Press(float x, float y, int button = 0)
		{
			mousePosition = new Vector3(x, y);
			held[button] = down[button] = true;
		}

		public static void Release() { held = new bool[3]; }

		internal static void EndFrame()
		{
			down = new bool[3];
			for (int i = 0; i < touches.Count; i++)
				if (touches[i].phase == TouchPhase.Began) touches[i] = new Touch { position = touches[i].position, phase = TouchPhase.Stationary };
		}

		internal static void Reset()
		{
			mousePosition = Vector3.zero;
			held = new bool[3];
			down = new bool[3];
			touches.Clear();
			buttons.Clear();
		}
	}
}
