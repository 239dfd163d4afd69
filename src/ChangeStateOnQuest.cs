/*
 * At Start, switches the object's EntityState to stateName when the required quest is completed.
 * Objects without an EntityState are left alone, and nothing is checked after Start.
 */
using UnityEngine;

public class ChangeStateOnQuest : MonoBehaviour {

	public string requiredQuestName = string.Empty;
	public string stateName = "disable";

	void Start(){
		PlayerQuest playerQuest = PlayerQuests.GetPlayerQuest(requiredQuestName);
		if(playerQuest != null && playerQuest.completed){
			EntityState entityState = GetComponent<EntityState>();
			if(entityState != null && entityState.currentState.name != stateName){
				entityState.ChangeState(stateName);
			}
		}
	}

}
