// The host's scenes and prefabs: it plays the part of Unity's scene files. Every part is a blank
// placeholder (boxes, no art), wired as the game's fields say.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Holds the builders handed to Engine in Register; scene builders leave their objects in place,
/// and prefab builders return the root.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Next slot for nextCell; scene1 resets it to 0, so each build of scene 1 hands out the same
	/// positions in the same order.
	/// </summary>
	static int cell;

	/// <summary>
	/// Program calls this before Engine.Start(0). Scene 0 is only the Loader with its
	/// LoadingScript, and all twenty lev_N prefab names share the one level builder, so every level
	/// has the same layout.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene(0, () => obj("Loader").AddComponent<LoadingScript>());
		Engine.RegisterScene(1, scene1);
		for (int i = 1; i <= 20; i++) Engine.RegisterPrefab("lev_" + i, level);
		Engine.RegisterPrefab("plane_707", plane);
		Engine.RegisterPrefab("radarsphere", () => { GameObject go = obj("radarsphere"); go.AddComponent<MeshRenderer>(); return go; });
	}

	/// <summary>
	/// Parents the object when one is given and sets its local position, which is the world
	/// position when there is no parent.
	/// </summary>
	static GameObject obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	/// <summary>
	/// For screens that start switched off; anything made under them is inactive in the hierarchy,
	/// so Host.Screen skips it until the screen is activated.
	/// </summary>
	static GameObject hidden(string name, GameObject parent)
	{
		GameObject go = obj(name, parent);
		go.SetActive(false);
		return go;
	}

	/// <summary>The next free cell of the screen, clear of the level buttons, so no two GUI
	/// textures overlap: two rows at the bottom, three at the top, two columns each side.</summary>
	static Rect nextCell()
	{
		int i = cell++;
		// Slots 0..49 are ten columns 80 apart: slots 0..19 fill rows at y 2 and 44, and slots
		// 20..49 fill rows at y 356, 398 and 440. Slot 13 gives (242, 44) and slot 25 gives (402,
		// 356).
		if (i < 50) return new Rect(2 + 80 * (i % 10), (i < 20 ? 2 + 42 * (i / 10) : 356 + 42 * ((i - 20) / 10)), 76, 38);
		i -= 50;
		// From slot 50 on, four columns at x 2, 82, 642 and 722 stack upward from y 100 in steps
		// of 42; slot 55 becomes i 5, giving (82, 142).
		return new Rect(new float[] { 2, 82, 642, 722 }[i % 4], 100 + 42 * (i / 4), 76, 38);
	}

	/// <summary>
	/// Each call takes the next slot, so the order of tex calls across scene1 decides where every
	/// GUI texture sits, whether it starts active or not.
	/// </summary>
	static GUITexture tex(string name, GameObject parent, bool active = true)
	{
		GameObject go = obj(name, parent);
		go.SetActive(active);
		GUITexture t = go.AddComponent<GUITexture>();
		t.pixelInset = nextCell();
		return t;
	}

	static GUIText text(string name, GameObject parent, string content = "")
	{
		// Every text sits at local (0.1, 0.5) of its parent; Host.Screen lists only non-empty
		// texts whose names do not end in Shadow.
		GUIText t = obj(name, parent, 0.1f, 0.5f).AddComponent<GUIText>();
		t.text = content;
		return t;
	}

	static MenuButton button(string name, GameObject parent, Action<MenuButton> flags, bool active = true)
	{
		MenuButton b = tex(name, parent, active).gameObject.AddComponent<MenuButton>();
		// flags sets the MenuButton field that says what the button does, such as b =>
		// b.menuButton = true.
		flags(b);
		return b;
	}

	/// <summary>Gives every Material field of a component a blank one named after the field's
	/// last word, and every AudioClip field one named after the field less its "clip_".</summary>
	static T assets<T>(T target)
	{
		// typeof(T) is the static type of the argument, so assets(p.AddComponent<Persistent>())
		// walks Persistent's public fields; fields of other types are left alone.
		foreach (FieldInfo f in typeof(T).GetFields()) {
			// Keeps what follows the last underscore, or the whole name when there is none:
			// mat_loop_enabled gives enabled, and materials_select_blank gives blank.
			string n = f.Name.Substring(f.Name.LastIndexOf('_') + 1);
			if (f.FieldType == typeof(Material)) f.SetValue(target, new Material(n));
			// Drops the first five characters, the clip_ prefix: clip_crash_2 gives crash_2.
			if (f.FieldType == typeof(AudioClip)) f.SetValue(target, new AudioClip(f.Name.Substring(5)));
		}
		return target;
	}

	static GameObject shape(string name, GameObject parent, Vector3 at)
	{
		GameObject go = obj(name, parent, at.x, at.y, at.z);
		// Each shape gets its own material named after the object, so the level buttons 1..20
		// start with materials named 1..20, which Host.Screen's levels line prints.
		go.AddComponent<MeshRenderer>().material = new Material(name);
		return go;
	}

	static GameObject box(string name, GameObject parent, Vector3 at, Vector3 size, bool trigger = false, string tag = "Untagged")
	{
		GameObject go = shape(name, parent, at);
		BoxCollider c = go.AddComponent<BoxCollider>();
		c.size = size;
		c.isTrigger = trigger;
		go.tag = tag;
		return go;
	}

	static void scene1()
	{
		// Reset before any tex call so that rebuilding scene 1 gives the same layout as the first
		// build.
		cell = 0;
		// PauseCamera and introFollow are placed at this same point; the level-select boxes sit at
		// z -990, ten units in front of it.
		GameObject cam = obj("Main Camera", null, 0, 100, -1000);
		cam.tag = "MainCamera";
		Camera mainCamera = cam.AddComponent<Camera>();
		cam.AddComponent<CameraFollow2D>();

		GameObject p = obj("Persistent");
		// Fills the select materials by name: material_select_lock becomes lock, and
		// material_select_one becomes one.
		Persistent persistent = assets(p.AddComponent<Persistent>());
		persistent.secondCamera = obj("PauseCamera", p, 0, 100, -1000).AddComponent<Camera>();
		persistent.secondCamera.enabled = false;
		persistent.toastText = text("toast", p);
		persistent.toastTextb = text("toastShadow", p);
		// The radar and speed gauge quads are root objects, not children of Persistent; MeshRadar
		// gets its materials through assets, while MeshVelo gets only its camera.
		persistent.radar_quad = box("radar", null, Vector3.zero, new Vector3(0.2f, 0.2f, 0.01f));
		assets(persistent.radar_quad.AddComponent<MeshRadar>()).mainCam = mainCamera;
		persistent.velo_quad = box("velo", null, Vector3.zero, new Vector3(0.2f, 0.2f, 0.01f));
		persistent.velo_quad.AddComponent<MeshVelo>().mainCam = mainCamera;

		GameObject sound = obj("SoundHandler");
		sound.AddComponent<AudioSource>();
		assets(sound.AddComponent<SoundHandler>());

		GameObject gui = obj("GUI Container");
		GUIText hud = text("hud", gui);
		// The shadow text is a child of hud, so it is on or off together with it.
		hud.gameObject.AddComponent<iPhoneTextCS>().subFont = text("hudShadow", hud.gameObject);

		GameObject select = obj("LevelSelect");
		Menu_LevelSelect levelSelect = select.AddComponent<Menu_LevelSelect>();
		for (int i = 1; i <= 21; i++) {
			// Five boxes per row, two apart, with each row 1.3 lower: box 1 sits at (-4, 102), box
			// 7 at (-2, 100.7), and box 21, named undo, at (-4, 96.8).
			box(i < 21 ? i.ToString() : "undo", select, new Vector3(-4 + 2 * ((i - 1) % 5), 102 - 1.3f * ((i - 1) / 5), -990), new Vector3(1.6f, 1, 0.2f));
		}
		levelSelect.phoneText = hud.GetComponent<iPhoneTextCS>();
		levelSelect.loadingScreen = tex("loading", null, false).gameObject;
		levelSelect.moreGamesButton = button("moregames", null, b => b.moreGamesButton = true, false).GetComponent<GUITexture>();
		// Switched off only after its children and fields are set; menuIntro.levelSelect keeps the
		// reference.
		select.SetActive(false);

		GameObject intro = obj("Intro");
		Menu_Intro menuIntro = intro.AddComponent<Menu_Intro>();
		menuIntro.levelSelect = select;
		menuIntro.followObj = obj("introFollow", intro, 0, 100, -1000);
		menuIntro.lookObj = obj("introLook", intro, 0, 100, -990);
		text("menu_instruction", intro, "Choose your controls");
		button("digital", intro, b => b.digitalButton = true);
		button("analogue", intro, b => b.analogueButton = true);
		button("rateme", intro, b => b.rateMeButton = true);

		// The order of ingame and controls matters: their textures take the slots after loading,
		// moregames and the three intro buttons, which use slots 0 to 4.
		ingame();
		controls(gui);

		GameObject background = obj("Background");
		// Added directly rather than through tex, so it takes no slot; Host.Screen leaves
		// Background out of its button list.
		background.AddComponent<GUITexture>();
		background.AddComponent<Fullscreen>();
		GameObject debug = obj("DebugPanel");
		for (int i = 1; i <= 9; i++) {
			int n = i;
			// The lambda runs at once inside button and sets the MenuButton field named after n,
			// such as debug3Button for n 3.
			button("debug" + n, debug, b => typeof(MenuButton).GetField("debug" + n + "Button").SetValue(b, true));
		}
	}

	static void ingame()
	{
		GameObject root = obj("Ingame");
		Menu_Ingame m = root.AddComponent<Menu_Ingame>();
		m.WinScreen = hidden("WinScreen", root);
		m.winText1 = text("winText", m.WinScreen);
		m.winText2 = text("winTextShadow", m.WinScreen);
		button("next", m.WinScreen, b => b.nextButton = true);
		button("menu", m.WinScreen, b => b.menuButton = true);
		wings(m.WinScreen);
		m.WinScreenLastLevel = hidden("WinScreenLastLevel", root);
		text("lastLevelText", m.WinScreenLastLevel, "All missions flown!");
		button("next20", m.WinScreenLastLevel, b => b.nextButton = true);
		wings(m.WinScreenLastLevel);

		m.RestartScreen = hidden("RestartScreen", root);
		m.medalText1 = text("medal", m.RestartScreen);
		m.medalText2 = text("medalShadow", m.RestartScreen);
		m.bestScore1 = text("best", m.RestartScreen);
		m.bestScore2 = text("bestShadow", m.RestartScreen);
		m.myScore1 = text("score", m.RestartScreen);
		m.myScore2 = text("scoreShadow", m.RestartScreen);
		button("restart2", m.RestartScreen, b => b.restartButton = true);
		button("menu2", m.RestartScreen, b => b.menuButton = true);
		m.MenuBackground = hidden("MenuBackground", root);

		m.enjoyScreen = hidden("enjoyScreen", root);
		text("enjoyText", m.enjoyScreen, "Enjoying the game?");
		button("enjoyYes", m.enjoyScreen, b => b.yesEnjoyButton = true);
		button("enjoyNo", m.enjoyScreen, b => b.noRateButton = true);
		m.rateScreen = hidden("rateScreen", root);
		text("rateText", m.rateScreen, "Rate the game?");
		button("rateYes", m.rateScreen, b => b.yesRateButton = true);
		button("rateNo", m.rateScreen, b => b.noRateButton = true);
		// Starts off, and Host.Screen leaves it out of its button list by name.
		m.clickGuard = tex("clickGuard", root, false).gameObject;

		m.RestartScreenBasic = hidden("RestartScreenBasic", root);
		m.restartText1 = text("restartText", m.RestartScreenBasic);
		m.restartText2 = text("restartTextShadow", m.RestartScreenBasic);
		button("restart", m.RestartScreenBasic, b => b.restartButton = true);
		button("menu3", m.RestartScreenBasic, b => b.menuButton = true);

		m.briefScreen = hidden("briefScreen", root);
		BriefReader brief = m.briefReader = m.briefScreen.AddComponent<BriefReader>();
		brief.titleFont = text("briefTitle", m.briefScreen);
		brief.titleFontb = text("briefTitleShadow", m.briefScreen);
		brief.contentFont = text("briefText", m.briefScreen);
		brief.contentFontb = text("briefTextShadow", m.briefScreen);
		// The arrays have 21 entries, so levels 1..20 index directly, and index 0 is filled as
		// well.
		brief.t_src = new string[21];
		brief.d_src = new string[21];
		for (int i = 0; i <= 20; i++) {
			brief.t_src[i] = "Flight " + i;
			brief.d_src[i] = "Take off, fly through every ring in order and land inside the landing ring before the time runs out.";
		}
		button("go", m.briefScreen, b => b.briefButton = true);

		m.backScreen = hidden("backScreen", root);
		text("backText", m.backScreen, "Paused");
		// Each back-screen button also has secondCamera set; promo additionally carries a
		// PreBanner.
		button("continue", m.backScreen, b => { b.preExit_ContinueButton = true; b.secondCamera = true; });
		button("exit", m.backScreen, b => { b.preExit_ExitButton = true; b.secondCamera = true; });
		button("promo", m.backScreen, b => { b.preExit_AdButton = true; b.secondCamera = true; }).gameObject.AddComponent<PreBanner>();
	}

	static void wings(GameObject screen)
	{
		Winimation w = screen.AddComponent<Winimation>();
		// Wing objects are named after the screen, such as WinScreenLeftWing, and start active
		// until Winimation applies the static wing flags on a reset.
		w.leftWingObject = obj(screen.name + "LeftWing", screen);
		w.rightWingObject = obj(screen.name + "RightWing", screen);
	}

	static void controls(GameObject gui)
	{
		GameObject root = obj("Controls", gui);
		ControlHandler c = root.AddComponent<ControlHandler>();
		// All control textures start off, each in its own slot after the in-game buttons.
		c.btnUp = tex("up", root, false);
		c.btnDown = tex("down", root, false);
		c.btnLeft = tex("left", root, false);
		c.btnRight = tex("right", root, false);
		c.btnThrottle = tex("throttle", root, false);
		c.btnBrake = tex("brake", root, false);
		c.btnExit = button("exitIngame", root, b => b.exitIngame = true, false).GetComponent<GUITexture>();
		c.btnRestart = button("restartIngame", root, b => b.restartIngame = true, false).GetComponent<GUITexture>();
		c.joystick = tex("stick", root, false).gameObject;
		c.joystick.AddComponent<Joystick>();
		c.otherJoystick = tex("lever", root, false).gameObject;
		c.otherJoystick.AddComponent<Lever>();
		c.throttleBackground = tex("leverBackground", root, false).gameObject;

		c.gearSwitch = obj("gearSwitch", root);
		BatteryIndicator gear = c.gearSwitch.AddComponent<BatteryIndicator>();
		gear.indicator_on = tex("gearForward", c.gearSwitch, false).gameObject;
		gear.indicator_off = tex("gearReverse", c.gearSwitch, false).gameObject;
		// gearReverse takes the rect of gearForward so both indicators share one spot; the slot
		// that gearReverse drew stays unused.
		gear.indicator_off.GetComponent<GUITexture>().pixelInset = gear.indicator_on.GetComponent<GUITexture>().pixelInset;
		gear.textBit1 = text("gearText", c.gearSwitch);
		gear.textBit2 = text("gearTextShadow", c.gearSwitch);
		gear.arrow_left = tex("arrowThrottle", c.gearSwitch, false).gameObject;
		gear.arrow_stick = tex("arrowStick", c.gearSwitch, false).gameObject;
		gear.arrow_gps = tex("arrowGps", c.gearSwitch, false).gameObject;
		gear.arrow_switch = tex("arrowSwitch", c.gearSwitch, false).gameObject;
	}

	/// <summary>One layout for every level: a runway along +z, two rings in reach of a take-off,
	/// a landing ring on the ground, and the rest of what a level holds off to the sides.</summary>
	static GameObject level()
	{
		GameObject root = obj("level");
		root.AddComponent<Wrapper>();
		root.AddComponent<DeleteTestStuff>();
		assets(root.AddComponent<LoopManager>());
		// The ground's top is at y 0, and it runs 400 wide from z -100 to 900 on layer 10.
		box("ground", root, new Vector3(0, -0.5f, 400), new Vector3(400, 1, 1000)).layer = 10;
		// The water's top sits 0.05 above the ground, over x -20..20 and z 30..50.
		box("water", root, new Vector3(0, -0.45f, 40), new Vector3(40, 1, 20), false, "Water").layer = 4;
		obj("start", root).AddComponent<StartPoint>();
		box("startTrigger", root, new Vector3(0, 1, 0), new Vector3(6, 3, 6), true, "StartTrigger");
		// The two air rings are at heights 15 and 16, at z 70 and 110 along the runway; ring 2 is
		// the landing ring, resting on the ground at z 165.
		ring(root, 0, new Vector3(0, 15, 70), new Vector3(12, 10, 2));
		ring(root, 1, new Vector3(0, 16, 110), new Vector3(12, 10, 2));
		ring(root, 2, new Vector3(0, 1, 165), new Vector3(20, 3, 40)).isLanding = true;
		box("landingArea", root, new Vector3(0, 1, 165), new Vector3(30, 4, 60), true, "LandingTrigger");
		LoopScript beacon = ring(root, 9, new Vector3(30, 5, 165), new Vector3(1, 1, 1));
		beacon.isBeacon = true;
		// The beacon is built as a ring, so its HoopTrigger tag is overwritten here.
		beacon.gameObject.tag = "IgnorePlane";
		obj("coin", root, 0, 2, 60).AddComponent<Coin>();
		obj("fire", root, -20, 0, 200).AddComponent<Fire>();
		// Spans x 30..200, y -10..70 and z 20..220, to the side of the runway.
		box("noFlyZone", root, new Vector3(115, 30, 120), new Vector3(170, 80, 200), true, "OOBTrigger");
		box("obstacle", root, new Vector3(-40, 20, 70), new Vector3(20, 60, 100), true);
		return root;
	}

	static LoopScript ring(GameObject root, int id, Vector3 at, Vector3 size)
	{
		// Every ring is a trigger tagged HoopTrigger, with inner and outer shapes at its centre,
		// each with its own material.
		LoopScript loop = box("ring" + id, root, at, size, true, "HoopTrigger").AddComponent<LoopScript>();
		loop.id = id;
		loop.innerRing = shape("ring" + id + "Inner", loop.gameObject, Vector3.zero);
		loop.outerRing = shape("ring" + id + "Outer", loop.gameObject, Vector3.zero);
		return loop;
	}

	/// <summary>The plane rig: a root, the controller under it, and a body with its collider,
	/// engine sound, trigger above the wheels, four kinematic wheels and its moving parts.</summary>
	static GameObject plane()
	{
		GameObject root = obj("plane");
		Motorcycle_Controller mc = obj("controller", root).AddComponent<Motorcycle_Controller>();
		GameObject body = obj("body", root);
		mc.body = body.AddComponent<Rigidbody>();
		BoxCollider hull = body.AddComponent<BoxCollider>();
		// The hull runs from y 0 to 0.7 above the body's origin, 2 wide and 1.6 long.
		hull.center = new Vector3(0, 0.35f, 0);
		hull.size = new Vector3(2, 0.7f, 1.6f);
		body.AddComponent<AudioSource>();
		box("trigger", body, new Vector3(0, 1.6f, 0), new Vector3(1.8f, 0.3f, 2), true).AddComponent<BodyTrigger>();
		// Wheels sit 0.6 to each side and 1.5 fore and aft; each box is 0.3 tall and centred at y
		// 0.15, so its bottom is level with the hull's.
		mc.wheel_front_left = wheel("wheelFrontLeft", body, -0.6f, 1.5f);
		mc.wheel_front_right = wheel("wheelFrontRight", body, 0.6f, 1.5f);
		mc.wheel_rear_left = wheel("wheelRearLeft", body, -0.6f, -1.5f);
		mc.wheel_read_right = wheel("wheelRearRight", body, 0.6f, -1.5f);
		mc.camTargPos = obj("camTarget", body, 0, 2, -8);
		mc.camTargPosUP = obj("camTargetUp", body, 0, 3, -10);
		mc.trail1 = obj("trail1", body, -3, 0.5f, 0);
		mc.trail2 = obj("trail2", body, 3, 0.5f, 0);
		mc.projector = obj("projector", root);
		mc.propellor1 = obj("propellor", body, 0, 0.4f, 2.1f);
		mc.aileronL = obj("aileronLeft", body, -2, 0.5f, 0);
		mc.aileronR = obj("aileronRight", body, 2, 0.5f, 0);
		mc.elevators = obj("elevators", body, 0, 0.5f, -2);
		mc.rudder = obj("rudder", body, 0, 1, -2);
		mc.flap_left = new GameObject[] { obj("flapLeft", body) };
		mc.flap_right = new GameObject[] { obj("flapRight", body) };
		mc.fold_left = new GameObject[] { obj("gearLeft", body) };
		mc.fold_right = new GameObject[] { obj("gearRight", body) };
		mc.fold_mid = new GameObject[] { obj("gearNose", body) };
		return root;
	}

	static Rigidbody wheel(string name, GameObject body, float x, float z)
	{
		GameObject go = box(name, body, new Vector3(x, 0.15f, z), new Vector3(0.3f, 0.3f, 0.3f));
		Rigidbody rb = go.AddComponent<Rigidbody>();
		// Kinematic, so physics does not move the wheels on their own.
		rb.isKinematic = true;
		return rb;
	}
}
