using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a reset engine and game, with the host's scenes, and plays
/// through the host's commands as a player would.</summary>
public abstract class Play
{
	protected Play()
	{
		Engine.Reset(typeof(Persistent).Assembly, typeof(Scenes).Assembly);
		Scenes.Register();
	}

	protected static void start()
	{
		Engine.Start(0);
		Host.frames(25);
	}

	protected static void run(params string[] commands)
	{
		foreach (string c in commands) Host.Run(c);
	}

	protected static string screen() { return Host.Screen(); }

	protected static string tempPrefs()
	{
		string path = Path.GetTempFileName();
		File.Delete(path);
		return path;
	}

	/// <summary>From the start to flying the given level with digital controls.</summary>
	protected static void toLevel(int level)
	{
		start();
		run("click digital", "frames 25", "click " + level, "frames 25", "click go", "frames 60");
	}
}
