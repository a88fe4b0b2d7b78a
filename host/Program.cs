// The start: does the Unity player's part. It opens the first scene, "Pre OP", builds each level
// that the game loads (Levels.cs), runs frames until the game quits or the frame limit passes,
// and prints what the game logs, then whether the opening reached its login options.
// Usage: dotnet run --project host [frame limit, default 3000]
using System;
using System.IO;
using UnityEngine;

public static class Program {
	public static int Main(string[] args) {
		if (Environment.GetEnvironmentVariable("GAME_SERVER") == null)
			Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:8080");
		if (Environment.GetEnvironmentVariable("GAME_PREFS") == null)
			Environment.SetEnvironmentVariable("GAME_PREFS", Path.Combine(Path.GetTempPath(), "game-prefs"));
		int frames = args.Length > 0 ? int.Parse(args[0]) : 3000;

		Engine.LevelLoader = level => { Console.WriteLine("Level \"" + level + "\""); Levels.Build(level); };
		Engine.OpenLevel("Pre OP");
		Engine.RunFrames(frames);
		Console.WriteLine(Engine.Quitting ? "The game quit." : "Stopped after " + frames + " frames in level \"" + Application.loadedLevelName + "\".");
		Console.WriteLine(GameObject.Find("OP_Option") ? "The opening reached its login options (OP_Option)." : "The opening has not reached its login options.");
		return 0;
	}
}
