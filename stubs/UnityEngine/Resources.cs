// Stand-in for Unity's Resources and TextAsset: text assets come from Assets/Resources/<path>.<any extension>,
// prefabs are those the host registered (Host.RegisterPrefab).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
	public class TextAsset : Object {
		byte[] data;
		internal TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	public static class Resources {
		static string Folder { get { return Path.Combine(Application.dataPath, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance) {
			GameObject prefab;
			if (Host.prefabs.TryGetValue(path, out prefab) && systemTypeInstance.IsAssignableFrom(typeof(GameObject))) return prefab;
			string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir))
				if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(path)) return Read(file);
			return null;
		}

		public static Object[] LoadAll(string path) {
			List<Object> list = new List<Object>();
			string dir = Path.Combine(Folder, path);
			if (Directory.Exists(dir)) {
				string[] files = Directory.GetFiles(dir);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files) list.Add(Read(file));
			}
			return list.ToArray();
		}

		static TextAsset Read(string file) { return new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file)); }

		/// <summary>
		/// Does nothing and returns void here, while Unity unloads assets that are no longer
		/// referenced and returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() {}
	}
}
