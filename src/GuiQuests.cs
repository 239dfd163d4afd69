using UnityEngine;
using System.Collections;

/// <summary>
/// A view entry for one player quest. title holds a localisation key, text holds text that is
/// already resolved, and isEmpty marks quests that have no reward items.
/// </summary>
public class GuiQuest {
	public PlayerQuest playerQuest;
	public Texture2D icon;
	public string title;
	public string text;
	public bool canBeCompleted;
	public bool isEmpty;
}

public class GuiQuests : GuiWindow {
	public Texture2D questIcon;
	public Texture2D newQuestIcon;
	public Texture2D completedQuestIcon;
	public GUIStyle dialogStyle;
	public GUIStyle rewardStyle;
	public GUIStyle rewardTitleStyle;
	/// <summary>
	/// Shared with GuiQuestsList, which draws these entries as sidebar buttons. It is filled only
	/// by OnQuestUpdate.
	/// </summary>
	public static ArrayList quests;
	public static GuiQuest currentQuest;
	public static GuiQuests instance;
	public static string dragonName="Levin";
	
	void Awake()
	{
		instance=this;
		quests=new ArrayList();			
		PlayerQuests.QuestsUpdateEvent+=OnQuestUpdateEvent;
		PlayerQuests.QuestCompleteEvent+=OnQuestUpdate;
	}
	
	void OnDestroy()
	{
		
		PlayerQuests.QuestsUpdateEvent-=OnQuestUpdateEvent;
		PlayerQuests.QuestCompleteEvent-=OnQuestUpdate;
	}
	
	void OnQuestUpdateEvent(){
		this.OnQuestUpdate();
	}
	
	/// <summary>
	/// Entries are matched to player quests by quest type name. When several entries match, the
	/// last one wins, and an unmatched quest gets a new entry. The quest picked for display is the
	/// first one that is incomplete, not mail, displayable, and either completable or new. Any
	/// incomplete mail quest triggers a mailbox check.
	/// </summary>
	void OnQuestUpdate(string questName="")
	{
		GuiQuest displayQuest=null;
		bool checkedMails=false;
		foreach (PlayerQuest playerQuest in PlayerQuests.playerQuests) {
			GuiQuest guiQuest=null;
			foreach (GuiQuest otherQuest in quests) {
				if(otherQuest.playerQuest.questType.name==playerQuest.questType.name)
				{
					guiQuest=otherQuest;
				}
			}
			
			if(guiQuest==null)
			{
				guiQuest=new GuiQuest();
				quests.Add(guiQuest);
			}
			
			guiQuest.playerQuest=playerQuest;
			guiQuest.title="QUEST_"+playerQuest.questType.name+"_TITLE";
			guiQuest.text=Language.GetValue("QUEST_"+playerQuest.questType.name);
			guiQuest.canBeCompleted=playerQuest.CanBeCompleted();
			if(guiQuest.playerQuest.questType.rewardItems.Length==0)
				guiQuest.isEmpty=true;
			
			// Icon priority is: the quest type's own icon, then the new icon, then the completable
			// icon, then the default icon.
			if(guiQuest.playerQuest.questType.icon!=null)
			{
				guiQuest.icon=guiQuest.playerQuest.questType.icon;
			}else if(guiQuest.playerQuest.isNew)
			{
				guiQuest.icon=newQuestIcon;
			}else if(guiQuest.canBeCompleted)
			{
				guiQuest.icon=completedQuestIcon;
			}else
			{
				guiQuest.icon=questIcon;
			}
			
			if(!guiQuest.playerQuest.completed&&!guiQuest.playerQuest.questType.isMail&&guiQuest.playerQuest.questType.display&&displayQuest==null)
			{
				if(guiQuest.canBeCompleted||guiQuest.playerQuest.isNew)
					displayQuest=guiQuest;
			}
			
			if(!guiQuest.playerQuest.completed&&guiQuest.playerQuest.questType.isMail)
				checkedMails=true;
		}
		
		if(checkedMails)
			Mailbox.CheckMails(false);
		
		if(instance!=null&&displayQuest!=null){
			StartCoroutine(YieldDisplay(displayQuest));
		}
	}

	/// <summary>
	/// The delay is decided before waiting. If the window was already open when this started, the
	/// delay is 0.1, which selects DelayedDisplay; otherwise it is 1, which selects AnimatedShow.
	/// The completed check after the wait stops a quest that was finished in the meantime from
	/// popping up.
	/// </summary>
	public IEnumerator YieldDisplay(GuiQuest displayQuest)
	{
		GuiCraft.instance.display=false;
		float delay=1F;
		if(display)
			delay=0.1F;
		while(display||!CanDisplay())
		{
			yield return new WaitForEndOfFrame();
		}
		if(!displayQuest.playerQuest.completed)
			Display(displayQuest,delay);
	}
	
	/// <summary>
	/// Asking again for the quest that is already animating in does nothing. Any delay above 0.1
	/// plays the animated show. A delay of 0.1 or less, such as the 0 passed by sidebar clicks,
	/// goes through DelayedDisplay instead.
	/// </summary>
	public void Display(GuiQuest quest,float delay)
	{
		if(currentQuest==quest && animatedShow)
			return;
		
		currentQuest=quest;
		if(currentQuest!=null)
		{
			wndIcon=currentQuest.icon;
			
			wndRect.height=400;
			OnResize();
			if(delay>0.1F)
				StartCoroutine(AnimatedShow(0.1F));
			else
				StartCoroutine(DelayedDisplay(delay));
		}
	}
	
