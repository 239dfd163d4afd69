/*
 * Base class for the game's modal windows. A subclass calls Wnd from OnGUI with a draw function
 * that starts with WndTitle and ends with EndWndScroll or CloseButton, so the optional scroll view
 * is balanced. Wnd draws nothing while the global GUI or this window is hidden. On the first frame
 * after display turns on, it plays the open sound and resets the scroll. OnResize lays out the
 * rect from the size saved in Start, and the coroutines show or hide the window over time.
 */
using UnityEngine;
using System.Collections;

public class GuiWindow : MonoBehaviour
{
	public bool display;
	public Texture2D wndIcon;
	public bool closeButton;
	public Rect wndRect;
	public Rect wndMaxRect;
	public bool wndMaxCrop = true;
	public bool centerizeX = true;
	public bool centerizeY = true;
	public bool enableWndScroll;
	public Vector2 wndScroll;
	public bool maximizeWidth;
	public bool maximizeHeight;
	public int verticalShift;
	public int screenBorder = 20;
	[System.NonSerialized] public bool animatedShow;
	[System.NonSerialized] public Rect defaultWndRect;
	/// <summary>
	/// Set while the window is hidden so the next visible Wnd call runs OnDisplay once.
	/// </summary>
	private bool displayEvent = true;
	/// <summary>
	/// Each instance takes the next id in Start, so ids are unique from 10000 upward within a run.
	/// </summary>
	public static int nextWndId = 10000;
	[System.NonSerialized]
	public int wndId;

	void Start()
	{
		defaultWndRect = wndRect;
		wndId = nextWndId;
		nextWndId++;
	}

	/// <summary>
	/// Starts from the Start-time rect and centres it. It then optionally stretches to the screen
	/// minus screenBorder, and with wndMaxCrop it clamps to wndMaxRect, re-centring, and finally to
	/// the screen. Example: on a 1000-wide screen with border 20, maximizeWidth gives width 960 at
	/// x = 20; a wndMaxRect width of 800 then gives 800 at x = 100 when centerizeX is set.
	/// </summary>
	public void OnResize()
	{
		wndRect = defaultWndRect;
		Centerize();
		if (maximizeWidth) {
			wndRect.width = GuiScale.width - (screenBorder * 2);
			wndRect.x = screenBorder;
		}
		if (maximizeHeight) {
			wndRect.height = GuiScale.height - (screenBorder * 2);
			wndRect.y = screenBorder;
		}
		if (wndMaxCrop) {
			if (wndRect.width > wndMaxRect.width) {
				wndRect.width = wndMaxRect.width;
				Centerize();
			}
			if (wndRect.height > wndMaxRect.height) {
				wndRect.height = wndMaxRect.height;
				Centerize();
			}
			if (wndRect.width > GuiScale.width) {
				wndRect.width = GuiScale.width;
				wndRect.x = 0;
			}
			if (wndRect.height > GuiScale.height) {
				wndRect.height = GuiScale.height;
				wndRect.y = 0;
			}
		}
	}

	public void Centerize()
	{
		if (centerizeX) wndRect.x = (GuiScale.width / 2) - (wndRect.width / 2);
		if (centerizeY) wndRect.y = (GuiScale.height / 2) - (wndRect.height / 2) + verticalShift;
	}

	public IEnumerator AnimatedShow(float timer = 0.1f)
	{
		animatedShow = true;
		yield return new WaitForSeconds(timer);
		OnResize();
		display = true;
		// The window starts two heights above the screen and falls at 2000 pixels per second,
		// clamped so it stops exactly at its laid-out y.
		float y = -wndRect.height * 2;
		float targetY = wndRect.y;
		while (y < targetY) {
			y += Time.deltaTime * 2000;
			if (y > targetY) y = targetY;
			wndRect = new Rect(wndRect.x, y, wndRect.width, wndRect.height);
			yield return new WaitForEndOfFrame();
		}
		animatedShow = false;
	}

