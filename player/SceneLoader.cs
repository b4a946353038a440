using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Unity player's scene loading: a scene "XxxScene" is the object "Scene" carrying the
/// controller ZZScene_Xxx and ZZScene_Advertisement, plus the objects the scripts find by name.
/// The scenes' view panels are not built.
/// </summary>
public static class SceneLoader
{
	/// <summary>
	/// Hands scene loads of the engine to this loader.
	/// </summary>
	public static void Register()
	{
		Application.SceneExists = Exists;
		Application.SceneLoader = Load;
	}

	public static Type ControllerOf(string sceneName)
	{
		if (!sceneName.EndsWith("Scene"))
		{
			return null;
		}
		return typeof(ZZDP_Game).Assembly.GetType("ZZScene_" + sceneName.Substring(0, sceneName.Length - "Scene".Length));
	}

	static bool Exists(string sceneName)
	{
		return ControllerOf(sceneName) != null;
	}

	static void Load(string sceneName)
	{
		GameObject debug = new GameObject("Debug");
		debug.AddComponent<Debug_Battle>().isDebugModeOn = false;
		new GameObject("Common UI");

		GameObject scene = new GameObject("Scene");
		Component controller = scene.AddComponent(ControllerOf(sceneName));
		scene.AddComponent<ZZScene_Advertisement>();
		// The box scene holds the player-turn state without starting it, so its skill buttons reach
		// it (the state's handlers answer in box mode while it is disabled).
		if (sceneName == "BoxScene")
		{
			scene.AddComponent<ZZFSM_BattlePlayerTurn>().enabled = false;
		}

		// The inspector wiring of the controller's input fields.
		foreach (FieldInfo field in controller.GetType().GetFields())
		{
			if (field.FieldType == typeof(InputField))
			{
				field.SetValue(controller, new GameObject(field.Name).AddComponent<InputField>());
			}
		}
	}
}
