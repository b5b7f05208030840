// The host's player: runs the frames, turns typed commands into the player's input and prints what
// the screen shows.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Host
{
	/// <summary>Runs one command; false when the program should stop.</summary>
	public static bool Run(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return true;
		switch (w[0]) {
			case "frames": frames(number(w, 1, 1)); break;
			case "press":
				Input.held.Add(key(w[1]));
				frames(number(w, 2, 1));
				Input.held.Remove(key(w[1]));
				frames(1);
				break;
			case "hold": Input.held.Add(key(w[1])); frames(1); break;
			case "release": Input.held.Remove(key(w[1])); frames(1); break;
			case "click":
				if (Persistent.isMobile()) touch(w[1], 0, 0, 1);
				else click(w[1]);
				break;
			case "touch": touch(w[1], number(w, 2, 0), number(w, 3, 0), number(w, 4, 1)); break;
			case "show": break;
			case "quit": Application.Quit(); break;
			default: Console.WriteLine("commands: frames N, press KEY [N], hold KEY, release KEY, click NAME, touch NAME [DX DY] [N], show, quit"); break;
		}
		return !Engine.quitRequested;
	}

	static int number(string[] w, int i, int otherwise) { return w.Length > i ? int.Parse(w[i]) : otherwise; }

	static KeyCode key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

	public static void frames(int n)
	{
		for (int i = 0; i < n && !Engine.quitRequested; i++) Engine.Frame();
	}

	/// <summary>Where an object is on screen: the middle of its GUI texture, or of its box as the
	/// main camera sees it.</summary>
	public static Vector2 where(string name)
	{
		GameObject found = GameObject.Find(name);
		foreach (GameObject go in Engine.objects) if (found == null && go.name == name) found = go;
		if (found == null) throw new ArgumentException("nothing is called " + name);
		GUITexture t = found.GetComponent<GUITexture>();
		if (t != null) {
			Rect r = t.GetScreenRect();
			return new Vector2(r.x + r.width / 2, r.y + r.height / 2);
		}
		return Camera.main.WorldToScreenPoint(found.transform.position);
	}

	static void click(string name)
	{
		Input.mousePosition = where(name);
		frames(1);
		Input.mouseHeld[0] = true;
		frames(1);
		Input.mouseHeld[0] = false;
		frames(1);
		Input.mousePosition = new Vector3(-1, -1, 0);
		frames(1);
	}

	/// <summary>A finger (the mouse off mobile) put on the object, moved by dx, dy and held for n
	/// frames, then lifted.</summary>
	static void touch(string name, int dx, int dy, int n)
	{
		Vector2 at = where(name);
		Vector2 to = at + new Vector2(dx, dy);
		setTouch(at, TouchPhase.Began);
		for (int i = 0; i < n; i++) setTouch(to, TouchPhase.Moved);
		setTouch(to, TouchPhase.Ended);
		Input.touches = new Touch[0];
		frames(1);
	}

	static void setTouch(Vector2 at, TouchPhase phase)
	{
		if (Persistent.isMobile()) Input.touches = new Touch[] { new Touch { fingerId = 1, position = at, phase = phase } };
		else {
			Input.mousePosition = at;
			Input.mouseHeld[0] = phase != TouchPhase.Ended;
		}
		frames(1);
	}

	/// <summary>What the screen shows: texts, buttons, level buttons, the plane and the last
	/// sound.</summary>
	public static string Screen()
	{
		StringBuilder s = new StringBuilder();
		List<string> buttons = new List<string>();
		foreach (GameObject go in Engine.objects) {
			if (!go.activeInHierarchy) continue;
			GUIText t = go.GetComponent<GUIText>();
			if (t != null && t.text != string.Empty && !go.name.EndsWith("Shadow")) s.AppendLine("  " + go.name + ": " + t.text.Replace("\n", " / "));
			if (go.GetComponent<GUITexture>() != null && go.name != "Background" && go.name != "clickGuard") buttons.Add(go.name);
		}
		s.AppendLine("  buttons: " + string.Join(" ", buttons));
		if (GameObject.Find("1") != null) {
			List<string> levels = new List<string>();
			for (int i = 1; i <= 20; i++) levels.Add(i + ":" + GameObject.Find(i.ToString()).renderer.material.name);
			s.AppendLine("  levels: " + string.Join(" ", levels));
		}
		Motorcycle_Controller plane = Motorcycle_Controller.self;
		if (plane != null) {
			s.AppendLine(string.Format("  plane: at {0} speed {1:F1} altitude {2:F1} {3}{4}", plane.body.position, Motorcycle_Controller.forwardSpeed,
				Motorcycle_Controller.altitude, plane.onGround ? "on the ground" : "in the air", Time.timeScale == 0 ? " (paused)" : ""));
		}
		if (SoundHandler.self != null && SoundHandler.self.GetComponent<AudioSource>().lastPlayed != null) {
			s.AppendLine("  last sound: " + SoundHandler.self.GetComponent<AudioSource>().lastPlayed.name);
		}
		return s.ToString();
	}
}
