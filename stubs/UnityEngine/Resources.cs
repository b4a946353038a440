// Stand-in for Unity's UnityEngine.Resources and the asset types it hands out (TextAsset, Texture2D, AudioClip).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] TextExtensions = { ".txt", ".json", ".bytes" };

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		/// <summary>A TextAsset from the output's Resources folder; a GameObject prefab, AudioClip or Texture2D is a blank placeholder
		/// named after the path's last segment (the art is not here); anything else is null.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string name = Path.GetFileName(path);
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				foreach (string extension in TextExtensions)
				{
					string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
					if (File.Exists(file))
					{
						return new TextAsset(File.ReadAllText(file)) { name = name };
					}
				}
			}
			if (systemTypeInstance == typeof(GameObject))
			{
				return new GameObject(name, true);
			}
			if (systemTypeInstance == typeof(AudioClip) || systemTypeInstance == typeof(Texture2D))
			{
				var placeholder = (Object)Activator.CreateInstance(systemTypeInstance);
				placeholder.name = name;
				return placeholder;
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; }
	}

	public class Texture2D : Object
	{
	}

	public class AudioClip : Object
	{
	}
}
