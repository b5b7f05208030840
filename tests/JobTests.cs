/*
 * Each test drives the game as a player would, from the engine reset done by the Play constructor.
 * It sends host commands (click, press, hold, touch, frames) and then checks the text screen, the
 * engine log, PlayerPrefs and static fields of the game classes. The helpers chain: start, then
 * toSelect, then toLevel, then takeOff and flyLevel. Most tests therefore begin from the same
 * level select or level 1 and build on one fixed path. Game state lives in statics and
 * PlayerPrefs, and Play's assembly attribute makes the tests run one at a time. The frames between
 * commands let the scene advance before the next command acts on it.
 */
using UnityEngine;
using Xunit;

/// <summary>One test a job, through the host's scenes and the player's input.</summary>
public class JobTests : Play
{
	[Fact]
	public void LaunchCountsLoadsAndShowsTheIntro()
	{
		// tempPrefs deletes the temp file it names, so the first launch begins with an empty store
		// at a known path.
		string prefs = PlayerPrefs.path = tempPrefs();
		start();
		Assert.Equal(1, PlayerPrefs.GetInt("numLoads"));
		Assert.Equal(1, Engine.loadedLevel);
		Assert.Contains("digital analogue", screen());
		// The first session quits before the engine is reset, so the second start counts as a new
		// launch.
		run("quit");

		// This repeats the Play constructor's setup by hand. The prefs path is then set again, so
		// the second launch reads the same store, and numLoads going from 1 to 2 shows the count
		// persisted.
		Engine.Reset(typeof(Persistent).Assembly, typeof(Scenes).Assembly);
		Scenes.Register();
		PlayerPrefs.path = prefs;
		start();
		Assert.Equal(2, PlayerPrefs.GetInt("numLoads"));
	}

	[Fact]
	public void IntroChoiceOpensTheLevelSelectWithABannerAndAToastOnAndroid()
	{
		// The platform is set before start, because the toast and the banner are looked for in the
		// log once the select is reached.
		Application.platform = RuntimePlatform.Android;
		toSelect("analogue");
		Assert.True(Persistent.analogue);
		// With no saved progress, only level 1 is open and level 2 is the first locked one.
		Assert.Contains("levels: 1:blank 2:lock", screen());
		Assert.DoesNotContain("digital", screen());
		Assert.Contains("Toast: Don't forget to rate the game if you enjoy it!", log());
		Assert.Contains("AdMob: banner Banner at BottomCenter", log());
	}

	[Fact]
	public void LevelSelectShowsBadgesOpensUnlockedLevelsAndGoesBack()
	{
		// A levelMax of 3 opens levels 1 to 3. Badge counts 4, 2 and 1 show as full, one and
		// blank, and level 4 is the first locked one.
		PlayerPrefs.SetInt("levelMax", 3);
		PlayerPrefs.SetInt("badges_1", 4);
		PlayerPrefs.SetInt("badges_2", 2);
		PlayerPrefs.SetInt("badges_3", 1);
		toSelect();
		Assert.Contains("levels: 1:full 2:one 3:blank 4:lock", screen());
		// Clicking a locked level must not open a brief.
		run("click 4", "frames 5");
		Assert.DoesNotContain("briefTitle", screen());
		run("click undo", "frames 5");
		Assert.Contains("digital analogue", screen());
		// F6 on the select enables level 20's collider, though levelMax is only 3, and the click
		// on it then opens a brief.
		run("frames 45", "click digital", "frames 25", "press F6");
		Assert.True(named("20").collider.enabled);
		run("click 20", "frames 5");
		Assert.Contains("briefTitle: M", screen());
	}

	[Fact]
	public void LevelSelectTouchOpensALevelAndUndoGoesBack()
	{
		// The same select is driven with Android set as the platform.
		Application.platform = RuntimePlatform.Android;
		toSelect();
		run("click undo", "frames 5");
		Assert.Contains("digital analogue", screen());
		run("frames 45", "click digital", "frames 25", "click 1", "frames 5");
		Assert.Contains("briefTitle: M", screen());
	}

