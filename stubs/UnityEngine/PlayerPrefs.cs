// Stand-in for Unity's PlayerPrefs: kept in PlayerPrefs.txt under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	/// <summary>
	/// Only int and float values are kept here; Unity's string values (GetString, SetString) are
	/// absent.
	/// </summary>
	public static class PlayerPrefs {
		class Store {
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
		}

		static Store store;

		static string FilePath { get { return string.IsNullOrEmpty(Application.persistentDataPath) ? null : Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		// Read from the file on first use after the path is set (and after Host.Reset).
		static Store Prefs {
			get {
				if (store == null) {
					string file = FilePath;
					store = file != null && File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
				}
				return store;
			}
		}

		internal static void Unload() { store = null; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return Prefs.Ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { Remove(key); Prefs.Ints[key] = value; }
		/// <summary>
		/// No default-value overload exists here, unlike Unity's GetFloat(key, defaultValue); a
		/// missing key always gives 0.
		/// </summary>
		public static float GetFloat(string key) { float v; return Prefs.Floats.TryGetValue(key, out v) ? v : 0f; }
		public static void SetFloat(string key, float value) { Remove(key); Prefs.Floats[key] = value; }
		public static bool HasKey(string key) { return Prefs.Ints.ContainsKey(key) || Prefs.Floats.ContainsKey(key); }

		static void Remove(string key) {
			Prefs.Ints.Remove(key);
			Prefs.Floats.Remove(key);
		}

		public static void Save() {
			string file = FilePath;
			if (file == null || store == null) return;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(file, JsonSerializer.Serialize(store, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
