// The example host: registers the scenes, loads the one named on the command line and runs the
// engine stand-in's frames, feeding it the commands typed on standard input, one a line.
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using UnityEngine;
using welrara;

public static class Program
{
	const string Usage = "usage: Example SCENE [--data DIR] [--screen WxH] [--mode MODE]   (SCENE: LOADER, KIOSK, welrara; MODE: NORMAL, WINTEST_WIN, WINTEST_LOSS, WINTEST_FEATURE, WINTEST_FREEGAMES)";
	const string Commands = "commands: wait S, click NAME, hold NAME S, drag X0 Y0 X1 Y1, key NAME, type TEXT, enter, cancel, pause, resume, dump [NAME], quit";

	static bool msStop;

	public static int Main(string[] args)
	{
		string scene = null;
		string data = "playerdata";
		int width = 800;
		int height = 480;
		// Any failed parse makes the scene null, so the usage line is printed and 1 returned: a
		// flag with no value after it (++i past the end), "--screen 800" with no second number, an
		// unknown mode name, or a second scene name.
		try {
			for(int i = 0; i < args.Length; i++) {
				if(args[i] == "--data") {
					data = args[++i];
				} else if(args[i] == "--screen") {
					string[] wh = args[++i].Split('x');
					width = int.Parse(wh[0]);
					height = int.Parse(wh[1]);
				} else if(args[i] == "--mode") {
					WelraraScene.Mode = Enum.Parse<Slotgame.Mode>(args[++i]);
				} else if(scene == null) {
					scene = args[i];
				} else {
					throw new FormatException();
				}
			}
		} catch(Exception) {
			scene = null;
		}
		if(scene == null) {
			Console.Error.WriteLine(Usage);
			return 1;
		}

		// The host counts as online only when http_proxy is set and not empty.
		bool online = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy"));
		EngineHost.Reset(Path.GetFullPath(data), width, height, online);
		RegisterScenes();
		// The name is checked after RegisterScenes, so only the four registered scenes pass.
		if(!Application.CanStreamedLevelBeLoaded(scene)) {
			Console.Error.WriteLine(Usage);
			return 1;
		}
		EngineHost.LoadScene(scene);
		// One frame runs before any input, so the scene's objects start up.
		EngineHost.RunFrame();

		// The world keeps running while the next line is awaited.
		Task<string> next = Task.Run(() => Console.ReadLine());
		// While no line has arrived, the engine advances in steps of 0.1 s; a null line means
		// standard input ended and the loop stops with exit code 0.
		while(!msStop && !EngineHost.QuitRequested) {
			if(!next.IsCompleted) {
				EngineHost.RunFor(0.1f);
				continue;
			}
			if(next.Result == null) {
				break;
			}
			Console.Write(Execute(next.Result));
			next = Task.Run(() => Console.ReadLine());
		}
		if(EngineHost.QuitRequested) {
			Console.WriteLine("the application quit");
		}
		return 0;
	}

	public static void RegisterScenes()
	{
		EngineHost.RegisterScene("LOADER", LoaderScene.Build);
		EngineHost.RegisterScene("KIOSK", KioskScene.Build);
		EngineHost.RegisterScene("welrara", WelraraScene.Build);
		EngineHost.RegisterScene("LOADGAME", LoaderScene.BuildLoadGame);
		// The dump command uses Shows to describe slot sprites next to the engine's own output.
		EngineHost.DumpExtra = Shows;
	}

	// What the slot scripts show, read off their fields: a visible sprite's frame, the value a
	// digits display's visible digit sprites spell.
	static string Shows(Component c)
	{
		BririvanSpriteScript sprite = c as BririvanSpriteScript;
		if(sprite != null && sprite.VisibleFlag) {
			return "frame " + sprite.FrameNr;
		}
		// A hidden sprite that is not a digits display shows nothing.
		if(!(c is BririvanSpriteDigitsScript)) {
			return null;
		}
		string shown = "";
		// Only visible digit sprites count, in child order: visible frames 1, 2 and 5 spell "125",
		// and no visible digit gives "".
		foreach(BririvanSpriteScript digit in c.gameObject.GetComponentsInChildren<BririvanSpriteScript>()) {
			if(digit.VisibleFlag) {
				shown += digit.FrameNr;
			}
		}
		return "\"" + shown + "\"";
	}

