using UnityEngine;
using Xunit;

/// <summary>One test a job, through the host's scenes and the player's input.</summary>
public class JobTests : Play
{
	[Fact]
	public void LaunchCountsLoadsAndShowsTheIntro()
	{
		string prefs = PlayerPrefs.path = tempPrefs();
		start();
		Assert.Equal(1, PlayerPrefs.GetInt("numLoads"));
		Assert.Equal(1, Application.loadedLevel);
		Assert.Contains("digital analogue", screen());
		run("quit");

		Engine.Reset(typeof(Persistent).Assembly, typeof(Scenes).Assembly);
		Scenes.Register();
		PlayerPrefs.path = prefs;
		start();
		Assert.Equal(2, PlayerPrefs.GetInt("numLoads"));
	}
}
