using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using solvoLix.GUI;
using solvoLix.Scene;
using solvoLix.View;

/// <summary>
/// The player's input, one command a line: click HANDLER [ARG], type FIELD TEXT, back,
/// wait SECONDS, load SCENE, quit.
/// </summary>
public static class Commands
{
	/// <summary>
	/// Runs one command line; returns false on quit.
	/// </summary>
	public static bool Execute(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return true;
		}
		switch (words[0])
		{
		case "click":
			Click(words[1], words.Length > 2 ? words[2] : null);
			break;
		case "type":
			TypeInto(words[1], words.Length > 2 ? words[2] : "");
			break;
		case "back":
			Input.PressKey(KeyCode.Escape);
			EngineLoop.RunFrame();
			break;
		case "wait":
			EngineLoop.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture));
			break;
		case "load":
			Application.LoadLevel(words[1]);
			EngineLoop.RunFrame();
			break;
		case "quit":
			Application.Quit();
			return false;
		default:
			Debug.LogWarning("player: unknown command " + words[0]);
			break;
		}
		return true;
	}

	/// <summary>
	/// Presses a button wired to the handler: tk2dUIItem, ZZViewSender and the sender for the
	/// argument (none, a whole number, a decimal, or key=value pairs).
	/// </summary>
	static void Click(string handler, string arg)
	{
		GameObject button = new GameObject("Button - " + handler);
		tk2dUIItem item = button.AddComponent<tk2dUIItem>();
		button.AddComponent<ZZViewSender>().functionName = handler;
		int index;
		float value;
		if (arg == null)
		{
			button.AddComponent<ZZTk2dGUIEventSenderButtonClick>();
		}
		else if (int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
		{
			button.AddComponent<ZZTk2dGUIEventSenderScrollListButtonClick>().SetButtonIndex(index);
		}
		else if (arg.Contains("="))
		{
			Hashtable parameter = new Hashtable();
			foreach (string pair in arg.Split(','))
			{
				string[] kv = pair.Split('=');
				parameter[kv[0]] = int.TryParse(kv[1], out index) ? (object)index : kv[1];
			}
			button.AddComponent<ZZTk2dGUIEventSenderParameterButtonClick>().SetButtonParameter(parameter);
		}
		else if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
		{
			button.AddComponent<ZZGUIModifierSliderBar>().Value = value;
			button.AddComponent<ZZTk2dGUIEventSenderSlider>();
		}
		if (!tk2dUIManager.Instance.enabled)
		{
			Debug.Log("player: touch was locked; the press is delivered anyway");
		}
		item.SimulateClick();
		UnityEngine.Object.Destroy(button);
		EngineLoop.RunFrame();
	}

	/// <summary>
	/// Types into the scene controller's input field.
	/// </summary>
	static void TypeInto(string field, string text)
	{
		InputField input = ZZScene.Instance.GetType().GetField(field).GetValue(ZZScene.Instance) as InputField;
		input.text = text;
		EngineLoop.RunFrame();
	}
}
