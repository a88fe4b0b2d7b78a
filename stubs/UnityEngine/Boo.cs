// Stand-in for the Boo runtime: the base classes of Boo's generated iterators, and the runtime helpers the game calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Boo.Lang {

	public abstract class GenericGenerator<T> : IEnumerable<T> {
		public abstract IEnumerator<T> GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
	}

	// MoveNext is the generated state machine: _state 0 is the start, and each Yield records the
	// state to resume in and the value to hand out.
	public abstract class GenericGeneratorEnumerator<T> : IEnumerator<T> {
		protected T _current;
		protected int _state;

		public T Current { get { return _current; } }

		object IEnumerator.Current { get { return _current; } }

		public abstract bool MoveNext();

		public void Reset() {
			throw new NotSupportedException();
		}

		public void Dispose() {
		}

		protected bool Yield(int state, T value) {
			_state = state;
			_current = value;
			return true;
		}

		protected bool YieldDefault(int state) {
			_state = state;
			_current = default(T);
			return true;
		}
	}
}

namespace Boo.Lang.Runtime {

	public static class RuntimeServices {
		public static bool EqualityOperator(object lhs, object rhs) {
			return object.Equals(lhs, rhs);
		}

		public static string op_Addition(string lhs, string rhs) {
			return lhs + rhs;
		}

		public static string op_Addition(string lhs, object rhs) {
			return lhs + rhs;
		}
	}
}
