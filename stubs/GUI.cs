// Stand-in for the engine's immediate-mode GUI and its first UI components (Unity 4.6 API), as
// the scripts call them. Nothing is drawn: the host records what OnGUI asks for (Host.drawn), and a
// button answers true once when the host has tapped its texture (Host.tapped).

namespace UnityEngine {

	public class GUIStyle {
		public int fontSize;
	}

	public class GUILayoutOption { }

	public static class GUI {
		public static void Label(Rect position, string text) => Host.drawn.Add("Label " + text);
		public static bool Button(Rect position, Texture image, GUIStyle style) => Host.Tap(image);
	}

	public static class GUILayout {
		public static void BeginArea(Rect screenRect) { }
		public static void BeginArea(Rect screenRect, GUIStyle style) { }
		public static void EndArea() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }
		public static void Box(Texture image, GUIStyle style, params GUILayoutOption[] options) => Host.drawn.Add("Box " + image.name);
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) => Host.drawn.Add("Box " + text);
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) => Host.Tap(image);
		public static GUILayoutOption Width(float width) => new GUILayoutOption();
		public static GUILayoutOption Height(float height) => new GUILayoutOption();
	}
}

namespace UnityEngine.UI {

	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Sprite sprite;
	}

	public class Slider : Behaviour {
		public float value;
	}

	public class Button : Behaviour { }
}

namespace UnityEngine.EventSystems {

	public class PointerEventData { }

	public interface IPointerDownHandler {
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler {
		void OnPointerUp(PointerEventData eventData);
	}
}
