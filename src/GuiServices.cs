/*
 * Draws a right-hand column of 70-pixel service buttons each GUI pass. It draws only when the GUI
 * is shown, the top panel is folded, no window is active and the start scene isn't loaded. Each
 * button needs its own level threshold and service condition, and the buttons shown are stacked 64
 * pixels apart from y = 78, so a hidden one leaves no gap. The ad and purchase buttons open a
 * yes/no dialog whose callback acts only on a yes answer.
 */
using UnityEngine;

public class GuiServices : MonoBehaviour
{
	public Texture2D facebookIcon;
	public Texture2D likeIcon;
	public Texture2D pocketChangeIcon;
	public Texture2D adIcon;
	public Texture2D videoAdIcon;
	public Texture2D coinsIcon;
	public Texture2D clockIcon;
	public Texture2D firstPurchaseIcon;
	public static GuiServices instance;

	void Awake()
	{
		instance = this;
	}

	void OnGUI()
	{
		if (!Gui.display || !GuiTopPanel.fold) return;
		if (Gui.isActive) return;
		if (Scenes.loadedSceneType != null && Scenes.loadedSceneName == "start") return;
		GuiScale.Scale();
		float x = GuiScale.width - 74;
		float y = 78;
		// Example: at level 4 the first button is skipped, so the like button, if not yet liked,
		// sits at y = 78.
		int level = Player.GetLevel();

		if (level > 4) {
			if (GUI.Button(new Rect(x, y, 70, 70), facebookIcon, GuiQuestsList.instance.questButtonStyle)) {
				Sound.PlaySound("window");
				GuiSocial.instance.Display();
			}
			y += 64;
		}

		if (!GameLike.liked && level > 3) {
			if (GUI.Button(new Rect(x, y, 70, 70), likeIcon, GuiQuestsList.instance.questButtonStyle)) {
				GameLike.Display();
			}
			y += 64;
		}

		if (Chartboost.loaded && level > 3) {
			if (GUI.Button(new Rect(x, y, 70, 70), adIcon, GuiQuestsList.instance.questButtonStyle)) {
				GuiDialog.YesNoDialog("DIALOG_AD_TITLE", "DIALOG_AD", coinsIcon, OnChartboostDialog);
			}
			y += 64;
		}

		if (UnityAdsService.loaded && level > 2) {
			if (GUI.Button(new Rect(x, y, 70, 70), videoAdIcon, GuiQuestsList.instance.questButtonStyle)) {
				GuiDialog.YesNoDialog("DIALOG_VIDEO_AD_TITLE", "DIALOG_VIDEO_AD", clockIcon, OnUnityAdsDialog);
			}
			y += 64;
		}

		// Shown only to a player with zero payments, at level 5 or more, in the main scene.
		if (Player.instance.payments == 0 && level > 4 && Scenes.loadedSceneName == "main") {
			if (GUI.Button(new Rect(x, y, 70, 70), firstPurchaseIcon, GuiQuestsList.instance.questButtonStyle)) {
				GuiDialog.YesNoDialog("DIALOG_FIRST_PURCHASE_TITLE", "DIALOG_FIRST_PURCHASE", firstPurchaseIcon, OnFirstPurchaseDialog);
			}
			y += 64;
		}
	}

	public void OnChartboostDialog(bool answer)
	{
		if (!answer) return;
		Chartboost.Display();
	}

	public void OnUnityAdsDialog(bool answer)
	{
		if (!answer) return;
		UnityAdsService.instance.Show();
	}

	public void OnFirstPurchaseDialog(bool answer)
	{
		if (!answer) return;
		GuiShop.instance.DisplayPayments();
	}
}
