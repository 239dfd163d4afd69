/*
 * Drives a tutorial arrow from quest and item events. It appears once the required quest is active
 * and enough of showItemName is held. It disappears for good when the quest can be completed or
 * enough of hideItemName is held.
 */
using UnityEngine;

public class Helper : MonoBehaviour {

	public GameObject arrow;
	public string requiredQuestName = string.Empty;
	public string showItemName = string.Empty;
	public string hideItemName = string.Empty;
	public int showItemCount;
	public int hideItemCount;
	/// <summary>
	/// Set by Hide so Autoshow never shows the arrow again.
	/// </summary>
	bool completed;
	bool stateInited;

	void Awake(){
		arrow.GetComponent<Renderer>().enabled = false;
		PlayerQuests.QuestsUpdateEvent += Autoshow;
		PlayerItems.ItemsUpdatedEvent += Autoshow;
		PlayerQuests.QuestCompleteEvent += Autohide;
		PlayerItems.ItemsUpdatedEvent += ItemsAutohide;
	}

	public void OnStateChange(){
		// The first call is taken as the initial state and skipped; later state changes hide the
		// arrow without marking it completed.
		if(!stateInited){
			stateInited = true;
			return;
		}
		arrow.GetComponent<Renderer>().enabled = false;
	}

	void Autoshow(){
		if(completed){
			return;
		}
		PlayerQuest playerQuest = PlayerQuests.GetPlayerQuest(requiredQuestName);
		if(playerQuest != null && !playerQuest.completed){
			if(showItemName != string.Empty){
				PlayerItem playerItem = PlayerItems.GetItem(showItemName);
				if(playerItem.count < showItemCount){
					return;
				}
			}
			if(arrow != null){
				arrow.GetComponent<Renderer>().enabled = true;
			}
			// Unsubscribing means the arrow is shown at most once.
			PlayerItems.ItemsUpdatedEvent -= Autoshow;
			PlayerQuests.QuestsUpdateEvent -= Autoshow;
		}
	}

	void Autohide(string questName = ""){
		// An empty quest name counts as a match, so a call without a name always rechecks.
		if(questName != string.Empty && questName != requiredQuestName){
			return;
		}
		PlayerQuest playerQuest = PlayerQuests.GetPlayerQuest(requiredQuestName);
		if(playerQuest != null && playerQuest.CanBeCompleted()){
			Hide();
		}
	}

	void ItemsAutohide(){
		if(hideItemName != string.Empty){
			PlayerItem playerItem = PlayerItems.GetItem(hideItemName);
			// With hideItemCount 3, the arrow hides when the third item arrives.
			if(playerItem.count >= hideItemCount){
				Hide();
			}
		}
	}

	void Hide(){
		if(arrow == null){
			return;
		}
		arrow.GetComponent<Renderer>().enabled = false;
		PlayerQuests.QuestCompleteEvent -= Autohide;
		PlayerItems.ItemsUpdatedEvent -= ItemsAutohide;
		completed = true;
	}

}
