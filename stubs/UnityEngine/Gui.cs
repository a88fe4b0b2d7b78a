// Stand-in for the Unity engine: immediate-mode GUI, text styles, screen, touches and device info.
using System.Globalization;

namespace UnityEngine {

	// Nothing is drawn. A button returns true once for each click the host puts in
	// Engine.GuiClicks under the button's text; the click is used up then. A text field returns
	// what the host put in Engine.GuiTyped under the field's top-left corner, as given to
	// TextField before GUI.matrix scales it, written "x,y" (for example "535,224"); that entry is
	// used up then too, and the game keeps the text as it keeps any typed text.
	public class GUI {
		public delegate void WindowFunction(int id);

		static Matrix4x4 guiMatrix = IdentityMatrix();

		public static bool changed { get; set; }

		public static Matrix4x4 matrix {
			get { return guiMatrix; }
			set { guiMatrix = value; }
		}

		public static void Label(Rect position, string text, GUIStyle style) {
		}

		public static bool Button(Rect position, string text, GUIStyle style) {
			return Engine.GuiClicks.Remove(text);
		}

		public static string TextField(Rect position, string text, GUIStyle style) {
			string key = position.x.ToString(CultureInfo.InvariantCulture) + "," + position.y.ToString(CultureInfo.InvariantCulture);
			string typed;
			if (!Engine.GuiTyped.TryGetValue(key, out typed))
				return text;
			Engine.GuiTyped.Remove(key);
			if (typed != text)
				changed = true;
			return typed;
		}

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) {
			string result = TextField(position, text, style);
			if (result != null && result.Length > maxLength)
				result = result.Substring(0, maxLength);
			return result;
		}

		// The window's contents run at once; the window does not move.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) {
			func(id);
			return clientRect;
		}

		static Matrix4x4 IdentityMatrix() {
			Matrix4x4 m = new Matrix4x4();
			m.SetTRS(Vector3.zero, Quaternion.identity, Vector3.one);
			return m;
		}
	}

	public class GUIStyle {
		public int fontSize { get; set; }
	}

	public class GUISkin : Object {
		public GUIStyle button = new GUIStyle();
		public GUIStyle label = new GUIStyle();
		public GUIStyle textField = new GUIStyle();
	}

	public class GUIText : Behaviour {
		public string text { get; set; }
	}

	public class Font : Object {
	}

	public enum EventType {
		MouseDown,
		Repaint
	}

	// OnGUI runs once a frame, as the repaint pass.
	public class Event {
		static readonly Event currentEvent = new Event();

		public EventType type = EventType.Repaint;

		public static Event current {
			get { return currentEvent; }
		}
	}

	public enum TextAnchor {
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleCenter
	}

	public enum TextAlignment {
		Center
	}

	public enum KeyCode {
		Space = 32,
		F5 = 286,
		F9 = 290
	}

	public enum TouchPhase {
		Began,
		Moved,
		Stationary,
		Ended
	}

	public struct Touch {
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Screen {
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public static class SystemInfo {
		public static string deviceUniqueIdentifier { get { return "standin-device-0001"; } }
		public static string deviceModel { get { return "UnityStandIn"; } }
		public static string operatingSystem { get { return "UnityStandIn-1.0"; } }
	}
}
