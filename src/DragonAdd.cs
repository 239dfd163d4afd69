/*
 * Spawns the dragon once, the first time the attached entity's state turns disable while the
 * player owns no dragon. The coroutine hides the GUI, plays effects and adds a dragon entity at
 * the spawn point from JSON position fields. It then clears the selection and restores the GUI
 * after about 2.1 seconds.
 */
using UnityEngine;
using System.Collections;

public class DragonAdd : MonoBehaviour
{
	public Transform dragonSpawn;
	/// <summary>
	/// Static, so the guard holds across every instance for the session.
	/// </summary>
	private static bool dragonAdded = false;

	void OnStateChange(EntityState sender)
	{
		if (!dragonAdded && sender.currentState.name == "disable" && PlayerEntities.GetEntityByName("dragon") == null)
		{
			// Set before the coroutine starts so a second state change cannot start another spawn.
			dragonAdded = true;
			StartCoroutine(OnDragonAdd());
		}
	}
	
	IEnumerator OnDragonAdd()
	{
		Gui.display = false;
		
		Effects.Spawn("destroy", dragonSpawn.position, 2f);
		Effects.Spawn("lightning", dragonSpawn.position, 1f);
		JSONObject entityData = new JSONObject();
		entityData.AddField("asset", "dragon");
		entityData.AddField("positionX", dragonSpawn.position.x);
		entityData.AddField("positionY", dragonSpawn.position.y);
		entityData.AddField("positionZ", dragonSpawn.position.z);
		PlayerEntities.AddEntity(this, entityData);
		Control.instance.ChangeCurrentTarget(null);
		yield return new WaitForSeconds(0.3f);

		Effects.Spawn("lightning", dragonSpawn.position, 1f);
		
		yield return new WaitForSeconds(0.3f);
		
		Effects.Spawn("lightning", dragonSpawn.position, 1f);			
		
		yield return new WaitForSeconds(1.5f);
		
		Gui.display = true;
	}
}
