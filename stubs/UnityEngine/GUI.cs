// Stand-in for the Unity engine's immediate-mode GUI: it keeps what was drawn in the last frame
// (text or texture name and screen rect) and answers clicks. GUI y grows downward.
using System.Collections.Generic;

namespace UnityEngine {
	public static class GUI {
		public static GUISkin skin;
		public static Color color = Color.white;
		public static List<(string text, Rect rect)> drawn = new List<(string text, Rect rect)>();
		static List<(Vector2 offset, Rect clip)> groups = new List<(Vector2 offset, Rect clip)>();
		static Vector2 offset;
		static Rect clip;
		
		internal static void BeginFrame() {
			drawn.Clear();
			groups.Clear();
			offset = new Vector2(0f, 0f);
			clip = new Rect(0f, 0f, Screen.width, Screen.height);
		}
		
		public static void BeginGroup(Rect position) {
			Push(position, new Vector2(0f, 0f));
		}
		
		public static void EndGroup() {
			(offset, clip) = groups[groups.Count - 1];
			groups.RemoveAt(groups.Count - 1);
		}
		
		/// <summary>
		/// The returned position is kept inside the content.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) {
			scrollPosition.x = Mathf.Max(0f, Mathf.Min(scrollPosition.x, viewRect.width - position.width));
			scrollPosition.y = Mathf.Max(0f, Mathf.Min(scrollPosition.y, viewRect.height - position.height));
			Push(position, scrollPosition);
			return scrollPosition;
		}
		
		public static void EndScrollView() {
			EndGroup();
		}
		
		static void Push(Rect position, Vector2 scroll) {
			groups.Add((offset, clip));
			Rect area = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
			float left = Mathf.Max(area.x, clip.x), top = Mathf.Max(area.y, clip.y);
			clip = new Rect(left, top, Mathf.Min(area.x + area.width, clip.x + clip.width) - left, Mathf.Min(area.yMax, clip.yMax) - top);
			offset = new Vector2(area.x - scroll.x, area.y - scroll.y);
		}
		
		/// <summary>
		/// Records what is drawn where it shows; true when the mouse went down and came up over it
		/// in this frame's release.
		/// </summary>
		static bool Draw(Rect position, string text) {
			Rect area = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
			if(area.x >= clip.x + clip.width || area.x + area.width <= clip.x || area.y >= clip.yMax || area.yMax <= clip.y) {
				return false;
			}
			drawn.Add((text, area));
			return Input.GetMouseButtonUp(0) && Over(area, Input.mousePosition) && Over(area, Input.downPosition);
		}
		
		static bool Over(Rect area, Vector3 mouse) {
			Vector2 point = new Vector2(mouse.x, Screen.height - mouse.y);
			return area.Contains(point) && clip.Contains(point);
		}
		
		public static bool Button(Rect position, string text, GUIStyle style = null) {
			return Draw(position, text);
		}
		
		public static bool Button(Rect position, Texture image, GUIStyle style) {
			return Draw(position, image.name);
		}
		
		public static void Label(Rect position, string text, GUIStyle style = null) {
			Draw(position, text);
		}
		
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) {
			Draw(position, image.name);
		}
		
		/// <summary>
		/// The text typed in this frame is added to the field's text.
		/// </summary>
		public static string TextField(Rect position, string text) {
			Draw(position, text);
			return text + Input.inputString;
		}
	}
	
	public class GUIStyle {
		public static GUIStyle none = new GUIStyle();
	}
	
	public class GUISkin : Object {
	}
	
	public enum ScaleMode { StretchToFill, ScaleToFit }
}
