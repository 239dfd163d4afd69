/*
 * Shows a short centred line of quest progress, such as a quest title followed by "5/10", whenever
 * an item is added or a quest entity makes progress. Both PlayerItems and PlayerQuests events are
 * subscribed in Awake and removed in OnDestroy. SetProgressText starts a countdown. OnGUI draws
 * the text until the countdown runs out and fades it during the last 1.5 seconds. Nothing is shown
 * while the quests window is open, and opening it cancels any message that is still pending.
 */
using UnityEngine;

public class GuiQuestProgress : MonoBehaviour {
	public string progressText=string.Empty;
	public GUIStyle progressTextStyle;
	public Rect progressTextRect;
	public Color showColor;
	public Color hideColor;
	private float progressShowTimer=0F;
	
	void Awake()
	{
		PlayerItems.ItemAddEvent+=ShowItemProgress;
		PlayerQuests.QuestEntityProgressEvent+=ShowEntityProgress;
	}
	
	void OnDestroy()
	{
		PlayerItems.ItemAddEvent-=ShowItemProgress;
		PlayerQuests.QuestEntityProgressEvent-=ShowEntityProgress;
	}
	
	void OnResize()
	{
		// The line sits at half the scaled GUI height and spans the full scaled width. The height
		// set in the inspector is kept.
		progressTextRect=new Rect(0,GuiScale.height/2,GuiScale.width,progressTextRect.height);
	}
	
	void OnGUI()
	{
		if(GuiQuests.instance.display){
			progressShowTimer=0F;
			return;
		}
		if(progressShowTimer<=0)return;
		progressShowTimer-=Time.deltaTime;
		if(progressShowTimer<1.5F)
		{
			// Lerp with t = deltaTime*2 eases the colour toward hideColor a little on each frame,
			// instead of reaching it at a fixed time.
			this.progressTextStyle.normal.textColor=Color.Lerp(progressTextStyle.normal.textColor,hideColor,Time.deltaTime*2);
		}
		GuiScale.Scale();
		GUI.Label(progressTextRect,progressText,progressTextStyle);
	}
	
	public void SetProgressText(string text,float timer=5F)
	{
		progressText=text;
		this.progressShowTimer=timer;
		// Resetting the colour makes a new message fully visible, even if it replaces one that was
		// partway through fading.
		this.progressTextStyle.normal.textColor=showColor;
	}
	
	/// <summary>
	/// For every incomplete, non-mail quest that requires this item, the shown count is the
	/// player's current count plus the added count. For example, owning 3, adding 2 and needing 10
	/// gives "Title 5/10". The break leaves only the inner loop, so when several quests match, the
	/// last one written is the one shown.
	/// </summary>
	void ShowItemProgress(string itemName,int count)
	{
		foreach (PlayerQuest playerQuest in PlayerQuests.playerQuests) {
			if(playerQuest.completed)continue;
			if(playerQuest.questType.requiredItems.Length==0)continue;
			if(playerQuest.questType.isMail)continue;
			foreach (ItemPrice itemPrice in playerQuest.questType.requiredItems) {
				if(itemPrice.typeName==itemName)
				{
					SetProgressText(Language.GetValue("QUEST_"+playerQuest.questType.name+"_TITLE")+" "+(PlayerItems.GetItem(itemName,true).count+count)+"/"+itemPrice.count);
					break;
				}
			}
		}
	}
	
	void ShowEntityProgress(string questName,int progress,int maxProgress)
	{
		PlayerQuest playerQuest=PlayerQuests.GetPlayerQuest(questName);
		SetProgressText(Language.GetValue("QUEST_"+playerQuest.questType.name+"_TITLE")+" "+progress+"/"+maxProgress);
	}
}
