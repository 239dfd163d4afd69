/*
 * Runs a modal window where the player types a promo code and redeems it. Display clears the
 * previous code and resolved reward, then OnGUI draws the window each frame while it is shown.
 * Once GamePromo accepts the typed code, its promo type is cached and the text field is replaced
 * by the reward. The agree button spends the code through GamePromo.Use and closes the window.
 */
using UnityEngine;

public class GuiPromo : GuiWindow {
	public static GuiPromo instance;
	public static string promoCode = string.Empty;
	private PromoType promoType;

	void Awake()
	{
		instance=this;
	}
	
	public void Display()
	{
		// Clearing both fields means a reopened window starts at the text field with the agree
		// button disabled.
		promoCode=string.Empty;
		promoType=null;
		display=true;
	}
	
	void OnGUI()
	{
		if(!this.display)return;
		Wnd (OnWnd,false);
	}
	
	void OnWnd(int windowID)
	{
		WndTitle("SERVICE_PROMO");
		bool guiStatus=GUI.enabled;

			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			GUILayout.Label(Language.GetValue("PROMO_HINT"));
			if(promoType==null)
			{
				// Input is capped at 14 characters. The code is checked on every frame in which
				// the field is non-empty, so a valid code is picked up as soon as it is typed.
				promoCode=GUILayout.TextField(promoCode,14,GUILayout.Width(390));
				if(promoCode!=string.Empty&&GamePromo.CheckCode(promoCode))
				{
					promoType=GamePromo.GetPromoType(promoCode);
				}
			}else
			{
				// After the code resolves, the field is no longer drawn, so the code can't be
				// edited again until Display is called.
				GUILayout.Label(new GUIContent(promoType.reward.count.ToString(),promoType.reward.GetItemType().icon),GuiQuests.instance.rewardStyle);
			}
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if(promoType==null)
			{
				// The button stays disabled until a code resolves. GUI.enabled is restored
				// afterwards so later controls are not greyed out.
				GUI.enabled=false;
			}
			if(GUILayout.Button(Gui.instance.agreeButtonTexture,GUILayout.Width(140)))
			{
				if(promoType!=null)
					GamePromo.Use(promoCode);
				HideNow();
			}
			GUI.enabled=guiStatus;
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
	}
}
