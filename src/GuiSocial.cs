/*
 * Shows a window of link buttons for the social pages, the developer and support, plus a button
 * that opens the promo window. Each link button opens a URL from the inspector fields and logs an
 * event with a fixed page label. The promo button hides this window before it displays the promo
 * one. Drawing happens only while display is set, through the base Wnd.
 */
using UnityEngine;

public class GuiSocial : GuiWindow
{
	public Texture2D fbIcon;
	public string facebookFullURL;
	public string facebookShortURL;
	public Texture2D vkIcon;
	public string vkURL;
	public Texture2D publisherIcon;
	public string publisherURL;
	public Texture2D developerIcon;
	public string developerURL;
	public Texture2D supportIcon;
	public string supportURL;
	public Texture2D inviteIcon;
	public Texture2D screenshotIcon;
	public GUIStyle buttonStyle;
	public static GuiSocial instance;
	private bool firstShow = true;

	private void Awake()
	{
		instance = this;
	}

	void OnGUI()
	{
		if (!display) return;
		if (firstShow && FB.loading) firstShow = false;
		Wnd(OnWnd);
	}

	void OnWnd(int windowID)
	{
		WndTitle("SERVICES_TITLE");
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(new GUIContent(Language.GetValue("FACEBOOK_GROUP_BUTTON"), fbIcon), buttonStyle)) {
			OpenFacebookPage();
			FlurryEvents.openPage("fb.com");
		} if (GUILayout.Button(new GUIContent(Language.GetValue("SERVICE_VK"), vkIcon), buttonStyle)) {
			OpenPage(vkURL);
			FlurryEvents.openPage("vk.com");
		} if (GUILayout.Button(new GUIContent(Language.GetValue("SERVICE_DEVELOPER"), developerIcon), buttonStyle)) {
			OpenPage(developerURL);
			FlurryEvents.openPage("evdarel.com");
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(new GUIContent(Language.GetValue("SERVICE_SUPPORT"), supportIcon), buttonStyle)) {
			OpenPage(supportURL);
			FlurryEvents.openPage("support");
		} if (GUILayout.Button(new GUIContent(Language.GetValue("SERVICE_PROMO"), GuiPromo.instance.wndIcon), buttonStyle)) {
			HideNow();
			GuiPromo.instance.Display();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		EndWndScroll();
	}

	/// <summary>
	/// Opens the short URL first. If that call returns within one second, measured with
	/// realtimeSinceStartup so time scale has no effect, the full URL is opened as well.
	/// </summary>
	public static void OpenFacebookPage()
	{
		float startTime = Time.realtimeSinceStartup;
		Application.OpenURL(instance.facebookShortURL);
		if ((Time.realtimeSinceStartup - startTime) <= 1) Application.OpenURL(instance.facebookFullURL);
	}

	public static void OpenPage(string url)
	{
		Application.OpenURL(url);
	}
}
