/*
 * Shows a bobbing arrow above the left bottom panel once a quest update finds "MAIN_STRAWBERRY"
 * present and not completed. The arrow is switched off once move-target control becomes enabled.
 */
using UnityEngine;

public class GuiHelper : MonoBehaviour
{
	public Texture2D helperTexture;
	private float arrowY;
	private bool arrowIncrease;
	private bool shopArrow;
	
	void Start()
	{
		PlayerQuests.QuestsUpdateEvent += CheckQuests;
	}
	
	void CheckQuests()
	{
		PlayerQuest playerQuest = PlayerQuests.GetPlayerQuest("MAIN_STRAWBERRY");
		if (playerQuest != null && !playerQuest.completed)
			shopArrow = true;
	}
	
	void OnGUI()
	{
		// Hides the arrow while another GUI window is active, unless the active window is the
		// shop.
		if (Gui.isActive && !GuiShop.instance.display) return;
		
		GuiScale.Scale();
		GUI.depth = -1000;
		
		if (shopArrow & !GuiShop.instance.display)
		{
			if (!arrowIncrease)
			{
				// arrowY swings between about -15 and 0 at 10 units per second. It is subtracted
				// from the y position, so the arrow moves down by up to 15 pixels and back.
				if (arrowY > -15.0f)
					arrowY -= Time.deltaTime * 10.0f;
				else
					arrowIncrease = true;
			}
			else
			{
				if (arrowY < 0)
					arrowY += Time.deltaTime * 10.0f;
				else
					arrowIncrease = false;
			}
			
			GUI.DrawTexture(new Rect(GuiBottomPanel.instance.panelLeftRect.x + 5, GuiBottomPanel.instance.panelLeftRect.y - 50 - arrowY, 64, 64), helperTexture);
			if (ControlMoveTarget.enable) shopArrow = false;
		}
	}
}
