using System;
using System.IO;
using PixelCrushers.DialogueSystem;
using UnityEngine;

// The game started as the host starts it, on fresh saved data, and driven by the host's commands.
public static class HostSession
{
	public static void Start()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
		Environment.SetEnvironmentVariable("PARSE_DATA_DIR", Path.Combine(dir, "parse"));
		PersistentDataManager.ApplySaveData(null);
		Engine.Reset();
		Program.Start("InitGameScene");
	}

	public static void Do(params string[] aCommands)
	{
		foreach (string command in aCommands)
			Program.Command(command);
	}

	// An active label's (or input's) text by its path, or null.
	public static string Text(string aPath)
	{
		string text;
		return Program.Labels().TryGetValue(aPath, out text) ? text : null;
	}
}
