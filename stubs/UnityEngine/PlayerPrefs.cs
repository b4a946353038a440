// Stand-in for Unity's UnityEngine.PlayerPrefs, kept as JSON in PlayerPrefs.FilePath (read on first use, written by Save and Application.Quit).
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static string filePath = "PlayerPrefs.json";
		static Store store;

		/// <summary>Host API: the file the prefs live in (relative paths from the working directory); setting it reloads from that file.</summary>
		public static string FilePath
		{
			get { return filePath; }
			set
			{
				filePath = value;
				store = null;
			}
		}

		static Store Data
		{
			get
			{
				if (store == null)
				{
					store = File.Exists(filePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(filePath)) : new Store();
				}
				return store;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Data.Ints.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Data.Strings.TryGetValue(key, out string value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			DeleteKey(key);
			Data.Strings[key] = value;
		}

		public static bool HasKey(string key)
		{
			return Data.Ints.ContainsKey(key) || Data.Strings.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Data.Ints.Remove(key);
			Data.Strings.Remove(key);
		}

		public static void DeleteAll()
		{
			store = new Store();
		}

		public static void Save()
		{
			File.WriteAllText(filePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
		}
	}
}
