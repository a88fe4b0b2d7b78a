// Stand-in for the Unity engine: MonoBehaviour, coroutines and what a coroutine can wait for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	// A game script. Engine sends it its messages (Awake, Main, Start, FixedUpdate, Update,
	// OnGUI, OnDestroy, OnApplicationPause, OnApplicationQuit) and runs its coroutines.
	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		// Runs the routine at once up to its first yield, then each frame as its yields ask.
		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine) {
			return Engine.StartCoroutine(this, routine, null);
		}

		// Calls this script's method of that name (public or not) and runs what it returns.
		// Only these can be stopped by name.
		public Coroutine StartCoroutine(string methodName) {
			return Engine.StartCoroutine(this, methodName, null, false);
		}

		public Coroutine StartCoroutine(string methodName, object value) {
			return Engine.StartCoroutine(this, methodName, value, true);
		}

		public void StopCoroutine(string methodName) {
			Engine.StopCoroutines(this, methodName);
		}

		public void StopCoroutine(Coroutine routine) {
			if (routine != null)
				Engine.StopCoroutine(routine);
		}

		public void StopAllCoroutines() {
			Engine.StopCoroutines(this, null);
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	public class YieldInstruction {
	}

	// An asynchronous engine operation; here it is done at once, so yielding it waits one frame.
	public class AsyncOperation : YieldInstruction {
	}

	// A running coroutine; yielding it waits until it ends.
	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal string methodName;                                  // set when started by name
		internal readonly Stack<IEnumerator> routines = new Stack<IEnumerator>(); // nested IEnumerators yielded directly on top
		internal bool finished;
		internal object waitingFor;                                   // what it last yielded
		internal int readyFrame;                                      // the first frame it may go on in
		internal float readyTime;                                     // for WaitForSeconds, in game time
		internal List<Coroutine> waiters;                             // coroutines that yielded this one

		internal Coroutine() {
		}
	}

	// Waits this many seconds of game time.
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	// Waits until the frame's OnGUI has run.
	public sealed class WaitForEndOfFrame : YieldInstruction {
	}
}
