// Stand-in for Unity's Resources: text files from Resources.root, blank audio clips, and the prefabs the player registered.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's built assets, text is read from files under root, trying each extension in
	/// turn. Audio clips are cached blanks, and only registered prefabs load.
	/// </summary>
	public static class Resources
	{
		public static string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
		static readonly string[] textExtensions = { ".txt", ".csv", ".json", ".bytes" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			GameObject prefab;
			if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && prefabs.TryGetValue(path, out prefab)) return prefab;
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in textExtensions)
				{
					string file = Path.Combine(root, path + ext);
					if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
				}
			if (systemTypeInstance == typeof(AudioClip))
			{
				AudioClip clip;
				if (!clips.TryGetValue(path, out clip)) clips[path] = clip = new AudioClip(path);
				return clip;
			}
			return null;
		}
	}
}
