using System;
using UnityEngine;

/// <summary>
/// The Unity player's part: registers the scene loader, loads the first scene (TitleScene, or the
/// one named on the command line, as pressing Play on it in the editor does), runs frames and
/// reads commands from standard input until quit or the end of input.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		SceneLoader.Register();
		Application.LoadLevel(args.Length > 0 ? args[0] : "TitleScene");
		EngineLoop.RunSeconds(1f);

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!Commands.Execute(line))
			{
				return;
			}
		}
		Application.Quit();
	}
}
