// Stand-in for the Unity engine: renderers, colliders, cameras, lights, sound and text components, with no renderer or sound.
using System;

namespace UnityEngine {

	public class Renderer : Component {
		Material[] shared = new Material[0];
		// The renderer the materials are its own copies of. Not held as a Renderer field, so a
		// copy made by Instantiate still names the original, and its first use of material makes
		// copies of its own, as in Unity.
		WeakReference copiesOwner;

		public bool enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;

		// This renderer's own material; a blank one if it has none.
		public Material material {
			get {
				MakeOwnCopies();
				return shared[0];
			}
			set {
				MakeOwnCopies();
				shared[0] = value;
			}
		}

		public Material[] materials {
			get {
				MakeOwnCopies();
				return (Material[])shared.Clone();
			}
		}

		void MakeOwnCopies() {
			if (shared.Length == 0)
				shared = new Material[] { new Material() };
			if (copiesOwner != null && ReferenceEquals(copiesOwner.Target, this))
				return;
			Material[] copies = new Material[shared.Length];
			for (int i = 0; i < shared.Length; i++)
				copies[i] = shared[i] == null ? null : new Material(shared[i]);
			shared = copies;
			copiesOwner = new WeakReference(this);
		}
	}

	public class MeshRenderer : Renderer {
	}

	// Nothing is drawn.
	public class LineRenderer : Renderer {
		public void SetPosition(int index, Vector3 position) {
		}

		public void SetWidth(float start, float end) {
		}
	}

	public class MeshFilter : Component {
		Mesh current;

		// A blank mesh if none was given.
		public Mesh mesh {
			get {
				if (current == null)
					current = new Mesh();
				return current;
			}
			set { current = value; }
		}
	}

	// What is under the pointer comes from the host through Physics; this collider is hit when
	// Physics.Raycast reports it.
	public class Collider : Component {
		public bool enabled = true;

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			RaycastHit hit;
			if (enabled && Physics.Raycast(ray, out hit, distance) && hit.collider == this) {
				hitInfo = hit;
				return true;
			}
			hitInfo = new RaycastHit();
			if (enabled && owner.activeInHierarchy && Array.IndexOf(Input.behind, owner) >= 0) {
				hitInfo.collider = this;
				hitInfo.point = owner.transform.position;
				return true;
			}
			return false;
		}
	}

	public class BoxCollider : Collider {
	}

	public class MeshCollider : Collider {
	}

	// No physics is simulated.
	public class Rigidbody : Component {
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
		}
	}

	public enum CameraClearFlags {
		Skybox = 1,
		Depth = 3
	}

	// The camera looks along +z from its position (its rotation is not taken into account).
	public class Camera : Behaviour {
		const float nearClipPlane = 0.3f;
		Rect viewport = new Rect(0, 0, 1, 1);
		float fixedAspect;

		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float farClipPlane = 1000;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (GameObject tagged in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera camera = tagged.GetComponent<Camera>();
					if (camera != null && camera.enabled)
						return camera;
				}
				return null;
			}
		}

		// The part of the screen drawn on, from 0 to 1 each way.
		public Rect rect {
			get { return viewport; }
			set { viewport = value; }
		}

		// The part of the screen drawn on, in pixels.
		public Rect pixelRect {
			get { return new Rect(viewport.x * Screen.width, viewport.y * Screen.height, viewport.width * Screen.width, viewport.height * Screen.height); }
			set { viewport = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}

		// Width over height: the pixel rect's, unless set.
		public float aspect {
			get {
				if (fixedAspect > 0)
					return fixedAspect;
				Rect pixels = pixelRect;
				return pixels.height > 0 ? pixels.width / pixels.height : 1;
			}
			set { fixedAspect = value; }
		}

		// A screen point (pixels, z = distance in front of the camera) in the world.
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Rect pixels = pixelRect;
			float across = pixels.width > 0 ? (position.x - pixels.x) / pixels.width * 2 - 1 : 0;
			float up = pixels.height > 0 ? (position.y - pixels.y) / pixels.height * 2 - 1 : 0;
			float halfHeight = orthographic ? orthographicSize : position.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			Vector3 eye = transform.position;
			return new Vector3(eye.x + across * halfHeight * aspect, eye.y + up * halfHeight, eye.z + position.z);
		}

		// From the near plane through the screen point.
		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if (orthographic)
				return new Ray(near, new Vector3(0, 0, 1));
			Vector3 direction = near - transform.position;
			float length = Vector3.Distance(near, transform.position);
			return new Ray(transform.position, direction / length);
		}
	}

	public class Light : Behaviour {
	}

	// No sound is made. The play position runs on with Time.time while playing.
	public class AudioSource : Behaviour {
		float startTime = -1; // Time.time the position was last taken from, or -1 when stopped
		float position;

		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float pitch = 1;
		public float volume = 1;

		public float time {
			get {
				if (startTime < 0)
					return position;
				return position + Math.Max(0, Time.time - startTime) * pitch;
			}
			set {
				position = value;
				if (startTime >= 0)
					startTime = Math.Max(startTime, Time.time);
			}
		}

		// Plays from the current position.
		public void Play() {
			startTime = Time.time;
		}

		public void PlayDelayed(float delay) {
			startTime = Time.time + delay;
		}

		public void Stop() {
			startTime = -1;
			position = 0;
		}
	}

	public class AudioListener : Behaviour {
	}

	// There are no animation clips, so nothing plays.
	public class Animation : Behaviour {
		public bool Play() {
			return false;
		}
	}

	public class TextMesh : Component {
		public string text;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public Font font;
		public int fontSize;
	}
}
