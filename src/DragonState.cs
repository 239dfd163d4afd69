/*
 * Keeps the first instance in a static and destroys later ones. Outside the main scene, it puts
 * the state into fly with its timer ended.
 */
using UnityEngine;

public class DragonState : MonoBehaviour 
{
	public static DragonState		dragonState;
	
	void Start() 
	{
		if (dragonState == null)
		{
			dragonState = this;
		}
		else
		{
			Destroy(gameObject);
		}
		
		EntityState state = GetComponent<EntityState>();
		if (Scenes.loadedSceneType.name != "main")
		{
			state.ChangeState("fly");
			state.TimerEnd();
		}
	}
}
