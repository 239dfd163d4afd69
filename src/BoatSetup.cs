/*
 * When the required quest completes, takes one boat item from the player and places a boat entity
 * in its place. The flag limits this to once per instance.
 */
using UnityEngine;

public class BoatSetup : MonoBehaviour
{
	public string requiredQuestName = "BOAT";
	private bool boatAdded;

	void Start()
	{
		PlayerQuests.QuestCompletedEvent += OnQuestCompleted;
	}

	void OnDestroy()
	{
		PlayerQuests.QuestCompletedEvent -= OnQuestCompleted;
	}

	private void OnQuestCompleted(string questName)
	{
		if(questName != requiredQuestName || boatAdded)
			return;

		PlayerItems.RemoveItem("boat", 1);

		JSONObject _data = new JSONObject ();
		_data.AddField ("asset", "boat"); 
		// A timer of "-1" is passed with the boat asset in the entity data.
		_data.AddField ("timer", "-1");

		PlayerEntities.AddEntity(this, _data);
		Control.instance.ChangeCurrentTarget ();
		boatAdded = true;
	}
}
