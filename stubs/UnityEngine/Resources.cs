// Stand-in for the Unity engine: Resources (blank placeholders for the assets) and PlayerPrefs (kept in a file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine {

	// The game's assets are not here. Art (Texture, Material, AudioClip, Font, Mesh, Shader)
	// loads as a blank object of the type asked for; a prefab (no type, or GameObject) as a blank
	// template GameObject named after the path's last part, with a MeshRenderer (blank
	// Material), a MeshFilter and a MeshCollider, kept out of the scene. Every path loads; the
	// same path and type give the same object.
	public static class Resources {
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		public static Object Load(string path) {
			return Load(path, typeof(GameObject));
		}

		public static Object Load(string path, Type systemTypeInstance) {
			Type type = systemTypeInstance;
			if (type == null || type == typeof(Object))
				type = typeof(GameObject);
			if (type == typeof(Texture))
				type = typeof(Texture2D);
			string key = type.FullName + "|" + path;
			Object asset;
			if (loaded.TryGetValue(key, out asset))
				return asset;
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject)) {
				GameObject template = new GameObject(name, false);
				template.AddComponent<MeshRenderer>().material = new Material();
				template.AddComponent<MeshFilter>();
				template.AddComponent<MeshCollider>();
				asset = template;
			} else if (typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) {
				asset = (Object)Activator.CreateInstance(type);
				asset.name = name;
			} else {
				return null;
			}
			loaded[key] = asset;
			return asset;
		}

		// The prefab template that Load(path) returns, for a test to give it the objects and
		// scripts that the real prefab holds; Instantiate copies them.
		public static GameObject Prefab(string path) {
			return (GameObject)Load(path, typeof(GameObject));
		}

		// A child object of a prefab template, kept out of the scene like the template.
		public static GameObject PrefabChild(GameObject template, string name) {
			GameObject child = new GameObject(name, false);
			child.transform.parent = template.transform;
			return child;
		}

		public static T Load<T>(string path) where T : Object {
			return (T)Load(path, typeof(T));
		}

		public static AsyncOperation UnloadUnusedAssets() {
			return new AsyncOperation();
		}

		internal static void Clear() {
			loaded.Clear();
		}
	}

	// Kept in prefs.json in the folder named by the setting GAME_PREFS (default: game-prefs
	// under the system temp folder), written at each change, so a restart keeps them.
	public static class PlayerPrefs {
		static Dictionary<string, string[]> values; // key: { type, value }
		static string file;

		internal static string Folder {
			get {
				string folder = Environment.GetEnvironmentVariable("GAME_PREFS");
				return string.IsNullOrEmpty(folder) ? Path.Combine(Path.GetTempPath(), "game-prefs") : folder;
			}
		}

		// Read again when GAME_PREFS names another folder.
		static Dictionary<string, string[]> Values {
			get {
				string now = Path.Combine(Folder, "prefs.json");
				if (values == null || now != file) {
					file = now;
					values = File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file)) : new Dictionary<string, string[]>();
				}
				return values;
			}
		}

		static string Get(string key, string type) {
			string[] entry;
			return Values.TryGetValue(key, out entry) && entry[0] == type ? entry[1] : null;
		}

		static void Set(string key, string type, string value) {
			Values[key] = new string[] { type, value };
			Save();
		}

		public static int GetInt(string key) {
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue) {
			string value = Get(key, "int");
			return value == null ? defaultValue : int.Parse(value, CultureInfo.InvariantCulture);
		}

		public static float GetFloat(string key) {
			return GetFloat(key, 0);
		}

		public static float GetFloat(string key, float defaultValue) {
			string value = Get(key, "float");
			return value == null ? defaultValue : float.Parse(value, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key) {
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue) {
			string value = Get(key, "string");
			return value == null ? defaultValue : value;
		}

		public static void SetInt(string key, int value) {
			Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetFloat(string key, float value) {
			Set(key, "float", value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static void SetString(string key, string value) {
			Set(key, "string", value);
		}

		public static bool HasKey(string key) {
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key) {
			if (Values.Remove(key))
				Save();
		}

		public static void DeleteAll() {
			Values.Clear();
			Save();
		}

		public static void Save() {
			Directory.CreateDirectory(Folder);
			File.WriteAllText(Path.Combine(Folder, "prefs.json"), JsonSerializer.Serialize(Values));
		}
	}
}
