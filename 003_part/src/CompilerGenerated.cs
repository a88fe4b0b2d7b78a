using System;
using System.Collections;

/// <summary>
/// The callable types that the UnityScript/Boo compiler generated for the decompiled UpdateData
/// files. Boo treats callables of the same shape as one type; C# does not, hence the adapters.
/// </summary>
public static class CompilerGenerated
{
	/// <summary>
	/// A reply handler that only stores what it parses (backpackSetting, fairySetting, ...).
	/// </summary>
	public delegate void MetaSetting(string meta);

	/// <summary>
	/// A reply handler that Query runs inside its own coroutine.
	/// </summary>
	public delegate IEnumerator MetaRoutine(string meta);

	public sealed class SettingAdapter
	{
		/// <summary>
		/// Turns a void handler into the kind Query takes: it runs the handler and gives null, so
		/// Query yields one frame after it.
		/// </summary>
		public static Func<string, IEnumerator> Adapt(MetaSetting from){
			return (string meta) => { from(meta); return null; };
		}
	}
}
