// The start: builds the scene, runs the player loop in real time and plays commands read from
// standard input, one a line (see the README for the list).
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// The reader thread adds stdin lines to this queue and the main loop takes them, so the two
	/// threads never share anything else.
	/// </summary>
	static readonly BlockingCollection<string> lines = new BlockingCollection<string>();

	public static int Main(string[] args)
	{
		// Arguments are read in pairs. A lone trailing argument is ignored by the loop bound, and
		// an unknown flag prints usage and exits with code 2.
		string save = "save", tables = null;
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--data") save = args[i + 1];
			else if (args[i] == "--tables") tables = args[i + 1];
			else { System.Console.Error.WriteLine("usage: Host [--data DIR] [--tables URL] < commands"); return 2; }
		}
		Directory.CreateDirectory(save);
		// Save data goes to the absolute path of --data, "save" by default, and the directory is
		// created first.
		Application.persistentDataPath = Path.GetFullPath(save);
		PlayerLoop.realTime = true;
		// tablesUrl must be set before Build, because BuildGame reads it while filling the Tables
		// component.
		SceneBuilder.tablesUrl = tables;
		SceneBuilder.Build(SceneBuilder.FindDataDir());

		// A background thread reads stdin, so a blocked ReadLine neither stalls frames nor keeps
		// the process alive.
		Thread reader = new Thread(() => {
			string line;
			while ((line = System.Console.In.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		// Each pass runs at most one command, and runs a frame only when no line is waiting. The
		// loop ends on PlayerLoop.quit, a "quit" command, or closed input once the queue is
		// drained.
		while (!PlayerLoop.quit) {
			string line;
			if (lines.TryTake(out line)) {
				if (!Execute(line.Trim())) break;
			} else if (lines.IsCompleted) {
				break;
			} else {
				PlayerLoop.Frame();
			}
		}
		// PlayerPrefs are saved however the loop ends.
		PlayerPrefs.Save();
		return 0;
	}

	static bool Execute(string line)
	{
		// Blank lines and lines starting with "#" are not echoed and advance no game time.
		if (line == string.Empty || line.StartsWith("#")) return true;
		System.Console.WriteLine("> " + line);
		// The line splits into a command word and the rest, so "press Shop items" passes "Shop
		// items" whole.
		string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string rest = words.Length > 1 ? words[1] : string.Empty;
		try {
			switch (words[0]) {
			case "tap":
				PlayerLoop.Tap(ScreenPoint(rest));
				break;
			case "drag":
				string[] points = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				// ScreenPoint reads only the first two numbers, so the press lands at X Z.
				PlayerLoop.PointerDown(ScreenPoint(rest));
				PlayerLoop.Run(0.3f);
				// drag X Z X2 Z2: the held pointer then moves to the second point, as a finger dragging the view.
				if (points.Length >= 4) {
					Vector2 from = ScreenPoint(rest), to = ScreenPoint(points[2] + " " + points[3]);
					// Ten frames move the pointer by tenths of the way. From (0, 0) to (100, 50),
					// the first step is (10, 5) and the tenth lands exactly on the target.
					for (int i = 1; i <= 10; i++) {
						PlayerLoop.PointerDown(new Vector2(Mathf.Lerp(from.x, to.x, i / 10f), Mathf.Lerp(from.y, to.y, i / 10f)));
						PlayerLoop.Frame();
					}
				}
				PlayerLoop.PointerUp();
				break;
			case "press":
				// "press #3" picks the control by the index that the screen command prints;
				// anything else presses by text.
				bool pressed = rest.StartsWith("#") ? GUIScreen.Press(int.Parse(rest.Substring(1))) : GUIScreen.Press(rest);
				if (!pressed) System.Console.WriteLine("no button " + rest);
				break;
			case "type":
				GUIScreen.Type(rest);
				break;
			case "key":
				PlayerLoop.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
				break;
			case "scroll":
				PlayerLoop.Scroll(Number(rest));
				break;
			case "wait":
				// wait and the report commands return early, so they skip the extra 0.2 seconds
				// that acting commands get.
				PlayerLoop.Run(Number(rest));
				return true;
			case "screen":
				PrintScreen();
				return true;
			case "world":
				Camera view = GameCamera.current ? GameCamera.current : Camera.main;
				System.Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  camera {0} ({1:0.##}, {2:0.##}, {3:0.##})", view.name, view.transform.position.x, view.transform.position.y, view.transform.position.z));
				foreach (GameObject go in PlayerLoop.VisibleObjects()) {
					Vector3 p = go.transform.position;
					string name = go.name;
					// The full path is built by prepending each parent's name, for example
					// "dungeon/Ground".
					for (Transform t = go.transform.parent; t != null; t = t.parent) name = t.name + "/" + name;
					Material look = go.GetComponent<Renderer>().sharedMaterial;
					System.Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} ({1:0.##}, {2:0.##}, {3:0.##}){4}", name, p.x, p.y, p.z,
						look == null ? string.Empty : " [" + look.name.Replace(" (Instance)", string.Empty) + "]"));
				}
				return true;
			case "quit":
				return false;
			default:
				System.Console.WriteLine("unknown command " + words[0]);
				return true;
			}
		} catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException) {
			System.Console.WriteLine("bad command: " + e.Message);
			return true;
		}
		// After each acting command, 0.2 seconds of game time runs so its effects appear before
		// the next line.
		PlayerLoop.Run(0.2f);
		return true;
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	// The screen point of the world point (X, 0, Z), seen by the camera the game is using.
	static Vector2 ScreenPoint(string text)
	{
		string[] xz = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Unlike the world command, this falls back to Camera.main when GameCamera.current exists
		// but its object is inactive.
		Camera cam = GameCamera.current && GameCamera.current.gameObject.activeInHierarchy ? GameCamera.current : Camera.main;
		// The point is projected at ground height y 0, the top face of each scene's ground box.
		Vector3 p = cam.WorldToScreenPoint(new Vector3(Number(xz[0]), 0, Number(xz[1])));
		return new Vector2(p.x, p.y);
	}

	static void PrintScreen()
	{
		for (int i = 0; i < GUIScreen.controls.Count; i++) {
			GUIScreen.Control c = GUIScreen.controls[i];
			string text = c.text == null ? string.Empty : c.text.Replace("\n", " / ");
			System.Console.WriteLine("  #" + i + " " + c.kind + (text != string.Empty ? " \"" + text + "\"" : string.Empty)
				+ (string.IsNullOrEmpty(c.image) ? string.Empty : " [" + c.image + "]") + (c.enabled ? string.Empty : " (disabled)"));
		}
		// Only labels with text, an enabled renderer and an active object are printed, which hides
		// the selector labels that Label creates with renderers off.
		foreach (TextMesh label in (TextMesh[])UnityEngine.Object.FindObjectsOfType(typeof(TextMesh))) {
			Renderer r = label.GetComponent<Renderer>();
			if (label.text != string.Empty && r != null && r.enabled && label.gameObject.activeInHierarchy)
				System.Console.WriteLine("  label \"" + label.text + "\"");
		}
		foreach (GUIText text in (GUIText[])UnityEngine.Object.FindObjectsOfType(typeof(GUIText)))
			if (text.text != string.Empty && text.enabled && text.gameObject.activeInHierarchy)
				System.Console.WriteLine("  text \"" + text.text + "\"");
	}
}