	void OnGUI()
	{	
		Wnd (OnWnd,false);
	}
	
	void OnWnd(int windowID)
	{
		WndTitle(currentQuest.title);
		bool guiStatus=GUI.enabled;
				
		GUILayout.BeginVertical();
			
		// QUEST COMPLETED
		if(currentQuest.canBeCompleted&&!currentQuest.isEmpty){
			GUILayout.Label(Language.GetValue("QUEST_COMPLETED"),rewardTitleStyle);
			GUILayout.FlexibleSpace();
		}else{
		// QUEST TEXT
			GUILayout.BeginHorizontal(Gui.boxStyle);
			
			if (currentQuest.playerQuest.questType.avatar!=null) {
				GUILayout.Label(currentQuest.playerQuest.questType.avatar);
			}
			
			string questText=currentQuest.text;
			string questProgress=string.Empty;
			// Progress is shown only when a quest has exactly one requirement of a kind. The
			// entity value comes from the first progress record, or 0 if there is none. For
			// example, 3 kills out of 10 gives "3/10".
			if(currentQuest.playerQuest.questType.requiredEntities.Length==1)
			{
				int entityProgress=0;
				PlayerQuestEntityProgress entityProgressInfo=null;
				if(currentQuest.playerQuest.entitiesProgress.Count>0)
					entityProgressInfo=currentQuest.playerQuest.entitiesProgress[0] as PlayerQuestEntityProgress;
				if(entityProgressInfo!=null)
					entityProgress=entityProgressInfo.progress;
				questProgress=entityProgress+"/"+currentQuest.playerQuest.questType.requiredEntities[0].count;
			}
			
			// When a quest has one required item and one required entity, the item count replaces
			// the entity progress.
			if(currentQuest.playerQuest.questType.requiredItems.Length==1)
			{
				questProgress=PlayerItems.GetItem(currentQuest.playerQuest.questType.requiredItems[0].typeName,true).count+"/"+currentQuest.playerQuest.questType.requiredItems[0].count;
			}
			
			if(questProgress!=string.Empty)
			{
				questText+="\n\n<b>"+Language.GetValue("PROGRESS",questProgress)+"</b>";
			}
			
			GUILayout.Label(questText,dialogStyle);
			GUILayout.EndHorizontal();
		}
		// A picture is drawn only on the text view of a quest that has no avatar.
		if(!currentQuest.canBeCompleted&&currentQuest.playerQuest.questType.avatar==null&&currentQuest.playerQuest.questType.picture!=null)
		{
			GUILayout.FlexibleSpace();
			GUILayout.Label(currentQuest.playerQuest.questType.picture);
			GUILayout.FlexibleSpace();
		}
			
		// QUEST REWARDS
		if(!currentQuest.isEmpty){
			GUILayout.BeginHorizontal(Gui.boxStyle);
			GUILayout.FlexibleSpace();
			GUILayout.Label(Language.GetValue("QUEST_REWARDS"),rewardStyle);
			foreach (ItemPrice itemPrice in currentQuest.playerQuest.questType.rewardItems) {
				GUILayout.Label(new GUIContent(itemPrice.count.ToString(),itemPrice.GetItemType().icon),rewardStyle);
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		
		if(!currentQuest.isEmpty)
			GUILayout.FlexibleSpace();
		
		EnterDragonName();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// ACCEPT BUTTON
		if(currentQuest.canBeCompleted)
		{
			// quest has no rewards
			if(currentQuest.isEmpty)
			{
				// The Continue button stays disabled on the dragon quest while the name field is
				// empty.
				if(currentQuest.playerQuest.questType.name==DragonCustomize.dragonQuestName&&dragonName==string.Empty)
				{
					GUI.enabled=false;
				}
				if(GUILayout.Button(Language.GetValue("CONTINUE"),GUILayout.Width(200),GUILayout.Height(50))){
					if(currentQuest.playerQuest.questType.name==DragonCustomize.dragonQuestName)
					{
						DragonCustomize.SetDragonName(dragonName);
					}
					PlayerQuests.CompleteQuest(currentQuest.playerQuest);
					HideNow();
				}
				GUI.enabled=guiStatus;
			}else if(GUILayout.Button(new GUIContent(Language.GetValue("COMPLETE"),Gui.instance.agreeButtonTexture),GUILayout.Width(200),GUILayout.Height(50))){
				PlayerQuests.CompleteQuest(currentQuest.playerQuest);
				StartCoroutine(AnimatedHide());
				Sound.PlaySound("success");
			}
		}else
		if(GUILayout.Button(Language.GetValue("OK"),GUILayout.Width(200),GUILayout.Height(50))){
			currentQuest.playerQuest.isNew=false;
			if(currentQuest.icon==newQuestIcon)
				currentQuest.icon=questIcon;
			HideNow();
			OnQuestUpdate();
			Sound.PlaySound("click");
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		
		EndWndScroll();
	}
	
	/// <summary>
	/// The name field allows at most 20 characters. An edit that adds any character from
	/// dragonNameBadChars is dropped, so the field keeps its previous value.
	/// </summary>
	void EnterDragonName()
	{
		if(currentQuest.playerQuest.questType.name==DragonCustomize.dragonQuestName)
		{
			GUILayout.Label(Language.GetValue("DIALOG_DRAGON_NAME"));
			string newName=GUILayout.TextField(dragonName,20);
			if(newName.IndexOfAny(DragonCustomize.dragonNameBadChars)<0)
				dragonName=newName;
		}
	}
}
