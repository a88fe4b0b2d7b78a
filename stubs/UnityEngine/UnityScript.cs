// Stand-in for the UnityScript runtime: the helpers the game's converted UnityScript files call.
using System;
using System.Collections;
using System.Globalization;

namespace UnityScript.Lang {

	public static class Extensions {
		public static int get_length(Array a) {
			return a.Length;
		}
	}

	public static class UnityBuiltins {
		public static int parseInt(string value) {
			return int.Parse(value, CultureInfo.InvariantCulture);
		}

		public static int parseInt(int value) {
			return value;
		}

		public static float parseFloat(int value) {
			return value;
		}

		public static float parseFloat(float value) {
			return value;
		}
	}

	public static class UnityRuntimeServices {
		// An enumerator with nothing in it.
		public static readonly IEnumerator EmptyEnumerator = new object[0].GetEnumerator();
	}
}
