/*
 * On a state change into the named state, refreshes the path grid at this object's position, but
 * only while the entities update event has subscribers.
 */
using UnityEngine;

public class UpdateEntitiesEventOnState : MonoBehaviour
{
	public string stateName;

	public void OnStateChange()
	{
		EntityState entityState = GetComponent<EntityState>();
		if(entityState.currentState.name == stateName){
			if(Entities.OnEtitiesUpdateEvent != null)
				Game.UpdatePathGridAtPosition(transform.position);
		}
	}	
}