	// Runs one typed command and returns what it prints.
	public static string Execute(string line)
	{
		// A trailing "# ..." is a comment, as in the README's sessions.
		line = Regex.Replace(line, "(^|\\s)#.*$", "");
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0) {
			return "";
		}
		// The text after the first word, for type and dump: "type hello world" gives "hello
		// world".
		string rest = line.Trim().Substring(w[0].Length).Trim();
		float a, b, c, d;
		// Every break below falls through to the "not understood" reply with the command list.
		switch(w[0]) {
		case "wait":
			if(w.Length != 2 || !Number(w[1], out a)) {
				break;
			}
			EngineHost.RunFor(a);
			return "";
		case "click":
		case "hold":
			if(w.Length != (w[0] == "click" ? 2 : 3)) {
				break;
			}
			// A click holds for no extra time; hold needs its seconds as the third word.
			a = 0;
			if(w[0] == "hold" && !Number(w[2], out a)) {
				break;
			}
			GameObject go = GameObject.Find(w[1]);
			if(go == null) {
				return "no active object " + w[1] + "\n";
			}
			Vector3? p = EngineHost.ScreenPointOf(go);
			if(p == null) {
				return w[1] + " is not seen by any camera\n";
			}
			Press(p.Value.x, p.Value.y, a);
			return "";
		case "drag":
			if(w.Length != 5 || !Number(w[1], out a) || !Number(w[2], out b) || !Number(w[3], out c) || !Number(w[4], out d)) {
				break;
			}
			Drag(a, b, c, d);
			return "";
		case "key":
			KeyCode key;
			if(w.Length != 2 || !Enum.TryParse(w[1], true, out key)) {
				break;
			}
			// The key is down for one frame and up on the next, so a script sees one press.
			EngineHost.SetKey(key, true);
			EngineHost.RunFrame();
			EngineHost.SetKey(key, false);
			EngineHost.RunFrame();
			return "";
		case "type":
			EngineHost.KeyboardType(rest);
			EngineHost.RunFrame();
			return "";
		case "enter":
		case "cancel":
			EngineHost.KeyboardEnd(w[0] == "cancel");
			EngineHost.RunFrame();
			return "";
		case "pause":
		case "resume":
			EngineHost.SendPause(w[0] == "pause");
			EngineHost.RunFrame();
			return "";
		case "dump":
			// With no name, null is passed to Dump.
			return EngineHost.Dump(rest.Length > 0 ? rest : null);
		case "quit":
			msStop = true;
			return "";
		}
		return "not understood: " + line.Trim() + "\n" + Commands + "\n";
	}

	static bool Number(string s, out float f)
	{
		// The invariant culture makes "0.5" parse with a dot in any locale.
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
	}

	// The mouse pressed over (x,y) for the given seconds (at least two frames) and released.
	static void Press(float x, float y, float seconds)
	{
		// The mouse first rests over the point with the button up, so the next frame sees the
		// button go down there.
		EngineHost.SetMouse(x, y, false);
		EngineHost.RunFrame();
		EngineHost.SetMouse(x, y, true);
		EngineHost.RunFrame();
		EngineHost.RunFrame();
		if(seconds > 0) {
			EngineHost.RunFor(seconds);
		}
		EngineHost.SetMouse(x, y, false);
		EngineHost.RunFrame();
	}

	// A pressed mouse moved from (x0,y0) to (x1,y1) in ten steps over 0.3 s.
	static void Drag(float x0, float y0, float x1, float y1)
	{
		EngineHost.SetMouse(x0, y0, false);
		EngineHost.RunFrame();
		EngineHost.SetMouse(x0, y0, true);
		EngineHost.RunFrame();
		for(int i = 1; i <= 10; i++) {
			// Step i puts the mouse i tenths of the way along: dragging from (0,0) to (100,0)
			// visits x = 10, 20 and so on up to 100, each for 0.03 s.
			EngineHost.SetMouse(x0 + (x1 - x0) * i / 10, y0 + (y1 - y0) * i / 10, true);
			EngineHost.RunFor(0.03f);
		}
		// The button is released at the end point.
		EngineHost.SetMouse(x1, y1, false);
		EngineHost.RunFrame();
	}
}