	[Fact]
	public void BriefTypesWrapsAndReturnLoadsTheLevel()
	{
		toSelect();
		// The 300 frames give the typewriter time to print the whole brief. In the expected text,
		// " / " is where the wrapped line breaks.
		run("click 1", "frames 300");
		Assert.Contains("briefTitle: Mission: Flight 1", screen());
		Assert.Contains("briefText: Take off, fly through every ring in order and land inside the  / landing ring", screen());
		Assert.Equal("typewriter", SoundHandler.self.GetComponent<AudioSource>().lastPlayed.name);
		// Return loads the briefed level: the current id stays 1 and a controller exists.
		run("press Return", "frames 5");
		Assert.Equal(1, Menu_LevelSelect.currentLevelID);
		Assert.NotNull(Motorcycle_Controller.self);
	}

	[Fact]
	public void LevelLoadBuildsLevelPlaneTimerControlsHudRadarAndGauge()
	{
		PlayerPrefs.SetInt("badges_3", 1);
		toLevel(3);
		Assert.Equal(110, Motorcycle_Controller.timeAllowed);
		Assert.Contains("buttons: moregames up down left right throttle brake exitIngame restartIngame gearForward", screen());
		// Some time has passed by now, so only the start of the remaining time is matched.
		Assert.Contains("hud: [Points:0/2] [Time: 109.", screen());
		Assert.True(Persistent.self.radar_quad.activeInHierarchy);
		Assert.True(Persistent.self.velo_quad.activeInHierarchy);
		// The plane's parent is placed at the start point.
		Assert.Equal(StartPoint.self.transform.position, Motorcycle_Controller.self.transform.parent.position);
		Assert.Contains("on the ground", screen());
	}

	[Fact]
	public void DigitalFlyingTakesOffWithHintsTrailsAndGear()
	{
		toLevel(1);
		// Throttle alone keeps the plane on the runway and shows the hint toast. It leaves the
		// ground only once the stick is pulled back.
		run("hold Space", "frames 600");
		Assert.True(named("trail1").activeSelf);
		Assert.Contains("toast: Pull the flight stick back to take off!", screen());
		Assert.True(Motorcycle_Controller.self.onGround);
		run("hold DownArrow", "frames 300", "release DownArrow");
		Assert.False(Motorcycle_Controller.self.onGround);
		Assert.True(Motorcycle_Controller.altitude > 5);
		Assert.Equal("stall", SoundHandler.self.GetComponent<AudioSource>().lastPlayed.name);
		// Once airborne, the left gear's x scale is 0.
		Assert.Equal(0, named("gearLeft").transform.localScale.x);
		// Releasing the throttle turns the trail off within 50 frames.
		run("release Space", "frames 50");
		Assert.False(named("trail1").activeSelf);
	}

	[Fact]
	public void AnalogueLeverAndStickFlyThePlane()
	{
		toLevel(1, "analogue");
		Assert.Contains("stick lever leverBackground", screen());
		// Pushing the lever up 19 reads as 1 on its y axis, which drives forward speed above 2
		// after 600 frames.
		run("touch lever 0 19");
		Assert.Equal(1, Lever.otherStaticPosition.y);
		run("frames 600");
		Assert.True(Motorcycle_Controller.forwardSpeed > 2);
		// When the stick touch ends, the stick is back at zero while the plane has already
		// climbed.
		run("touch stick 0 -19 300");
		Assert.Equal(Vector2.zero, Joystick.staticPosition);
		Assert.True(Motorcycle_Controller.altitude > 5);
	}

	[Fact]
	public void GearSwitchReversesOnTheGroundAndRefusesInTheAir()
	{
		toLevel(1);
		// The gear switches both ways on the ground, with its button showing the current gear.
		// After takeOff the same click only shows the refusal text.
		run("frames 30", "click gearForward");
		Assert.False(BatteryIndicator.goingForward);
		Assert.Contains("gearReverse", screen());
		run("frames 40", "click gearReverse");
		Assert.True(BatteryIndicator.goingForward);
		Assert.Contains("gearForward", screen());
		takeOff();
		run("click gearForward");
		Assert.Contains("gearText: Must be on the ground /  to change the gear!", screen());
	}

