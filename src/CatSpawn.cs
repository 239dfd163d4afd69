/*
 * Hides this object at Start when the required quest exists and is completed; a later completion
 * is not noticed.
 */
using UnityEngine;

public class CatSpawn : MonoBehaviour {

	public string requiredQuestName = "ISLAND_1_BOAT";

	void Start(){
		PlayerQuest playerQuest = PlayerQuests.GetPlayerQuest(requiredQuestName);
		if(playerQuest != null && playerQuest.completed){
			this.gameObject.SetActive(false);
		}
	}

}
