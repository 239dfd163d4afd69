/*
 * Shows the items an entity state needs, compares them with the player's inventory, and confirms
 * the action when they are met. Entry points set a requirement list (the state's required items,
 * its timer items, or a generated speed-up cost) and call the static Display. Display confirms at
 * once if auto-confirm is on and every item is enough; otherwise it opens the window. OnWnd
 * redraws counts, buy slots, an optional video-ad offer, and agree and cancel buttons. Agreeing
 * passes the list to the entity state's OnSuccess.
 */
using UnityEngine;

public class GuiRequiredItems : GuiWindow {
	public static GuiRequiredItems instance;
	EntityState entityState;
	ItemPrice[] requiredItems;
	private string wndTitle=string.Empty;
	
	void Awake()
	{
		instance=this;
	}
	
	/// <summary>
	/// A price of 1 or less does nothing. Otherwise the cost becomes one "clock" item with a count
	/// equal to the price and a level range of 1 to 1000. Auto-confirm is off, so the player always
	/// sees the window.
	/// </summary>
	public void OnEntitySpeedUp(int price){
		if(price<=1) return;
		instance.requiredItems=new ItemPrice[1];
		instance.requiredItems[0]=new ItemPrice();
		instance.requiredItems[0].typeName="clock";
		instance.requiredItems[0].count=price;
		instance.requiredItems[0].minLevel=1;
		instance.requiredItems[0].maxLevel=1000;
		Display(ControlSelector.currentEntity.state,instance.requiredItems,false);
	}
	
	public void OnEntityRequiredTimerItems(EntityState entityState){
		Display(ControlSelector.currentEntity.state,entityState.currentState.timerItems);
	}
	
	public void OnEntityRequiredItems(EntityState entityState){
		Display(entityState,entityState.currentState.requiredItems);
	}
	
	/// <summary>
	/// Auto-confirm skips the window only when IsEnough(1) holds for every item. An empty list
	/// counts as enough. The "UPGRADE" title overrides the state name while the upgrade button flag
	/// is set.
	/// </summary>
	public static void Display(EntityState newEntityState,ItemPrice[] entityRequiredItems,bool autoConfirm=true){
		instance.entityState=newEntityState;
		instance.requiredItems=entityRequiredItems;
		instance.wndIcon=Entities.GetEntityType(instance.entityState.gameObject.name).icon;
		instance.wndTitle=instance.entityState.currentState.name;
		if(GuiActions.upgradeButton) 
			instance.wndTitle="UPGRADE";
		
		bool haveRequired=true;
		foreach (ItemPrice item in instance.requiredItems) {
			if(!item.IsEnough(1)) 
				haveRequired=false;
		}
		
		if(autoConfirm&&haveRequired)
			instance.OnAgreeButton();
		else
			instance.display=true;
	}
	
	/// <summary>
	/// After a purchase the check runs again with auto-confirm on, so buying the last missing item
	/// confirms the action straight away.
	/// </summary>
	public void OnBuyItem(){
		Display(entityState,requiredItems);
	}
	
	void OnGUI()
	{
		if(entityState==null)
			return;
		
		// Pending drops and the quests window both close this window.
		if(GameDrop.dropedItems>0||GuiQuests.instance.display)
			display=false;
		
		Wnd (OnWnd,false);
	}
	
	void OnWnd(int windowID)
	{
		WndTitle(wndTitle);
		if (instance.entityState.timerOn) {
			GUILayout.Label(Language.GetValue("TIMER",Clocks.ConvertTime(instance.entityState.currentTimer)));
			// The window closes by itself once fewer than 5 time units remain on the entity's
			// timer.
			if(instance.entityState.currentTimer-Clocks.time<5)
				display=false;
		}else{
			GUILayout.Label(Language.GetValue("REQUIRED_ITEMS"));
		}
		
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		bool haveRequired=true;
		foreach (ItemPrice itemPrice in requiredItems) {
			string countStr=string.Empty;
			// An item with any non-zero level bound is listed only when minLevel <= player level <
			// maxLevel. An item outside that range is also left out of the haveRequired check.
			if(itemPrice.minLevel!=0||itemPrice.maxLevel!=0)
			{
				if(itemPrice.minLevel>Player.instance.level||itemPrice.maxLevel<=Player.instance.level) continue;
			}
			
			bool haveEnough=true;
			int count=itemPrice.GetPlayerItem().count;
			// An item with limited uses shows "0 / 1" when none is owned. It is short when its
			// remaining uses can't cover the required count and fewer than two are owned. In that
			// case it gets no count text.
			if(itemPrice.GetPlayerItem().type.maxUsage!=0)
			{
				// item has limited usage
				int remains=itemPrice.GetPlayerItem().type.maxUsage-itemPrice.GetPlayerItem().usage;
				if(itemPrice.GetPlayerItem().count==0)
				{
					countStr="<color=#B00000>"+"0"+"</color>"+" / "+1;
					haveEnough=false;
					haveRequired=false;
				}else if(remains<itemPrice.count&&count<2)
				{
					haveEnough=false;
					haveRequired=false;
				}
			}else{
				countStr=itemPrice.GetPlayerItem().count.ToString();
				// For example, owning 3 of 5 shows a red "3" followed by " / 5", and both flags
				// are cleared.
				if(itemPrice.count>itemPrice.GetPlayerItem().count){
					countStr="<color=#B00000>"+countStr+"</color>";
					haveRequired=false;
					haveEnough=false;
				}
				countStr+=" / "+itemPrice.count;
			}
			if(itemPrice.GetPlayerItem().count==0)
				haveRequired=false;
			
			int needToBuy=itemPrice.count-count;
			// An item that can be used more than once is offered for purchase one at a time.
			// Otherwise the shortfall is bought, for example 5-3 = 2.
			if(itemPrice.GetPlayerItem().type.maxUsage>1)
			{
				needToBuy=1;
			}
			GuiItemSlotElement.PlayerItem(this,itemPrice.GetPlayerItem().type,countStr,!haveEnough,itemPrice.GetPlayerItem(),false,needToBuy);
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		
		// TEXT
		if (instance.entityState.currentState.maxDrops>2) {
			GUILayout.Label(Language.GetValue("DROPS",(instance.entityState.currentState.maxDrops-instance.entityState.currentDrops).ToString()));
		}
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		// The ad offer appears only while a single clock requirement is unmet and Unity Ads
		// reports loaded.
		if(!haveRequired&&instance.requiredItems.Length==1&&instance.requiredItems[0].typeName=="clock"&&UnityAdsService.loaded&&GUILayout.Button(GuiServices.instance.videoAdIcon,GUILayout.Width(100))){
			GuiDialog.YesNoDialog("DIALOG_VIDEO_AD_TITLE","DIALOG_VIDEO_AD",GuiServices.instance.videoAdIcon,new CallbackBool(GuiServices.instance.OnUnityAdsDialog));
		}
		if(!haveRequired)GUI.enabled=false;
		if(GUILayout.Button(Gui.instance.agreeButtonTexture,GUILayout.Width(180))){
			OnAgreeButton();
			Sound.PlaySound("success");
		}
		GUI.enabled=true;
		if(GUILayout.Button(Gui.instance.cancelButtonTexture,GUILayout.Width(180))){
			display=false;
			Sound.PlaySound("click");
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		
		EndWndScroll();
	}
	
	void OnAgreeButton(){
		instance.entityState.OnSuccess(requiredItems);
		instance.display=false;
	}
}
