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

	/// <summary>The screens seen while n chunks of 50 frames pass.</summary>
	protected static string watch(int n)
	{
		string seen = string.Empty;
		for (int i = 0; i < n; i++) {
			run("frames 50");
			seen += screen();
		}
		return seen;
	}

	protected static string log() { return string.Join("\n", Engine.log); }

	protected static GameObject named(string name) { return Engine.objects.Find(o => o.name == name); }

	protected static string tempPrefs()
	{
		string path = Path.GetTempFileName();
		File.Delete(path);
		return path;
	}

	/// <summary>From the start to the level select, with digital or analogue controls.</summary>
	protected static void toSelect(string controls = "digital")
	{
		start();
		run("click " + controls, "frames 25");
	}

	/// <summary>From the start to flying the given level.</summary>
	protected static void toLevel(int level, string controls = "digital")
	{
		toSelect(controls);
		run("click " + level, "frames 25", "click go", "frames 60");
	}

	/// <summary>Throttle down the runway, then pull back to climb over the water and through the
	/// first ring's height.</summary>
	protected static void takeOff()
	{
		run("hold Space", "frames 600", "hold DownArrow", "frames 300", "release DownArrow");
	}

	/// <summary>Level 1's whole flight: both rings, then a glide down to stop in the landing
	/// ring.</summary>
	protected static void flyLevel()
	{
		takeOff();
		run("frames 400", "release Space", "frames 1500");
	}
}
