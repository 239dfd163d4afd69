/*
 * Rolls an entity's current-state drop table and hands out items, either as pickup objects or
 * straight into inventory. StartDrop blocks destruction of the entity while it runs, waits out any
 * action animation, then rolls each entry's percentage chance. Between entries it yields a frame.
 */
using UnityEngine;
using System.Collections;

public class GameDrop : MonoBehaviour 
{
	public GameObject itemPrefab;
	public bool dropNow;
	public static int dropedItems = 0;
	int maxIdentityDrop = 5; // max drop count of one item type
	public static GameDrop instance;
	
	void Awake()
	{
		instance = this;
	}
	
	public void OnEntityDrop(object entity)
	{
		StartCoroutine(StartDrop(entity as GameObject));
	}
	
	IEnumerator StartDrop(GameObject entityObject)
	{	
		dropNow = true;
		
		Entity entity = entityObject.GetComponent<Entity>();
		EntityStateType currentState = entity.state.currentState;
		entity.allowDestroy = false;
		
		if (currentState.actionDelay != 0)
		{
			StartCoroutine(PlayerCharacter.Action(currentState.action, currentState.actionDelay));
			yield return new WaitForSeconds(currentState.actionDelay);
		}
		
		foreach (EntityDropItem drop in currentState.dropItems)
		{
			// Random.Range(0, 100) gives 0 to 99, so a chance of 30 succeeds on 30 of the 100
			// values.
			if (Random.Range(0, 100) < drop.chance)
			{
				// maxCount is inclusive because the int overload excludes its upper bound:
				// minCount 1 and maxCount 3 yield 1 to 3.
				int dropCount = Random.Range(drop.minCount, drop.maxCount + 1);
				// Up to five units spawn one object each; more spawn a single object carrying the
				// whole count, so 8 becomes one object with count 8.
				if (dropCount <= maxIdentityDrop) // Instance max drop count of prefabs
				{
					for(int i = 0; i < dropCount; i++)
					{
						DropItem(entity, Items.GetItemType(drop.itemType), 1);
					}
				}
				else
				{
					DropItem(entity, Items.GetItemType(drop.itemType), dropCount);
				}
				yield return new WaitForEndOfFrame();
			}
		}
		
		if (entity.state.currentState.dropOnce)
		{
			// Emptying the table makes later drops from this state yield nothing.
			entity.state.currentState.dropItems = new EntityDropItem[] {};
		}
		
		yield return new WaitForEndOfFrame();
		
		dropNow = false;
		entity.allowDestroy = true;
	}
	
	public static void DropItem(Entity entity, ItemType itemType, int dropCount = 1)
	{
		// itemType.drop chooses a visible pickup; otherwise the count goes straight to inventory.
		if (itemType.drop)
		{
			GameObject item = (GameObject)Instantiate(instance.itemPrefab);
			item.GetComponent<UIDropItem>().Init(itemType, dropCount);
		}		
		else
		{
			PlayerItems.AddItem(itemType.name, dropCount);
		}
	}
}
