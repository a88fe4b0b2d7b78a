// The scenes' root objects, as the game's code names them: for each level that the game loads,
// the objects that GameObject.Find looks up with the scripts that GetComponent takes from them.
// Inspector fields that a script reads at once get blank placeholders (the scenes' art is not here).
using System;
using UnityEngine;

public static class Levels {
	public static void Build(string level) {
		switch (level) {
		case "Pre OP":
			Make("Pre OP", typeof(GlobalVariable), typeof(GetHost));
			break;
		case "OP":
			Camera();
			Make("OP", typeof(MeshRenderer), typeof(OP)).GetComponent<OP>().background = Blank<Texture>(3);
			Make("Initialization", typeof(StringProcess), typeof(Initialization), typeof(GlobalVariable));
			Network();
			break;
		}
	}

	// Creates an object with its scripts: the fields are set before Awake, as a scene's are.
	public static GameObject Make(string name, params Type[] scripts) {
		var obj = new GameObject(name);
		obj.SetActive(false);
		foreach (var type in scripts) {
			var script = obj.AddComponent(type);
			if (script is GlobalVariable)
				((GlobalVariable)script).tSkin = new GUISkin();
		}
		obj.SetActive(true);
		return obj;
	}

	static GameObject Camera() {
		var obj = Make("Main Camera", typeof(Camera), typeof(AudioSource));
		obj.tag = "MainCamera";
		return obj;
	}

	static GameObject Network() {
		return Make("Network", typeof(StringProcess), typeof(UpdateData), typeof(Loading), typeof(TimeCenter));
	}

	static T[] Blank<T>(int count) where T : new() {
		var items = new T[count];
		for (int i = 0; i < count; i++) items[i] = new T();
		return items;
	}
}