	public IEnumerator AnimatedHide()
	{
		float y = wndRect.y;
		// Slides down at 5000 pixels per second until the top edge passes the screen height, and
		// only then hides the window.
		while (y < GuiScale.height) {
			y += Time.deltaTime * 5000;
			wndRect = new Rect(wndRect.x, y, wndRect.width, wndRect.height);
			yield return new WaitForEndOfFrame();
		}
		display = false;
	}

	public void Display(bool show = true, float delay = 0)
	{
		if (!show) {
			display = false;
			return;
		}
		if (delay == 0) display = true;
		else StartCoroutine(DelayedDisplay(delay));
	}

	public IEnumerator DelayedDisplay(float delay = 1)
	{
		yield return new WaitForSeconds(delay);
		while (!CanDisplay()) yield return new WaitForEndOfFrame();
		display = true;
	}

	/// <summary>
	/// A window may appear only when no window is active, the character has no current action and
	/// no dropped items remain.
	/// </summary>
	public static bool CanDisplay()
	{
		if (Gui.isActive) return false;
		if (PlayerCharacter.instance.currentAction != string.Empty) return false;
		if (GameDrop.dropedItems > 0) return false;
		return true;
	}

	public void OnDisplay()
	{
		Sound.PlaySound("window");
		wndScroll = new Vector2(0, 0);
	}

	public void Wnd(GUI.WindowFunction wndFunction, bool modalClose = true, bool changeSkin = true)
	{
		GuiScale.Scale();
		if (!Gui.display) return;
		if (!display) {
			displayEvent = true;
			return;
		}
		if (displayEvent) {
			OnDisplay();
			displayEvent = false;
		}
		if (changeSkin) GUI.skin = Gui.instance.skin;
		ModalBackground(modalClose);
		wndRect = GUILayout.Window(wndId, wndRect, wndFunction, string.Empty, GUILayout.MaxWidth(GuiScale.width), GUILayout.MaxHeight(GuiScale.height));
	}

	public void WndTitle(string languageTitleId)
	{
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (closeButton) GUILayout.Space(Gui.closeButtonStyle.fixedWidth);
		GUILayout.Label(new GUIContent(Language.GetValue(languageTitleId), wndIcon), Gui.wndTitleStyle);
		// Every titled window sets this on each draw; CanDisplay and the service buttons read it.
		Gui.isActive = true;
		GUILayout.FlexibleSpace();
		if (closeButton) if (GUILayout.Button(string.Empty, Gui.closeButtonStyle)) {
			HideNow();
		}
		GUILayout.EndHorizontal();
		if (enableWndScroll) {
			wndScroll = TapScroll(wndScroll);
			wndScroll = GUILayout.BeginScrollView(wndScroll);
		}
	}

	public void EndWndScroll()
	{
		if (enableWndScroll) GUILayout.EndScrollView();
	}

	public void ModalBackground(bool close = false)
	{
		if (GUI.Button(new Rect(0, 0, GuiScale.width, GuiScale.height), string.Empty, Gui.modalBackgroundStyle)) {
			// Edges use strict comparisons, so a click exactly on the border counts as outside. A
			// click outside closes the window only when close is true.
			if (Event.current.mousePosition.x > wndRect.x && Event.current.mousePosition.x < (wndRect.x + wndRect.width) && Event.current.mousePosition.y > wndRect.y && Event.current.mousePosition.y < (wndRect.y + wndRect.height)) return;
			if (close) display = false;
		}
	}

	public void CloseButton(string languageTextId = "OK")
	{
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(Language.GetValue(languageTextId), GUILayout.Width(200), GUILayout.Height(50))) HideNow();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		EndWndScroll();
	}

	public void SmallCloseButton(int rightBorder = 0)
	{
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(string.Empty, Gui.closeButtonStyle)) HideNow();
		GUILayout.Space(rightBorder);
		GUILayout.EndHorizontal();
	}

	public void HideNow()
	{
		Sound.PlaySound("click");
		display = false;
	}

	public Vector2 TapScroll(Vector2 scroll)
	{
		// Adds the vertical movement of every moving touch this frame, so several fingers add
		// together.
		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Moved) scroll.y += touch.deltaPosition.y;
		}
		return scroll;
	}
}
