// A plain stand-in for the Unity engine, not the engine: the immediate GUI draws nothing and records what
// each call drew for the frame, its text or texture's name, rect and style; that record is the screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle { }

	public struct Drawn
	{
		public string text;
		public Rect rect;
		public GUIStyle style;
	}

	public static class GUI
	{
		public static Color color = new Color(1, 1, 1, 1);
		public static List<Drawn> drawn = new List<Drawn>();
		static bool used;

		internal static void Begin()
		{
			drawn.Clear();
			used = false;
		}

		static void Draw(Rect position, string text, GUIStyle style) { drawn.Add(new Drawn { text = text, rect = position, style = style }); }
		static Vector2 Point(Vector2 screen) { return new Vector2(screen.x, Screen.height - screen.y); }

		// A press of this frame, mouse button 0 down or a touch that began, inside the rect. The first
		// control that takes the press uses it up, as the engine's event is used.
		static bool Pressed(Rect position)
		{
			bool inside = Input.GetMouseButtonDown(0) && position.Contains(Point(Input.mousePosition));
			foreach (Touch t in Input.touches)
				inside |= t.phase == TouchPhase.Began && position.Contains(Point(t.position));
			if (used || !inside) return false;
			return used = true;
		}

		public static bool Button(Rect position, string text) { return Button(position, text, null); }

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Draw(position, text, style);
			return Pressed(position);
		}

		public static void Label(Rect position, string text, GUIStyle style) { Draw(position, text, style); }
		public static void Label(Rect position, Texture image) { Label(position, image, null); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Draw(position, image ? image.name : "", style); }
		public static void DrawTexture(Rect position, Texture image) { Label(position, image, null); }

		// Takes the value at a held press inside the rect.
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Draw(position, "", null);
			Vector2 p = Point(Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition);
			if ((Input.touchCount > 0 || Input.GetMouseButton(0)) && position.Contains(p))
				value = leftValue + (p.x - position.x) / position.width * (rightValue - leftValue);
			return value;
		}

		public static int Toolbar(Rect position, int selected, string[] texts) { return Toolbar(position, selected, texts, null); }

		// The cell pressed, else the index given.
		public static int Toolbar(Rect position, int selected, string[] texts, GUIStyle style)
		{
			float w = position.width / texts.Length;
			for (int i = 0; i < texts.Length; i++)
			{
				var cell = new Rect(position.x + i * w, position.y, w, position.height);
				Draw(cell, texts[i], style);
				if (Pressed(cell)) selected = i;
			}
			return selected;
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Color color;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
}
