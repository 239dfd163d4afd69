/*
 * Shows the daily reward calendar, starting at today's reward and running to the last day, with
 * later days greyed out. The take button plays feedback, starts the level-up character action and
 * calls GameRewards.GiveRewards, which grants the reward. Display resets the selection and opens
 * the window; OnGUI draws it through the shared window helper.
 */
using UnityEngine;


public class GuiRewards : GuiWindow { 
	public GUIStyle prizeStyle;
	public Texture2D prizeIcon;
	public Texture2D promoIcon;
	public static GuiRewards instance;
	private int selectedPrize=-1;
	private Vector2 scroll=new Vector2();
	
	void Awake()
	{
		instance=this;
	}
	
	public void Display()
	{
		selectedPrize=-1;
		display=true;
	}
	
	void OnGUI()
	{	
		Wnd(OnWnd,false);
	}
		
	void OnWnd(int windowID)
	{
		WndTitle(Language.GetValue("REWARDS_TITLE"));
		bool guiStatus=GUI.enabled;

		GUILayout.BeginVertical();
			
		GUILayout.FlexibleSpace();
		GUILayout.Label(Language.GetValue("REWARDS_DAILY"));
		scroll=GUILayout.BeginScrollView(scroll,GUILayout.MinHeight(250));
		GUILayout.BeginHorizontal(Gui.boxStyle);
			// REWARDS
		for(int i=Player.instance.lastRewardsDay;i!=GameRewards.instance.rewards.Length+1;i++){
			RewardItem rewardItem=GameRewards.instance.rewards[i-1];
			string text=rewardItem.count+"\n";
			if(i==Player.instance.lastRewardsDay)
				text+=Language.GetValue("REWARDS_TODAY");
			else{
				text+=Language.GetValue("REWARDS_DAY",i.ToString());
				GUI.enabled=false;
			}
			if(rewardItem.GetItemType()==null)
				print(rewardItem.name);
			GuiItemSlotElement.SimpleSlot(this,rewardItem.GetItemType(),text,false,rewardItem.count);
			// Restoring the state after every slot limits the disabled state to that slot.
			GUI.enabled=guiStatus;
		}
		GUILayout.EndHorizontal();
		GUILayout.EndScrollView();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if(GUILayout.Button(new GUIContent(Language.GetValue("REWARDS_TAKE"),Gui.instance.agreeButtonTexture),GUILayout.Width(300))){
			Sound.PlaySound("success");
			display=false;
			StartCoroutine(PlayerCharacter.Action("level_up",1F,0F));
			GameRewards.GiveRewards();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		
		EndWndScroll();
	}
}
