// Stand-in for the Unity engine: Input and Physics, fed by the host through Engine.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	// The pointer is the mouse and also one finger, as on a phone. The state is taken at the
	// start of each frame from what the host set (Engine.SetPointer, Press, Release, PressKey,
	// HoldKey).
	public static class Input {
		internal static Vector2 pointer;
		internal static GameObject under;
		internal static GameObject[] behind = new GameObject[0];
		internal static float wheelNext;
		internal static bool pressed;
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> tapped = new HashSet<KeyCode>();

		static bool down, wasDown, wentDown, wentUp;
		static Vector2 lastPointer;
		static Vector2 moved;
		static float wheel;
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> keysWentDown = new HashSet<KeyCode>();

		internal static void BeginFrame() {
			wasDown = down;
			down = pressed;
			wentDown = down && !wasDown;
			wentUp = !down && wasDown;
			moved = pointer - lastPointer;
			wheel = wheelNext;
			wheelNext = 0;
			lastPointer = pointer;
			HashSet<KeyCode> before = keys;
			keys = new HashSet<KeyCode>(held);
			keys.UnionWith(tapped);
			tapped.Clear();
			keysWentDown = new HashSet<KeyCode>(keys);
			keysWentDown.ExceptWith(before);
		}

		internal static void Clear() {
			pointer = lastPointer = moved = new Vector2(0, 0);
			under = null;
			behind = new GameObject[0];
			wheel = wheelNext = 0;
			pressed = down = wasDown = wentDown = wentUp = false;
			held.Clear();
			tapped.Clear();
			keys = new HashSet<KeyCode>();
			keysWentDown = new HashSet<KeyCode>();
		}

		// Pixels from the bottom left of the screen.
		public static Vector3 mousePosition {
			get { return new Vector3(pointer.x, pointer.y, 0); }
		}

		public static bool GetMouseButton(int button) {
			return button == 0 && down;
		}

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && wentDown;
		}

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && wentUp;
		}

		// One finger while the pointer is down, and in the frame it goes up.
		public static int touchCount {
			get { return down || wentUp ? 1 : 0; }
		}

		public static Touch[] touches {
			get {
				Touch[] all = new Touch[touchCount];
				for (int i = 0; i < all.Length; i++)
					all[i] = GetTouch(i);
				return all;
			}
		}

		public static Touch GetTouch(int index) {
			if (index >= touchCount)
				throw new ArgumentException("Index out of bounds.");
			Touch touch = new Touch();
			touch.fingerId = 0;
			touch.position = pointer;
			touch.deltaPosition = moved;
			touch.deltaTime = Time.deltaTime;
			if (wentDown)
				touch.phase = TouchPhase.Began;
			else if (wentUp)
				touch.phase = TouchPhase.Ended;
			else if (moved.x != 0 || moved.y != 0)
				touch.phase = TouchPhase.Moved;
			else
				touch.phase = TouchPhase.Stationary;
			return touch;
		}

		public static bool anyKeyDown {
			get { return keysWentDown.Count > 0 || wentDown; }
		}

		public static bool GetKeyDown(KeyCode key) {
			return keysWentDown.Contains(key);
		}

		// By key name, as "space".
		public static bool GetKey(string name) {
			KeyCode key;
			return Enum.TryParse(name, true, out key) && keys.Contains(key);
		}

		// The mouse wheel, as the host turns it (Engine.ScrollWheel); there is no stick.
		public static float GetAxis(string axisName) {
			return axisName == "Mouse ScrollWheel" ? wheel : 0;
		}
	}

	// There is no physics world: a ray hits the collider of the object the host put under
	// the pointer (Engine.SetPointer, Engine.Click), if it is active and has an enabled one.
	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			return Raycast(ray, out hitInfo, float.PositiveInfinity);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			GameObject target = Input.under;
			if (target == null || !target.activeInHierarchy)
				return false;
			Collider collider = target.GetComponent<Collider>();
			if (collider == null || !collider.enabled)
				return false;
			hitInfo.collider = collider;
			hitInfo.point = target.transform.position;
			hitInfo.distance = Vector3.Distance(ray.origin, hitInfo.point);
			return true;
		}
	}
}
