// Stand-in for the engine's immediate-mode GUI (not rebuilt): it draws nothing. It keeps what was drawn
// in the frame (windows, and buttons and labels by texture name, with their rects from the top-left
// corner, a window's contents placed relative to it) for the host to print, and gives this frame's
// click to the first button drawn that holds it, as a used event reaches no other.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction (int id);

		public static GUISkin skin;
		public static List<KeyValuePair<string, Rect>> drawn = new List<KeyValuePair<string, Rect>>();
		private static Vector2? click;
		private static Vector2 offset;

		internal static void Begin (Vector2? frameClick)
		{
			drawn.Clear();
			click = frameClick;
		}

		public static bool Button (Rect position, Texture image)
		{
			Rect rect = Draw("button " + image.name, position);
			if (click == null || click.Value.x < rect.x || click.Value.x > rect.x + rect.width || click.Value.y < rect.y || click.Value.y > rect.y + rect.height)
				return false;
			click = null;
			return true;
		}

		public static void Label (Rect position, Texture image)
		{
			Draw("label " + image.name, position);
		}

		public static Rect Window (int id, Rect clientRect, WindowFunction func, string text)
		{
			Draw("window " + id, clientRect);
			offset = new Vector2(clientRect.x, clientRect.y);
			func(id);
			offset = new Vector2(0f, 0f);
			return clientRect;
		}

		private static Rect Draw (string what, Rect position)
		{
			Rect rect = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
			drawn.Add(new KeyValuePair<string, Rect>(what, rect));
			return rect;
		}
	}
}
