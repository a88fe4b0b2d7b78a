// Stand-in for the Unity engine: GameObject and Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	// An object of the scene: a name, a tag, a layer, an active flag, a Transform and components.
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene; // false for the templates that Resources.Load returns
		bool selfActive = true;
		string objectTag = "Untagged";
		Transform ownTransform;

		/// <summary>
		/// The layer is a plain field that takes any int in this stub, unlike Unity, which only
		/// accepts 0 to 31 and logs an error for anything else.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") {
		}

		public GameObject(string name) : this(name, true) {
		}

		public GameObject(string name, params Type[] components) : this(name, true) {
			foreach (Type type in components)
				AddComponent(type);
		}

		internal GameObject(string name, bool inScene) {
			this.name = name;
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
			this.inScene = inScene;
			if (inScene)
				Engine.objects.Add(this);
		}

		public Transform transform {
			get { return ownTransform; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public string tag {
			get { return objectTag; }
			// Any string is kept as the tag in this stub, unlike Unity, which throws when the tag
			// is not defined in the project's tag list.
			set { objectTag = value; }
		}

		public bool activeSelf {
			get { return selfActive; }
		}

		// Active, and so are all its parents.
		public bool activeInHierarchy {
			get {
				Transform parent = ownTransform.parentTransform;
				return selfActive && ((object)parent == null || parent.owner.activeInHierarchy);
			}
		}

		// Turning an object on awakes its new components; turning it off stops their coroutines.
		public void SetActive(bool value) {
			if (value == selfActive)
				return;
			selfActive = value;
			if (value)
				Engine.AwakeTree(this);
			else
				Engine.StopTreeCoroutines(this);
		}

		public Renderer renderer {
			get { return GetComponent<Renderer>(); }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource>(); }
		}

		public Camera camera {
			get { return GetComponent<Camera>(); }
		}

		public Light light {
			get { return GetComponent<Light>(); }
		}

		public GUIText guiText {
			get { return GetComponent<GUIText>(); }
		}

		public Animation animation {
			get { return GetComponent<Animation>(); }
		}

		public Component AddComponent(Type componentType) {
			return Engine.AddComponent(this, componentType);
		}

		// By class name, as UnityScript code does.
		public Component AddComponent(string className) {
			Type type = Engine.FindComponentType(className);
			if (type == null) {
				Debug.LogError("AddComponent: class '" + className + "' not found");
				return null;
			}
			return AddComponent(type);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type) {
			foreach (Component component in components) {
				if (type.IsInstanceOfType(component))
					return component;
			}
			return null;
		}

		// By class name (the class or one of its bases).
		public Component GetComponent(string type) {
			foreach (Component component in components) {
				for (Type t = component.GetType(); t != null; t = t.BaseType) {
					if (t.Name == type)
						return component;
				}
			}
			return null;
		}

		public T GetComponent<T>() {
			return (T)(object)GetComponent(typeof(T));
		}

		// This object's or its children's, depth first; active objects only.
		public T GetComponentInChildren<T>() {
			List<Component> found = new List<Component>();
			Collect(typeof(T), found, true);
			return found.Count > 0 ? (T)(object)found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() {
			List<Component> found = new List<Component>();
			Collect(typeof(T), found, false);
			T[] result = new T[found.Count];
			for (int i = 0; i < result.Length; i++)
				result[i] = (T)(object)found[i];
			return result;
		}

		void Collect(Type type, List<Component> found, bool firstOnly) {
			if (!activeInHierarchy)
				return;
			foreach (Component component in components) {
				if (type.IsInstanceOfType(component)) {
					found.Add(component);
					if (firstOnly)
						return;
				}
			}
			foreach (Transform child in ownTransform.children) {
				child.owner.Collect(type, found, firstOnly);
				if (firstOnly && found.Count > 0)
					return;
			}
		}

		// Calls the method on every MonoBehaviour of this object that has one; an IEnumerator
		// method runs as a coroutine.
		public void SendMessage(string methodName) {
			Engine.SendMessage(this, methodName, null, false);
		}

		public void SendMessage(string methodName, object value) {
			Engine.SendMessage(this, methodName, value, true);
		}

		// An active object by name, or by path ("Parent/Child"; "/Root/Child" starts at a root).
		public static GameObject Find(string name) {
			bool fromRoot = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject candidate in Engine.objects) {
				if (candidate.name != parts[parts.Length - 1] || !candidate.activeInHierarchy)
					continue;
				Transform at = candidate.ownTransform;
				int i = parts.Length - 2;
				while (i >= 0 && (object)at.parentTransform != null && at.parentTransform.owner.name == parts[i]) {
					at = at.parentTransform;
					i--;
				}
				if (i < 0 && (!fromRoot || (object)at.parentTransform == null))
					return candidate;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject candidate in Engine.objects) {
				if (candidate.objectTag == tag && candidate.activeInHierarchy)
					found.Add(candidate);
			}
			return found.ToArray();
		}
	}

	// Place, turn (Euler angles in degrees, applied z, then x, then y) and size, each relative
	// to the parent.
	public class Transform : Component {
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localEulerAngles { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		// Setting the parent keeps the object where it is in the world, as in Unity.
		public Transform parent {
			get { return parentTransform; }
			set {
				if ((object)value == (object)parentTransform)
					return;
				Vector3 worldPosition = position;
				Vector3 worldScale = lossyScale;
				Vector3 worldTurn = worldEulerAngles;
				if ((object)parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if ((object)value != null)
					value.children.Add(this);
				position = worldPosition;
				Vector3 parentScale = (object)value == null ? new Vector3(1, 1, 1) : value.lossyScale;
				localScale = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
				localEulerAngles = (object)value == null ? worldTurn : worldTurn - value.worldEulerAngles;
			}
		}

		public Transform root {
			get {
				Transform at = this;
				while ((object)at.parentTransform != null)
					at = at.parentTransform;
				return at;
			}
		}

		public Vector3 position {
			get { return (object)parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = (object)parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Matrix4x4 worldToLocalMatrix {
			get {
				Vector3 origin = InverseTransformPoint(new Vector3(0, 0, 0));
				Vector3 x = InverseTransformPoint(new Vector3(1, 0, 0)) - origin;
				Vector3 y = InverseTransformPoint(new Vector3(0, 1, 0)) - origin;
				Vector3 z = InverseTransformPoint(new Vector3(0, 0, 1)) - origin;
				Matrix4x4 m = new Matrix4x4();
				m.m00 = x.x; m.m01 = y.x; m.m02 = z.x; m.m03 = origin.x;
				m.m10 = x.y; m.m11 = y.y; m.m12 = z.y; m.m13 = origin.y;
				m.m20 = x.z; m.m21 = y.z; m.m22 = z.z; m.m23 = origin.z;
				m.m33 = 1;
				return m;
			}
		}

		// A child by name, or by path ("Child/Grandchild"), active or not.
		public Transform Find(string name) {
			Transform at = this;
			foreach (string part in name.Split('/')) {
				Transform next = null;
				foreach (Transform child in at.children) {
					if (child.name == part) {
						next = child;
						break;
					}
				}
				if ((object)next == null)
					return null;
				at = next;
			}
			return at;
		}

		internal Vector3 lossyScale {
			get {
				Vector3 scale = localScale;
				return (object)parentTransform == null ? scale : Vector3.Scale(scale, parentTransform.lossyScale);
			}
		}

		// Exact for turns about one axis, which is how the game turns things.
		internal Vector3 worldEulerAngles {
			get { return (object)parentTransform == null ? localEulerAngles : localEulerAngles + parentTransform.worldEulerAngles; }
		}

		internal Vector3 TransformPoint(Vector3 point) {
			Vector3 p = Turn(Vector3.Scale(point, localScale), localEulerAngles, false) + localPosition;
			return (object)parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		internal Vector3 InverseTransformPoint(Vector3 point) {
			Vector3 p = ((object)parentTransform == null ? point : parentTransform.InverseTransformPoint(point)) - localPosition;
			p = Turn(p, localEulerAngles, true);
			return new Vector3(Divide(p.x, localScale.x), Divide(p.y, localScale.y), Divide(p.z, localScale.z));
		}

		static float Divide(float a, float b) {
			return b == 0 ? 0 : a / b;
		}

		static Vector3 Turn(Vector3 v, Vector3 euler, bool back) {
			if (back)
				return TurnAbout(2, TurnAbout(0, TurnAbout(1, v, -euler.y), -euler.x), -euler.z);
			return TurnAbout(1, TurnAbout(0, TurnAbout(2, v, euler.z), euler.x), euler.y);
		}

		static Vector3 TurnAbout(int axis, Vector3 v, float degrees) {
			if (degrees == 0)
				return v;
			double radians = degrees * Math.PI / 180;
			float c = (float)Math.Cos(radians);
			float s = (float)Math.Sin(radians);
			if (axis == 0)
				return new Vector3(v.x, v.y * c - v.z * s, v.y * s + v.z * c);
			if (axis == 1)
				return new Vector3(v.x * c + v.z * s, v.y, v.z * c - v.x * s);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}
	}
}
