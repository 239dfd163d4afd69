/*
 * Runs the mailbox entity. CheckMails sets its state from the mail quests in the quest list,
 * OnClick opens the mailbox window, and SendMail trades items while a bubble carries the required
 * item away. The state and instance are static, so the last mailbox to wake is the one used.
 */
using UnityEngine;
using System.Collections;

public class Mailbox : MonoBehaviour {

	public GameObject bubblePrefab;
	public static EntityState entityState;
	public static Mailbox instance;
	/// <summary>
	/// Recomputed by every CheckMails call; true only when unread mail exists or newMails was
	/// passed.
	/// </summary>
	public static bool isNew = false;

	void Awake(){
		instance = this;
		entityState = GetComponent<EntityState>();
	}

	void Start(){
		CheckMails();
	}

	// When "sent" (or "repair") ends in "empty", the mailbox takes the state its mail quests give.
	void OnStateChange(EntityState sender){
		if(sender.currentState.name == "empty"){
			CheckMails();
		}
	}

	public static void CheckMails(bool newMails = false){
		if(entityState == null){
			return;
		}
		// A mailbox under "repair" keeps that state; otherwise it becomes "new" for unread mail,
		// "open" for read but unfinished mail, and "empty" when there is none.
		if(entityState.currentState.name == "repair"){
			return;
		}
		isNew = false;
		if(GetMailsCount(true) > 0 || newMails){
			if(entityState.currentState.name != "new"){
				entityState.ChangeState("new");
			}
			isNew = true;
		}
		else if(GetMailsCount() > 0){
			if(entityState.currentState.name != "open"){
				entityState.ChangeState("open");
			}
		}
		else if(entityState.currentState.name != "empty"){
			entityState.ChangeState("empty");
		}
	}

	public static int GetMailsCount(bool onlyNew = false){
		int count = 0;
		for(int i=0; i < GuiQuests.quests.Count; i++){
			GuiQuest guiQuest = (GuiQuest)(GuiQuests.quests[i]);
			// Only unfinished mail quests count; onlyNew further drops those not flagged isNew.
			if(guiQuest.playerQuest.questType.isMail && !guiQuest.playerQuest.completed){
				if(onlyNew && !guiQuest.playerQuest.isNew){
					continue;
				}
				count++;
			}
		}
		return count;
	}

	public void OnClick(){
		if(entityState.currentState.name == "empty" || entityState.currentState.name == "repair"){
			return;
		}
		if(entityState.currentState.name == "new"){
			entityState.ChangeState("open");
		}
		GuiMailbox.instance.Display();
	}

	public static IEnumerator SendMail(GuiQuest guiQuest, ItemPrice requiredItem, ItemPrice rewardItem){
		// The bubble is cloned at the prefab's own position, so the prefab sets where bubbles
		// appear.
		GameObject newBubble = (GameObject)(GameObject.Instantiate(instance.bubblePrefab, instance.bubblePrefab.transform.position, Quaternion.identity));
		newBubble.SetActive(true);
		GameObject bubbleItem = requiredItem.GetItemType().InstantiateItem();
		bubbleItem.GetComponent<GameItemDrop>().enabled = false;
		// The item sits inside the bubble at two thirds of the bubble's scale, 0.4 below its
		// centre, and follows it as a child.
		bubbleItem.transform.localScale = newBubble.transform.localScale / 1.5f;
		bubbleItem.transform.parent = newBubble.transform;
		bubbleItem.transform.localPosition = new Vector3(0f, -0.4f, 0f);
		bubbleItem.GetComponent<Renderer>().enabled = true;

		// Items are removed and the reward dropped before any wait, so the trade happens even if
		// the coroutine stops later.
		PlayerItems.RemoveItem(requiredItem.typeName, requiredItem.count);
		GameDrop.DropItem(instance.gameObject.GetComponent<Entity>(), rewardItem.GetItemType(), rewardItem.count);
		yield return new WaitForEndOfFrame();
		Sound.PlaySound("success");
		CheckMails();
		// Set after CheckMails, so "sent" replaces whatever state CheckMails chose until it ends.
		entityState.ChangeState("sent");
	}

}
