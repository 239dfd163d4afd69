/*
 * The debug console window is drawn over the game, and typed commands are passed to Console.Exec.
 * It opens by a key or by a hidden tap sequence. While it is shown, OnGUI handles Return,
 * arrow-key history and Escape, and WndDisplay lays out the log, the input field and the buttons.
 * The last executed command is saved in PlayerPrefs and reloaded as the first history entry.
 */
using System;
using UnityEngine;
using System.Collections;

public class ConsoleGui : MonoBehaviour {

	public bool display;
	public KeyCode firstKey = KeyCode.LeftControl;
	public KeyCode secondKey = KeyCode.BackQuote;

	public GUIStyle invisibleButtonStyle;

	public static ConsoleGui instance;
	private Rect wnd = new Rect (100, 100, 800, 500);
	private Vector2 wndTextScroll = new Vector2();

	private string wndTextField = string.Empty;

	private ArrayList lastText = new ArrayList();
	private int lastTextId = 0;

	private int displayCounter = 0;
	private int displayMaxCounter = 5;
	private Boolean displayUnlock = false;

	void Awake() {
		instance = this;
		
		if(PlayerPrefs.HasKey("console")) {
			lastText.Add(PlayerPrefs.GetString("console"));
		}
	}

	public static void Display(bool show) {
		Resize ();
		instance.display = show;
	}

	public static void Resize() {
		// The window is docked along the bottom edge at full screen width and keeps its height.
		instance.wnd = new Rect(0, Screen.height - instance.wnd.height, Screen.width, instance.wnd.height);
	}

	void Update () {
		if (Input.GetKeyDown(secondKey)) {
			Resize();
			display = !display;
		}
	}

	void OnGUI () {
		if(!display) {
			// Hidden unlock: five taps on the invisible top-left area arm it, then five taps on
			// the area to its right open the console.
			if(!displayUnlock && GUI.Button(new Rect(10, 10, 150, 100), string.Empty, invisibleButtonStyle)) {
				displayCounter++;
				if(displayCounter >= displayMaxCounter) {
					displayCounter = 0;
					displayUnlock = true;
				}
			}
			if(displayUnlock && GUI.Button(new Rect(150, 10, 150, 100), string.Empty, invisibleButtonStyle)) {
				displayCounter++;
				if(displayCounter >= displayMaxCounter) {
					displayCounter = 0;
					displayUnlock = false;
					display = true;
				}
			}
			return;
		}
		
		wnd = GUILayout.Window(-1, wnd, this.WndDisplay, "Console");
		
		if(Event.current.type == EventType.KeyUp){
			if(GUI.GetNameOfFocusedControl() == "TextField"){
				// Return executes only a non-empty field and only on key release, so a held key
				// does not repeat the command.
				if(Event.current.keyCode == KeyCode.Return && wndTextField != string.Empty){
					Execute();
				}
				if(lastText.Count > 0) {
					// After Execute, lastTextId equals Count, so Up first shows the newest entry
					// and stops at index 0; Down past the newest entry clears the field.
					if(Event.current.keyCode == KeyCode.UpArrow) {
						if(lastTextId > 0) {
							lastTextId--;
						}
						wndTextField = lastText[lastTextId] as string;
					} else if(Event.current.keyCode == KeyCode.DownArrow) {
						if(lastTextId < lastText.Count-1) {
							lastTextId++;
							wndTextField = lastText[lastTextId] as string;
						} else {
							wndTextField = string.Empty;
						}
					}
				}
				
			}
			if(Event.current.keyCode == KeyCode.Escape){
				display = false;
			}
		}
	}
	
	void WndDisplay (int wndId) {
		wndTextScroll = GUILayout.BeginScrollView(wndTextScroll);
			GUI.SetNextControlName("TextArea");
			GUILayout.TextArea(Console.GetLog(), GUILayout.ExpandHeight(true));
			if(GUI.GetNameOfFocusedControl() != "TextArea") {
				// Scrolling to a far y keeps the log at its bottom unless the user has focused the
				// log to read it.
				GUI.ScrollTo(new Rect(0, 50000, 0, 0));
			}
		GUILayout.EndScrollView();
		GUILayout.BeginHorizontal();
			GUI.SetNextControlName("TextField");
			wndTextField = GUILayout.TextField(wndTextField, 5000, GUILayout.Height(100));
			if(GUILayout.Button("Execute", GUILayout.Width(100), GUILayout.Height(100))) {
				Execute();
			}
			if(GUILayout.Button("Close", GUILayout.Width(100), GUILayout.Height(100))) {
				display = false;
			}
		GUILayout.EndHorizontal();
		GUI.DragWindow();
	}

	void Execute() {
		Console.Exec(wndTextField);
		lastText.Add(wndTextField);
		// Pointing one past the end makes the next Up land on the command just run.
		lastTextId = lastText.Count;
		PlayerPrefs.SetString("console", wndTextField);
		wndTextField = string.Empty;
	}
	
}
