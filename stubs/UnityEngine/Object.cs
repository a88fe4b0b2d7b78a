// Stand-in for the Unity engine: Object, Component, Behaviour and the RequireComponent attribute.
using System;

namespace UnityEngine {

	// Everything the engine keeps. Once destroyed it compares equal to null and converts to
	// false, as in Unity.
	public class Object {
		string objectName = "";
		internal bool destroyed;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		// Takes effect at the end of the frame, or t game seconds later.
		public static void Destroy(Object obj) {
			Engine.Destroy(obj, 0);
		}

		public static void Destroy(Object obj, float t) {
			Engine.Destroy(obj, t);
		}

		// A copy of a GameObject (with its components and children) is named "<name>(Clone)".
		public static Object Instantiate(Object original) {
			return Engine.Instantiate(original);
		}

		// Searches the components (and GameObjects) of the active objects in the scene.
		public static Object FindObjectOfType(Type type) {
			Object[] found = Engine.FindObjects(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type) {
			return Engine.FindObjects(type);
		}

		// A field-wise copy, alive.
		internal Object Copy() {
			Object copy = (Object)MemberwiseClone();
			copy.destroyed = false;
			return copy;
		}

		public static implicit operator bool(Object obj) {
			return (object)obj != null && !obj.destroyed;
		}

		public static bool operator ==(Object a, Object b) {
			return Same(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !Same(a, b);
		}

		public override bool Equals(object other) {
			if (other != null && !(other is Object))
				return false;
			return Same(this, (Object)other);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override string ToString() {
			return destroyed ? "null" : name + " (" + GetType().FullName + ")";
		}

		static bool Same(Object a, Object b) {
			if ((object)a == null)
				return (object)b == null || b.destroyed;
			if ((object)b == null)
				return a.destroyed;
			return ReferenceEquals(a, b);
		}
	}

	// A part of a GameObject.
	public class Component : Object {
		internal GameObject owner;

		public GameObject gameObject {
			get { return owner; }
		}

		public Transform transform {
			get { return owner.transform; }
		}

		public override string name {
			get { return (object)owner == null ? base.name : owner.name; }
			set {
				if ((object)owner == null)
					base.name = value;
				else
					owner.name = value;
			}
		}

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public Renderer renderer {
			get { return owner.GetComponent<Renderer>(); }
		}

		public AudioSource audio {
			get { return owner.GetComponent<AudioSource>(); }
		}

		public Camera camera {
			get { return owner.GetComponent<Camera>(); }
		}

		public Collider collider {
			get { return owner.GetComponent<Collider>(); }
		}

		public Component GetComponent(Type type) {
			return owner.GetComponent(type);
		}

		public Component GetComponent(string type) {
			return owner.GetComponent(type);
		}

		public T GetComponent<T>() {
			return owner.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() {
			return owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() {
			return owner.GetComponentsInChildren<T>();
		}

		public void SendMessage(string methodName) {
			owner.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value) {
			owner.SendMessage(methodName, value);
		}
	}

	// A component that can be switched off. A disabled MonoBehaviour gets no Start, Update or OnGUI.
	public class Behaviour : Component {
		public bool enabled { get; set; } = true;
	}

	// Adding a component first adds the components its class requires, if missing.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute {
		internal readonly Type[] types;

		public RequireComponent(Type requiredComponent) {
			types = new Type[] { requiredComponent };
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2) {
			types = new Type[] { requiredComponent, requiredComponent2 };
		}

		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) {
			types = new Type[] { requiredComponent, requiredComponent2, requiredComponent3 };
		}
	}
}
