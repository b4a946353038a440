using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh engine, save and game for each test, the player's scene loader, its commands, and the
/// log lines the game wrote.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly List<string> Log = new List<string>();
	protected readonly List<string> Errors = new List<string>();
	readonly string prefsPath = Path.Combine(Path.GetTempPath(), "DNG.Tests." + Guid.NewGuid().ToString("N") + ".json");

	protected GameTest()
	{
		EngineLoop.Reset();
		PlayerPrefs.FilePath = prefsPath;
		UnityEngine.Random.InitState(1);
		ZZGlobalSingletonData<ZZDP_Game>.Instance = new ZZDP_Game();
		SceneLoader.Register();
		Application.logMessageReceived += OnLog;
	}

	protected ZZDP_Game Game
	{
		get { return ZZGlobalSingletonData<ZZDP_Game>.Instance; }
	}

	/// <summary>
	/// Runs player commands, one a line, as the player reads them from its input.
	/// </summary>
	protected void Play(params string[] lines)
	{
		foreach (string line in lines)
		{
			Commands.Execute(line);
		}
	}

	/// <summary>
	/// Loads a scene as the player does at its start.
	/// </summary>
	protected void Start(string scene)
	{
		Application.LoadLevel(scene);
		EngineLoop.RunSeconds(1f);
	}

	void OnLog(string condition, string stackTrace, LogType type)
	{
		Log.Add(condition);
		if (type == LogType.Error || type == LogType.Exception)
		{
			Errors.Add(condition);
		}
	}

	public void Dispose()
	{
		Application.logMessageReceived -= OnLog;
		EngineLoop.Reset();
		File.Delete(prefsPath);
	}
}
