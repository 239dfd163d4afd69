/*
 * Makes the woman character react to quest messages. New quests play short talk animations.
 * Completed quests send her to fixed points through SetTargetPoint. The MAIN_EGG completion plays
 * a level-up sequence and then moves her.
 */
using UnityEngine;
using System.Collections;

public class WomanActions : MonoBehaviour
{
	void OnNewQuest(string questName)
	{		
		if(questName == "MAIN_WOMAN")
			StartCoroutine(Action("talk", 2f, 3f));

		// For this quest the player character talks for one second, not the woman.
		if(questName == "MAIN_ANVIL")
			StartCoroutine(PlayerCharacter.Action("talk", 1f, 0));

		if(questName == "MAIN_BRIDGE")
			StartCoroutine(Action("talk", 2f, 3f));
	}

	/// <summary>
	/// Waits pause seconds, plays the action, then returns to idle after delay seconds. For
	/// example, ("talk", 2, 3) talks from 3 s to 5 s.
	/// </summary>
	IEnumerator Action(string actionName, float delay = 1, float pause = 0)
	{
		CharacterControl characterControl = GetComponent<CharacterControl>();
		yield return new WaitForSeconds(pause);
		characterControl.Play(actionName, true);
		yield return new WaitForSeconds(delay);
		characterControl.Idle();
	}

	/// <summary>
	/// OnQuestCompleted and OnQuestComplete are separate handlers, and each reacts to its own set
	/// of quest names.
	/// </summary>
	void OnQuestCompleted(string questName)
	{
		if(questName == "MAIN_BRIDGE")
			SendMessage("SetTargetPoint", new Vector3(6.2f, 0.0f, -0.25f));

		if(questName == "MAIN_SHEEP")
			SendMessage("SetTargetPoint", new Vector3(8.7f, 0.0f, -0.24f));

		if(questName == "MAIN_STRAWBERRY")
			SendMessage("SetTargetPoint", new Vector3(8.7f, 0.0f, -0.24f));
	}

	void OnQuestComplete(string questName)
	{
		if(questName == "MAIN_EGG")
			StartCoroutine(OnDragonAdd());
	}

	IEnumerator OnDragonAdd()
	{
		// The sequence is level-up at 0.5 s, idle at 1.5 s, and the move at 6.5 s.
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(Action("level_up", 1f, 0));
		yield return new WaitForSeconds(1f);
		StartCoroutine(Action("idle", 1f, 0));
		yield return new WaitForSeconds(5f);
		SendMessage("SetTargetPoint", new Vector3(3.03f, 0f, 0.22f));
	}
}
