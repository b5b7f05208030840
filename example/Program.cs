// The start: plays Unity's part. `android` runs as an Android phone, `tablet` on a tablet screen.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		if (Array.IndexOf(args, "android") >= 0) Application.platform = RuntimePlatform.Android;
		if (Array.IndexOf(args, "tablet") >= 0) { UnityEngine.Screen.width = 1280; UnityEngine.Screen.height = 800; }
		PlayerPrefs.path = "game.prefs";
		Scenes.Register();
		Engine.Start(0);
		Host.frames(25);
		Console.Write(Host.Screen());
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			bool goOn = Host.Run(line);
			Console.Write(Host.Screen());
			if (!goOn) break;
		}
		PlayerPrefs.Save();
	}
}