	[Fact]
	public void RingsInOrderShowOnTheRadarAndTheLandingRingCompletesTheLevel()
	{
		toLevel(1);
		GameObject ring0 = named("ring0"), ring1 = named("ring1");
		// The radar shows the ring to fly next in green and later rings in grey.
		Assert.Equal("green", MeshRadar.texes[MeshRadar.targetList.IndexOf(ring0)].renderer.material.name);
		Assert.Equal("grey", MeshRadar.texes[MeshRadar.targetList.IndexOf(ring1)].renderer.material.name);
		takeOff();
		// After ring0 is passed, currentId is 1. Ring1's outer ring shows the "enabled" material
		// and turns green on the radar.
		run("frames 400");
		Assert.Equal(1, LoopScript.currentId);
		Assert.Equal("enabled", ring1.GetComponent<LoopScript>().outerRing.renderer.material.name);
		Assert.Equal("green", MeshRadar.texes[MeshRadar.targetList.IndexOf(ring1)].renderer.material.name);
		// Gliding without throttle for 1500 frames ends in the landing ring, with currentId 2.
		run("release Space", "frames 1500");
		Assert.Equal(2, LoopScript.currentId);
		Assert.Contains("winText: Full completion!", screen());
	}

	[Fact]
	public void LevelCompleteStoresBadgesAndGoesOnThroughTheEnjoyPrompt()
	{
		// A full flight stores 4 badges for level 1. It unlocks level 2 with a badge count of 1
		// and raises levelMax to 2.
		toLevel(1);
		flyLevel();
		Assert.Equal(4, PlayerPrefs.GetInt("badges_1"));
		Assert.Equal(1, PlayerPrefs.GetInt("badges_2"));
		Assert.Equal(2, PlayerPrefs.GetInt("levelMax"));
		Assert.True(named("WinScreenLeftWing").activeSelf && named("WinScreenRightWing").activeSelf);
		// With shownRateScreen unset, next leads to the enjoy prompt, and yes leads to the rate
		// prompt. Rating opens the store link and ends on the select.
		run("frames 25", "click next", "frames 25");
		Assert.Contains("enjoyText", screen());
		run("click enjoyYes", "frames 25");
		Assert.Contains("rateText", screen());
		run("click rateYes", "frames 5");
		Assert.Contains("Open URL: market://details?id=", log());
		Assert.Contains("levels: 1:full 2:blank", screen());
	}

	[Fact]
	public void CrashShowsTheReasonAndRestartPutsThePlaneBack()
	{
		toLevel(1);
		takeOff();
		// A long left bank is flown until the plane crashes. Restart clears the crash flag and
		// puts the body back near the origin.
		run("hold LeftArrow", "frames 200", "release LeftArrow", "frames 500");
		Assert.True(Motorcycle_Controller.crash);
		Assert.Contains("restartText: Crashed!", screen());
		run("frames 25", "click restart", "frames 60");
		Assert.False(Motorcycle_Controller.crash);
		Assert.True(Motorcycle_Controller.self.body.position.magnitude < 0.1f);
	}

	[Fact]
	public void NoFlyZoneCountsDownAndShootsDown()
	{
		toLevel(1);
		takeOff();
		// Banking right enters the no-fly zone. The countdown toasts come and go, so watch gathers
		// 30 screens of 50 frames each to catch them.
		run("hold RightArrow", "frames 200", "release RightArrow");
		string seen = watch(30);
		Assert.Contains("toast: Turn back! (10)", seen);
		Assert.Contains("toast: No fly zone! (9)", seen);
		Assert.Contains("restartText: Shot down!", screen());
	}

