using UnityEngine;

namespace Game.Tests
{
	// The prefabs that several jobs instantiate, built as the prefab holds them (the scenes'
	// assets are not here): Instantiate(Resources.Load(path)) then copies these templates.
	public static class Prefabs
	{
		// "Prefab/Common/ErrorMessage": the message text with its shadow text "ErrorMessageBase".
		public static void ErrorMessage()
		{
			var template = Resources.Prefab("Prefab/Common/ErrorMessage");
			if (template.GetComponent<errorMessage>()) return;
			template.AddComponent<errorMessage>();
			var shadow = Resources.PrefabChild(template, "ErrorMessageBase");
			shadow.AddComponent<TextMesh>();
			shadow.AddComponent<MeshRenderer>().material = new Material();
		}

		public static string Message()
		{
			var obj = GameObject.Find("ErrorMessage");
			return obj ? obj.GetComponent<errorMessage>().message : null;
		}
	}
}
