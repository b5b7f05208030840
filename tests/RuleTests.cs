/*
 * Each test sets game statics directly and calls single game methods: LevelComplete,
 * showRestartScreen, planeContact, isTablet and Toast. This pins the thresholds and edge cases
 * that JobTests reaches only through play. The theories place their rows on and just past each
 * boundary. complete stands in for a finished flight by writing the values that LevelComplete is
 * checked against.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on, related cases grouped.</summary>
public class RuleTests : Play
{
	/// <summary>
	/// Callers reach the select first, and the win texts are then read from Menu_Ingame.self.
	/// </summary>
	static void complete(int level, bool allLoops, float timeLeft)
	{
		Menu_LevelSelect.currentLevelID = level;
		LoopScript.did_get_all_loops = allLoops;
		Motorcycle_Controller.timeLeft = timeLeft;
		Menu_LevelSelect.LevelComplete();
	}

	/// <summary>
	/// Missing a ring gives 2 badges even with no time left, so the ring penalty takes precedence
	/// over the late one. All rings with time 0 gives 3, and all rings with 5 seconds left gives 4.
	/// </summary>
	[Theory]
	[InlineData(false, 0f, 2, "Penalty: Didn't fly through all waypoints!")]
	[InlineData(true, 0f, 3, "Penalty: Late arrival!")]
	[InlineData(true, 5f, 4, "Full completion!")]
	public void BadgeAndWinTextCountTheRingsAndTheTime(bool allLoops, float timeLeft, int badge, string text)
	{
		toSelect();
		complete(1, allLoops, timeLeft);
		Assert.Equal(badge, PlayerPrefs.GetInt("badges_1"));
		Assert.Equal(text, Menu_Ingame.self.winText1.text);
	}

	[Fact]
	public void StoredBadgesAreNeverLoweredAndLevelMaxStopsAt20()
	{
		// Completing level 1 with 2 badges keeps the stored 4. It leaves level 2's 3 and the
		// levelMax of 2 alone. Completing level 2 then opens level 3 with 1 badge.
		PlayerPrefs.SetInt("badges_1", 4);
		PlayerPrefs.SetInt("badges_2", 3);
		PlayerPrefs.SetInt("levelMax", 2);
		toSelect();
		complete(1, false, 0);
		Assert.Equal(4, PlayerPrefs.GetInt("badges_1"));
		Assert.Equal(3, PlayerPrefs.GetInt("badges_2"));
		Assert.Equal(2, PlayerPrefs.GetInt("levelMax"));
		complete(2, false, 0);
		Assert.Equal(1, PlayerPrefs.GetInt("badges_3"));
		Assert.Equal(3, PlayerPrefs.GetInt("levelMax"));
		PlayerPrefs.SetInt("levelMax", 20);
		// At level 20, levelMax stays 20 and the last-level win screen is shown.
		complete(20, true, 1);
		Assert.Equal(20, PlayerPrefs.GetInt("levelMax"));
		Assert.True(Menu_Ingame.self.WinScreenLastLevel.activeSelf);
	}

	[Fact]
	public void TheEnjoyPromptComesOnceAndLevel20GoesBackToTheSelect()
	{
		// With shownRateScreen already 1, next skips the enjoy prompt and goes straight to Flight
		// 2's brief.
		PlayerPrefs.SetInt("shownRateScreen", 1);
		toLevel(1);
		complete(1, true, 1);
		run("frames 25", "click next", "frames 60");
		Assert.DoesNotContain("enjoyText", screen());
		Assert.Contains("briefTitle: Mission: Flight 2", screen());
		complete(20, true, 1);
		run("frames 25", "click next20", "frames 5");
		Assert.Contains("levels: 1:full 2:blank", screen());
	}

	/// <summary>
	/// 20 still gives Bronze while 21 gives Silver. Likewise 41 gives Gold and 201 gives Awesome.
	/// </summary>
	[Theory]
	[InlineData(20f, "Bronze")]
	[InlineData(21f, "Silver")]
	[InlineData(41f, "Gold")]
	[InlineData(201f, "Awesome")]
	public void MedalThresholdsAreStrict(float distance, string medal)
	{
		toSelect();
		Motorcycle_Controller.bikePos = distance;
		Menu_Ingame.showRestartScreen();
		Assert.Equal("Medal: " + medal, Menu_Ingame.self.medalText1.text);
	}

	[Theory]
	[InlineData(1, 80f)]
	[InlineData(20, 140f)]
	public void TheTimerComesFromTheTableByLevel(int level, float seconds)
	{
		Persistent.testing = true;
		toLevel(level);
		Assert.Equal(seconds, Motorcycle_Controller.timeAllowed);
	}

	[Fact]
	public void TheClockRunsInRealSecondsAndTheShadowTurnsWithThePlane()
	{
		toLevel(1);
		float before = Motorcycle_Controller.timeLeft;
		run("frames 50");
		// 50 frames take 1.0 second off the clock, to three places.
		Assert.Equal(1.0f, before - Motorcycle_Controller.timeLeft, 3);
		takeOff();
		run("hold RightArrow", "frames 100");
		float heading = Motorcycle_Controller.self.body.transform.eulerAngles.y;
		// A right turn of 100 frames leaves the heading between 5 and 180 degrees. The shadow
		// projector's yaw matches it to the whole degree.
		Assert.InRange(heading, 5, 180);
		Assert.Equal(heading, Motorcycle_Controller.self.projector.transform.eulerAngles.y, 0);
	}

	[Fact]
	public void StickHasADeadZoneAndTheLeverMapsToThrottleOrBrake()
	{
		toLevel(1, "analogue");
		// A stick x of 0.1 gives no left or right. A y of -0.6 gives down with an amount of 0.6. A
		// lever at -0.5 gives no throttle, while 0 gives throttle 0.5.
		Joystick.staticPosition = new Vector2(0.1f, -0.6f);
		Lever.otherStaticPosition = new Vector2(0, -0.5f);
		run("frames 1");
		Assert.False(ControlHandler.leftDown || ControlHandler.rightDown || ControlHandler.upDown);
		Assert.True(ControlHandler.downDown);
		Assert.Equal(0.6f, ControlHandler.vertAmount, 3);
		Assert.False(ControlHandler.throttleDown);
		Lever.otherStaticPosition = Vector2.zero;
		run("frames 1");
		Assert.True(ControlHandler.throttleDown);
		Assert.Equal(0.5f, ControlHandler.throttleAmount, 3);
		// In reverse gear, the same lever reads as brake and not as throttle.
		BatteryIndicator.goingForward = false;
		run("frames 1");
		Assert.True(ControlHandler.brakeDown && !ControlHandler.throttleDown);
		Lever.restartJoysticks();
		Assert.Equal(0, ControlHandler.getThrottleAmount());
	}

	[Fact]
	public void RingsCountOnlyInTurnAndTheLandingRingNeedsTheStop()
	{
		toLevel(1);
		// Touching ring1 before ring0 does not count. ring0 then moves currentId to 1.
		named("ring1").GetComponent<LoopScript>().planeContact();
		Assert.Equal(0, LoopScript.currentId);
		named("ring0").GetComponent<LoopScript>().planeContact();
		Assert.Equal(1, LoopScript.currentId);
		LoopScript landing = named("ring2").GetComponent<LoopScript>();
		// The landing ring finishes the level only when forward speed is low: 1 does not, 0.05
		// does. Ring1 was skipped, so not all rings are counted and only the left wing shows.
		Motorcycle_Controller.forwardSpeed = 1;
		landing.planeContact();
		Assert.False(BodyTrigger.finish);
		Motorcycle_Controller.forwardSpeed = 0.05f;
		landing.planeContact();
		Assert.True(BodyTrigger.finish);
		Assert.False(LoopScript.did_get_all_loops);
		run("frames 2");
		Assert.False(named("WinScreenRightWing").activeSelf);
		Assert.True(named("WinScreenLeftWing").activeSelf);
	}

	[Fact]
	public void LeavingTheNoFlyZoneSaysSafeAndStopsTheCountdown()
	{
		toLevel(1);
		takeOff();
		// After entering the zone, the plane turns back, and watch gathers 12 screens to catch the
		// Safe Zone toast. A further 1000 frames pass with no crash, so the countdown stopped.
		run("hold RightArrow", "frames 200", "release RightArrow", "frames 400", "hold LeftArrow");
		Assert.Contains("toast: Safe Zone", watch(12));
		run("release LeftArrow", "frames 1000");
		Assert.False(Motorcycle_Controller.crash);
	}

	[Fact]
	public void EveryFifthRestartShowsAnAd()
	{
		toLevel(1);
		// The first interstitial comes from the level click. Restarts 1 to 4 add none, and the
		// fifth adds the second.
		for (int i = 1; i <= 6; i++) {
			run("frames 45", "click restartIngame");
			Assert.Equal(i < 5 ? 1 : 2, Engine.log.FindAll(l => l == "AdMob: interstitial shown").Count);
		}
	}

	/// <summary>
	/// At 240 dpi, 800x480 is about 3.9 inches on the diagonal and 1280x800 about 6.3, one on each
	/// side of five. A dpi of 0 counts as a tablet.
	/// </summary>
	[Theory]
	[InlineData(800, 480, 240f, false)]
	[InlineData(1280, 800, 240f, true)]
	[InlineData(800, 480, 0f, true)]
	public void TabletsAreOverFiveInches(int width, int height, float dpi, bool tablet)
	{
		UnityEngine.Screen.width = width;
		UnityEngine.Screen.height = height;
		UnityEngine.Screen.dpi = dpi;
		Assert.Equal(tablet, AdHandler.isTablet());
	}

	[Fact]
	public void AToastClearsAfterItsTime()
	{
		// The toast is still shown after 119 frames and gone after 121.
		toSelect();
		Persistent.Toast("hello");
		run("frames 119");
		Assert.Contains("toast: hello", screen());
		run("frames 2");
		Assert.DoesNotContain("toast:", screen());
	}
}