	[Fact]
	public void EscapePausesContinuesAndExitQuits()
	{
		toLevel(1);
		// Escape sets timeScale to 0, the promo button works while paused, and a second Escape
		// sets it back to 1. The third Escape reopens the menu so exit can be clicked.
		run("press Escape");
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("backText: Paused", screen());
		run("frames 25", "click promo");
		Assert.Contains("IAS: promotion opened", log());
		run("frames 45", "press Escape", "frames 5");
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("backText", screen());
		run("frames 25", "press Escape", "frames 25", "click exit");
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void MenusLeadToTheSelectMoreGamesAndRateMe()
	{
		start();
		// rateme on the start screen opens the store link and records shownRateScreen as 1.
		run("click rateme");
		Assert.Contains("Open URL: market://details?id=", log());
		Assert.Equal(1, PlayerPrefs.GetInt("shownRateScreen"));
		run("click digital", "frames 25", "click 1", "frames 25", "click go", "frames 60", "click moregames");
		Assert.Contains("Open URL: " + StaticBits.moreGamesURL, log());
		// Exiting a level returns to the select, and the controller's self reads as null.
		run("click exitIngame", "frames 5");
		Assert.Contains("levels: 1:blank", screen());
		Assert.True(Motorcycle_Controller.self == null);
	}

	[Fact]
	public void AdsShowABannerBySizeAndCycleInterstitials()
	{
		// The screen size is set before the select loads, so the larger Leaderboard banner is
		// logged.
		UnityEngine.Screen.width = 1280;
		UnityEngine.Screen.height = 800;
		toSelect();
		Assert.Contains("AdMob: banner Leaderboard at BottomCenter", log());
		run("click 1");
		// Clicking a level shows an interstitial and at once requests the next one, which leaves
		// one ready and nothing waiting.
		Assert.Contains("AdMob: interstitial shown\nAdMob: interstitial requested", log());
		Assert.True(AdMobAndroid.isInterstitalReady());
		Assert.False(AdHandler.waiting_for_interstitial);
	}

	[Fact]
	public void CameraChasesThePlaneAndYSwitchesModes()
	{
		toLevel(1);
		Transform cam = Camera.main.transform;
		// After 600 frames of throttle, the camera has moved forward past z 5 and stays within 15
		// units of the body.
		run("hold Space", "frames 600");
		Assert.True(cam.position.z > 5);
		Assert.True((cam.position - Motorcycle_Controller.self.body.position).magnitude < 15);
		// testing is switched on before Y is pressed. The camera then reports oldMode and leaves
		// its earlier position.
		Persistent.testing = true;
		Vector3 before = cam.position;
		run("press Y", "frames 50");
		Assert.True(CameraFollow2D.self.oldMode);
		Assert.NotEqual(before, cam.position);
	}

	[Fact]
	public void RestartScreenStoresTheBestDistanceAndMedal()
	{
		toSelect();
		// A distance of 150 stores 150 as best and gives Platinum. A later 30 does not lower the
		// best, and the screen shows both the best and this score.
		Motorcycle_Controller.bikePos = 150;
		Menu_Ingame.showRestartScreen();
		Assert.Equal(150, PlayerPrefs.GetFloat("best"));
		Assert.Contains("medal: Medal: Platinum", screen());
		Motorcycle_Controller.bikePos = 30;
		Menu_Ingame.showRestartScreen();
		Assert.Contains("best: 150m", screen());
		Assert.Contains("score: 30m", screen());
	}

	[Fact]
	public void NativeToolsShowAToastAndADatePicker()
	{
		NativeTools.doToast("hello");
		NativeTools.getDate();
		System.DateTime now = System.DateTime.Now;
		Assert.Contains("Toast: hello", log());
		// The date picker is logged with Month - 1, a zero-based month.
		Assert.Contains("Date picker: " + now.Year + "-" + (now.Month - 1) + "-" + now.Day, log());
	}

	[Fact]
	public void CoinsBobFiresShowOnTheRadarAndBackgroundFillsTheScreen()
	{
		toLevel(1);
		Transform coin = named("coin").transform;
		// The coin is away from y 2 and turned 270 degrees about x.
		Assert.NotEqual(2f, coin.localPosition.y);
		Assert.Equal(270, coin.localEulerAngles.x, 1);
		GameObject fire = named("fire");
		Assert.Contains(fire, MeshRadar.targetList);
		// The background inset matches an 800x480 screen.
		Assert.Equal(new Rect(0, 0, 800, 480), named("Background").GetComponent<GUITexture>().pixelInset);
		// Leaving the level empties the fire and radar lists and destroys the fire object.
		run("click exitIngame", "frames 5");
		Assert.Empty(Fire.fireList);
		Assert.Empty(MeshRadar.targetList);
		Assert.True(fire == null);
	}

	[Fact]
	public void DebugButtonsHideTheirPartsOfTheUI()
	{
		toLevel(1);
		// debug3, debug4 and debug7 together hide the radar quad, the velo quad and the moregames
		// button. debug1 then hides the HUD and the throttle, and debug2 hides the GUI container.
		run("click debug3", "click debug4", "frames 40", "click debug7");
		Assert.False(Persistent.self.radar_quad.activeSelf);
		Assert.False(Persistent.self.velo_quad.activeSelf);
		Assert.DoesNotContain("moregames", screen());
		run("frames 40", "click debug1");
		Assert.DoesNotContain("hud:", screen());
		Assert.DoesNotContain("throttle", screen());
		run("frames 40", "click debug2");
		Assert.False(named("GUI Container").activeSelf);
	}
}
