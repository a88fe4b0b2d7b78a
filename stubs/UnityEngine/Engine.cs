// Stand-in for the Unity engine: the frame loop (Engine, for the host and the tests), Application, Time and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine {

	// The player loop. The host and the tests drive it: they build objects, run frames and say
	// what the player does (pointer, keys, GUI buttons and text).
	//
	// A frame (Step): downloads started before it are finished (so a WWW is done in the frame
	// after the one it was made in, whatever the network takes), input is read, Start runs
	// for scripts that have not started, then FixedUpdate, Update, coroutines waiting for
	// null / WaitForSeconds / WWW, OnGUI, coroutines waiting for WaitForEndOfFrame, the
	// destroys that are due, level loads, and OnApplicationQuit if Application.Quit was called.
	// Game time advances FrameTime each frame.
	public static class Engine {
		public const float FrameTime = 1f / 30;

		// Builds the root objects of the named level; called by LoadLevel and LoadLevelAdditive.
		public static Action<string> LevelLoader;

		// Receives each line of Debug output; standard output when null.
		public static Action<string> LogSink;

		// Texts of the GUI buttons the player clicks; GUI.Button uses them up, and what is left
		// is cleared after OnGUI.
		public static HashSet<string> GuiClicks = new HashSet<string>();

		// Text the player types into GUI text fields (the key is read by GUI.TextField).
		public static Dictionary<string, string> GuiTyped = new Dictionary<string, string>();

		// Set by Application.Quit; RunFrames and RunUntil stop then.
		public static bool Quitting { get; private set; }

		// Frames run since the start or the last Reset.
		public static int FrameCount {
			get { return frame; }
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<WWW> downloads = new List<WWW>();
		internal static string loadedLevelName = "";
		internal static float time;

		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly List<KeyValuePair<string, bool>> levelsToLoad = new List<KeyValuePair<string, bool>>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();
		static int frame;
		static bool inStep;
		static bool atEndOfFrame;
		static bool quitSent;

		// Runs one frame.
		public static void Step() {
			frame++;
			time = (frame - 1) * FrameTime;
			inStep = true;
			try {
				foreach (WWW download in downloads.ToArray())
					download.Finish();
				downloads.Clear();
				Input.BeginFrame();
				foreach (MonoBehaviour behaviour in Behaviours()) {
					if (!behaviour.started && Runs(behaviour)) {
						behaviour.started = true;
						Call(behaviour, "Start");
					}
				}
				Send("FixedUpdate");
				Send("Update");
				RunCoroutines();
				Send("OnGUI");
				GuiClicks.Clear();
				atEndOfFrame = true;
				RunCoroutines();
				atEndOfFrame = false;
				DestroyDue();
				LoadLevels();
				if (Quitting && !quitSent) {
					quitSent = true;
					foreach (MonoBehaviour behaviour in Behaviours()) {
						if (behaviour.gameObject.activeInHierarchy)
							Call(behaviour, "OnApplicationQuit");
					}
				}
			} finally {
				inStep = false;
				atEndOfFrame = false;
			}
		}

		// Runs n frames, fewer if the game quits.
		public static void RunFrames(int n) {
			for (int i = 0; i < n && !Quitting; i++)
				Step();
		}

		// Runs frames until the condition holds (checked before each frame), the game quits or
		// maxFrames have run; returns the condition.
		public static bool RunUntil(Func<bool> condition, int maxFrames) {
			for (int i = 0; i < maxFrames && !Quitting && !condition(); i++)
				Step();
			return condition();
		}

		// Destroys every object (no OnDestroy) and clears coroutines, downloads, input, GUI
		// input, time, the quit flag, the loaded level and the Resources cache. LevelLoader and
		// LogSink stay. Not PlayerPrefs: point GAME_PREFS at a fresh folder or call
		// PlayerPrefs.DeleteAll.
		public static void Reset() {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component component in go.components)
					component.destroyed = true;
			}
			objects.Clear();
			foreach (Coroutine coroutine in coroutines)
				coroutine.finished = true;
			coroutines.Clear();
			doomed.Clear();
			levelsToLoad.Clear();
			downloads.Clear();
			GuiClicks.Clear();
			GuiTyped.Clear();
			Input.Clear();
			Resources.Clear();
			frame = 0;
			time = 0;
			Quitting = false;
			quitSent = false;
			loadedLevelName = "";
		}

		// Does at once what Application.LoadLevel does at the end of a frame (the host uses it
		// for the first scene): destroys the scene's objects, sets loadedLevelName and calls
		// LevelLoader.
		public static void OpenLevel(string name) {
			LoadLevel(name, false);
		}

		// Sends OnApplicationPause(paused) to the scripts of the active objects, as when the
		// app goes to the background and back.
		public static void SendPause(bool paused) {
			foreach (MonoBehaviour behaviour in Behaviours()) {
				if (behaviour.gameObject.activeInHierarchy)
					Call(behaviour, "OnApplicationPause", paused);
			}
		}

		// The pointer (mouse, or one finger) at a screen point in pixels from the bottom left,
		// with the given object under it (null: nothing): Physics.Raycast and that object's
		// Collider.Raycast hit its collider.
		public static void SetPointer(Vector2 screenPosition, GameObject under = null) {
			Input.pointer = screenPosition;
			Input.under = under;
		}

		// What is under the pointer, hit by raycasts; the pointer position stays.
		public static GameObject PointerTarget {
			get { return Input.under; }
			set { Input.under = value; }
		}

		// Objects whose colliders lie behind the one under the pointer (a panel behind its
		// buttons): their own Collider.Raycast hits them too; Physics.Raycast hits the front one.
		public static GameObject[] PointerBehind {
			get { return Input.behind; }
			set { Input.behind = value ?? new GameObject[0]; }
		}

		// The button (finger) goes down, from the next frame on.
		public static void Press() {
			Input.pressed = true;
		}

		// The button (finger) goes up, from the next frame on.
		public static void Release() {
			Input.pressed = false;
		}

		// Puts the object under the pointer, then runs a frame with the button going down and
		// one with it going up.
		public static void Click(GameObject target) {
			Input.under = target;
			Press();
			Step();
			Release();
			Step();
		}

		// The same at a screen point, with nothing under the pointer.
		public static void Click(Vector2 screenPosition) {
			SetPointer(screenPosition);
			Press();
			Step();
			Release();
			Step();
		}

		// The mouse wheel turns by delta in the next frame only.
		public static void ScrollWheel(float delta) {
			Input.wheelNext += delta;
		}

		// The key is down for the next frame only.
		public static void PressKey(KeyCode key) {
			Input.tapped.Add(key);
		}

		// The key is held down from the next frame on, or let go.
		public static void HoldKey(KeyCode key, bool held) {
			if (held)
				Input.held.Add(key);
			else
				Input.held.Remove(key);
		}

		// Objects

		internal static Component AddComponent(GameObject go, Type type) {
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				foreach (Type needed in require.types) {
					if (needed != null && go.GetComponent(needed) == null)
						AddComponent(go, needed);
				}
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.owner = go;
			go.components.Add(component);
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null && go.inScene && go.activeInHierarchy)
				Awake(behaviour);
			return component;
		}

		internal static Type FindComponentType(string name) {
			Type found;
			if (componentTypes.TryGetValue(name, out found))
				return found;
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] types;
				try {
					types = assembly.GetTypes();
				} catch (ReflectionTypeLoadException e) {
					types = e.Types;
				}
				foreach (Type type in types) {
					if (type != null && type.Name == name && typeof(Component).IsAssignableFrom(type) && found == null)
						found = type;
				}
			}
			if (found != null)
				componentTypes[name] = found;
			return found;
		}

		static void Awake(MonoBehaviour behaviour) {
			if (behaviour.awoken)
				return;
			behaviour.awoken = true;
			Call(behaviour, "Awake");
			Call(behaviour, "Main");
			Call(behaviour, "OnEnable");
		}

		internal static void AwakeTree(GameObject go) {
			if (!go.inScene || !go.activeInHierarchy)
				return;
			foreach (Component component in go.components.ToArray()) {
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null && !behaviour.destroyed)
					Awake(behaviour);
			}
			foreach (Transform child in go.transform.children.ToArray())
				AwakeTree(child.owner);
		}

		internal static void StopTreeCoroutines(GameObject go) {
			foreach (Component component in go.components) {
				MonoBehaviour behaviour = component as MonoBehaviour;
				if (behaviour != null)
					StopCoroutines(behaviour, null);
			}
			foreach (Transform child in go.transform.children)
				StopTreeCoroutines(child.owner);
		}

		internal static Object Instantiate(Object original) {
			if ((object)original == null)
				throw new ArgumentException("The thing you want to instantiate is null.");
			Component component = original as Component;
			GameObject source = component != null ? component.owner : original as GameObject;
			if (source == null) {
				Object copy = original.Copy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(source, null, copies);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in copies) {
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields((Component)pair.Key, (Component)pair.Value, copies);
			}
			AwakeTree(root);
			return component != null ? copies[component] : root;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> copies) {
			GameObject copy = new GameObject(source.name, true);
			copies[source] = copy;
			copies[source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.layer = source.layer;
			if (!source.activeSelf)
				copy.SetActive(false);
			Transform from = source.transform;
			Transform to = copy.transform;
			to.localPosition = from.localPosition;
			to.localEulerAngles = from.localEulerAngles;
			to.localScale = from.localScale;
			if ((object)parent != null) {
				to.parentTransform = parent;
				parent.children.Add(to);
			}
			foreach (Component component in source.components) {
				if (component is Transform)
					continue;
				Component made = (Component)Activator.CreateInstance(component.GetType(), true);
				made.owner = copy;
				copy.components.Add(made);
				copies[component] = made;
			}
			foreach (Transform child in from.children)
				CopyTree(child.owner, to, copies);
			return copy;
		}

		// Copies the fields the component's own classes declare (of a script, only the public
		// ones that Unity serializes; the rest start fresh); references to objects of the copied
		// tree point to their copies, and each copy has its own arrays and lists, as in Unity.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> copies) {
			bool script = from is MonoBehaviour;
			for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType) {
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (script && (!field.IsPublic || field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType)))
						continue;
					field.SetValue(to, CopyValue(field.GetValue(from), copies));
				}
			}
			Behaviour behaviour = from as Behaviour;
			if (behaviour != null)
				((Behaviour)to).enabled = behaviour.enabled;
		}

		static object CopyValue(object value, Dictionary<Object, Object> copies) {
			Object reference = value as Object;
			Object mapped;
			if ((object)reference != null && copies.TryGetValue(reference, out mapped))
				return mapped;
			Array array = value as Array;
			if (array != null && array.Rank == 1) {
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), copies), i);
				return copy;
			}
			if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
					list.Add(CopyValue(item, copies));
				return list;
			}
			return value;
		}

		internal static Object[] FindObjects(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in objects) {
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component component in go.components) {
					if (type.IsInstanceOfType(component))
						found.Add(component);
				}
			}
			return found.ToArray();
		}

		internal static void Destroy(Object obj, float delay) {
			if ((object)obj != null && !obj.destroyed)
				doomed.Add(new KeyValuePair<Object, float>(obj, time + delay));
		}

		static void DestroyDue() {
			KeyValuePair<Object, float>[] entries = doomed.ToArray();
			doomed.Clear();
			foreach (KeyValuePair<Object, float> entry in entries) {
				if (entry.Value <= time + 0.0001f)
					DestroyNow(entry.Key);
				else
					doomed.Add(entry);
			}
		}

		static void DestroyNow(Object obj) {
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null) {
				Transform parent = go.transform.parentTransform;
				if ((object)parent != null)
					parent.children.Remove(go.transform);
				DestroyTree(go);
			} else if (component is Transform) {
				Debug.LogError("Destroying the transform component is not permitted.");
			} else if (component != null) {
				component.owner.components.Remove(component);
				DestroyComponent(component);
			} else {
				obj.destroyed = true;
			}
		}

		static void DestroyTree(GameObject go) {
			foreach (Component component in go.components.ToArray())
				DestroyComponent(component);
			go.destroyed = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children.ToArray())
				DestroyTree(child.owner);
		}

		static void DestroyComponent(Component component) {
			MonoBehaviour behaviour = component as MonoBehaviour;
			if (behaviour != null) {
				StopCoroutines(behaviour, null);
				if (behaviour.awoken) {
					Call(behaviour, "OnDisable");
					Call(behaviour, "OnDestroy");
				}
			}
			component.destroyed = true;
		}

		// Levels

		internal static void Quit() {
			Quitting = true;
		}

		internal static void QueueLevel(string name, bool additive) {
			levelsToLoad.Add(new KeyValuePair<string, bool>(name, additive));
		}

		static void LoadLevels() {
			while (levelsToLoad.Count > 0) {
				KeyValuePair<string, bool> level = levelsToLoad[0];
				levelsToLoad.RemoveAt(0);
				LoadLevel(level.Key, level.Value);
			}
		}

		static void LoadLevel(string name, bool additive) {
			if (!additive) {
				foreach (GameObject go in objects.ToArray()) {
					if (!go.destroyed && (object)go.transform.parentTransform == null)
						DestroyNow(go);
				}
				loadedLevelName = name;
			}
			if (LevelLoader == null)
				return;
			try {
				LevelLoader(name);
			} catch (Exception e) {
				LogException(e);
			}
		}

		// Messages

		static List<MonoBehaviour> Behaviours() {
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject go in objects) {
				foreach (Component component in go.components) {
					MonoBehaviour behaviour = component as MonoBehaviour;
					if (behaviour != null)
						found.Add(behaviour);
				}
			}
			return found;
		}

		static bool Runs(MonoBehaviour behaviour) {
			return !behaviour.destroyed && behaviour.enabled && behaviour.awoken && behaviour.gameObject.activeInHierarchy;
		}

		static void Send(string message) {
			foreach (MonoBehaviour behaviour in Behaviours()) {
				if (behaviour.started && Runs(behaviour))
					Call(behaviour, message);
			}
		}

		static void Call(MonoBehaviour behaviour, string message) {
			MethodInfo method = FindMethod(behaviour.GetType(), message, 0);
			if (method != null)
				Invoke(behaviour, method, null);
		}

		static void Call(MonoBehaviour behaviour, string message, object value) {
			MethodInfo method = FindMethod(behaviour.GetType(), message, 1);
			if (method != null)
				Invoke(behaviour, method, value);
		}

		internal static void SendMessage(GameObject go, string message, object value, bool withValue) {
			bool received = false;
			if (go.activeInHierarchy) {
				foreach (Component component in go.components.ToArray()) {
					MonoBehaviour behaviour = component as MonoBehaviour;
					MethodInfo method = behaviour == null ? null : FindMethod(behaviour.GetType(), message, withValue ? 1 : 0);
					if (method != null) {
						received = true;
						Invoke(behaviour, method, value);
					}
				}
			}
			if (!received)
				Debug.LogError("SendMessage " + message + " has no receiver!");
		}

		// The script's method of that name (public or not, its own or inherited) taking that
		// many values; one taking none will also do for one value.
		static MethodInfo FindMethod(Type type, string name, int values) {
			(Type, string, int) key = (type, name, values);
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			found = FindDeclared(type, name, values);
			if (found == null && values == 1)
				found = FindDeclared(type, name, 0);
			methods[key] = found;
			return found;
		}

		static MethodInfo FindDeclared(Type type, string name, int values) {
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (method.Name == name && !method.IsGenericMethodDefinition && method.GetParameters().Length == values)
						return method;
				}
			}
			return null;
		}

		// Calls the method; an IEnumerator result runs as a coroutine of the script, an
		// exception is logged and the frame goes on.
		static object Invoke(MonoBehaviour behaviour, MethodInfo method, object value) {
			try {
				ParameterInfo[] parameters = method.GetParameters();
				object[] values = parameters.Length == 0 ? null : new object[] { Fit(value, parameters[0].ParameterType) };
				object result = method.Invoke(behaviour, values);
				IEnumerator routine = result as IEnumerator;
				if (routine != null)
					return StartCoroutine(behaviour, routine, method.Name);
				return result;
			} catch (TargetInvocationException e) {
				LogException(e.InnerException ?? e);
			} catch (Exception e) {
				LogException(e);
			}
			return null;
		}

		static object Fit(object value, Type type) {
			if (value == null || type.IsInstanceOfType(value))
				return value;
			if (type.IsEnum)
				return Enum.ToObject(type, value);
			return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		// Coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName) {
			if (routine == null)
				return null;
			if ((object)owner.owner != null && !owner.owner.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine();
			coroutine.owner = owner;
			coroutine.methodName = methodName;
			coroutine.routines.Push(routine);
			coroutines.Add(coroutine);
			Advance(coroutine);
			return coroutine;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, object value, bool withValue) {
			MethodInfo method = FindMethod(owner.GetType(), methodName, withValue ? 1 : 0);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Invoke(owner, method, value) as Coroutine;
		}

		internal static void StopCoroutine(Coroutine coroutine) {
			coroutine.finished = true;
			coroutine.routines.Clear();
		}

		// The owner's coroutines started with that method name; all of them when it is null.
		internal static void StopCoroutines(MonoBehaviour owner, string methodName) {
			foreach (Coroutine coroutine in coroutines) {
				if (ReferenceEquals(coroutine.owner, owner) && (methodName == null || coroutine.methodName == methodName))
					StopCoroutine(coroutine);
			}
		}

		static void RunCoroutines() {
			foreach (Coroutine coroutine in coroutines.ToArray()) {
				if (coroutine.finished || frame < coroutine.readyFrame)
					continue;
				object waitingFor = coroutine.waitingFor;
				bool ready;
				if (waitingFor is WaitForEndOfFrame)
					ready = atEndOfFrame;
				else if (atEndOfFrame || waitingFor is Coroutine)
					ready = false;
				else if (waitingFor is WaitForSeconds)
					ready = time + 0.0001f >= coroutine.readyTime;
				else if (waitingFor is WWW)
					ready = ((WWW)waitingFor).isDone;
				else
					ready = true;
				if (ready)
					Advance(coroutine);
			}
			coroutines.RemoveAll(IsFinished);
		}

		static bool IsFinished(Coroutine coroutine) {
			return coroutine.finished;
		}

		// Runs the coroutine to its next yield. An IEnumerator yielded runs inside it; a
		// Coroutine yielded resumes this one when it ends.
		static void Advance(Coroutine coroutine) {
			while (!coroutine.finished) {
				IEnumerator routine = coroutine.routines.Peek();
				bool more;
				try {
					more = routine.MoveNext();
				} catch (Exception e) {
					LogException(e);
					Finish(coroutine);
					return;
				}
				if (coroutine.finished)
					return;
				if (!more) {
					coroutine.routines.Pop();
					if (coroutine.routines.Count == 0) {
						Finish(coroutine);
						return;
					}
					continue;
				}
				object yielded = routine.Current;
				IEnumerator nested = yielded as IEnumerator;
				if (nested != null) {
					coroutine.routines.Push(nested);
					continue;
				}
				Coroutine other = yielded as Coroutine;
				if (other != null && other.finished)
					yielded = null;
				else if (other != null)
					(other.waiters ?? (other.waiters = new List<Coroutine>())).Add(coroutine);
				coroutine.waitingFor = yielded;
				coroutine.readyFrame = yielded is WaitForEndOfFrame && inStep && !atEndOfFrame ? frame : frame + 1;
				WaitForSeconds wait = yielded as WaitForSeconds;
				if (wait != null)
					coroutine.readyTime = time + wait.seconds;
				return;
			}
		}

		// Ending (not stopping) a coroutine resumes those that yielded it.
		static void Finish(Coroutine coroutine) {
			coroutine.finished = true;
			coroutine.routines.Clear();
			List<Coroutine> waiters = coroutine.waiters;
			coroutine.waiters = null;
			if (waiters == null)
				return;
			foreach (Coroutine waiter in waiters) {
				if (!waiter.finished && waiter.waitingFor == coroutine) {
					waiter.waitingFor = null;
					Advance(waiter);
				}
			}
		}

		// Logging

		internal static void Write(string line) {
			if (LogSink != null)
				LogSink(line);
			else
				Console.WriteLine(line);
		}

		internal static void LogException(Exception e) {
			Debug.LogError(e.ToString());
		}
	}

	public static class Application {
		public static bool runInBackground { get; set; }

		// This is the player, not the editor.
		public static bool isEditor {
			get { return false; }
		}

		// A folder beside the PlayerPrefs file.
		public static string dataPath {
			get { return System.IO.Path.Combine(PlayerPrefs.Folder, "data"); }
		}

		// The writable folder that holds the PlayerPrefs file.
		public static string persistentDataPath {
			get { return PlayerPrefs.Folder; }
		}

		// The last level loaded by LoadLevel (not LoadLevelAdditive).
		public static string loadedLevelName {
			get { return Engine.loadedLevelName; }
		}

		// At the end of the frame the scene's objects are destroyed and the level's are built.
		public static void LoadLevel(string name) {
			Engine.QueueLevel(name, false);
		}

		// At the end of the frame the level's objects are built beside the scene's.
		public static void LoadLevelAdditive(string name) {
			Engine.QueueLevel(name, true);
		}

		public static void Quit() {
			Engine.Quit();
		}

		// There is no browser: the address is logged.
		public static void OpenURL(string url) {
			Debug.Log("OpenURL: " + url);
		}
	}

	// Game time: FrameTime a frame, one fixed step a frame.
	public static class Time {
		public static float time {
			get { return Engine.time; }
		}

		public static float deltaTime {
			get { return Engine.FrameTime; }
		}

		public static float fixedTime {
			get { return Engine.time; }
		}

		public static float fixedDeltaTime {
			get { return Engine.FrameTime; }
		}
	}

	// Writes to Engine.LogSink, or standard output.
	public static class Debug {
		public static void Log(object message) {
			Engine.Write(Text(message));
		}

		public static void LogWarning(object message) {
			Engine.Write("Warning: " + Text(message));
		}

		public static void LogError(object message) {
			Engine.Write("Error: " + Text(message));
		}

		static string Text(object message) {
			return message == null ? "Null" : message.ToString();
		}
	}
}
