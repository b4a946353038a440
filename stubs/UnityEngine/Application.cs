// Stand-in for Unity's UnityEngine.Application: scene loading by name through the host's SceneLoader, quit, URLs, the log event.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		/// <summary>Host API: builds the named scene; called at the end of the frame of a LoadLevel, after the old scene is destroyed.</summary>
		public static Action<string> SceneLoader;

		/// <summary>Host API: whether a scene of that name can be loaded; LoadLevel of any other name logs an error and loads nothing.</summary>
		public static Func<string, bool> SceneExists;

		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(string name)
		{
			if (SceneExists != null && !SceneExists(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			EngineLoop.pendingLevel = name;
		}

		public static void Quit()
		{
			PlayerPrefs.Save();
		}

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			logMessageReceived?.Invoke(condition, stackTrace, type);
		}
	}
}
