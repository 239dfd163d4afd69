/*
 * Routes clicks on the dragon. With upgrade unset, it flies or advances its state; with upgrade
 * set, it opens crafting when recipes exist. The flag resets after every click. OnCraft applies
 * the crafted costume and clears the selection.
 */
using UnityEngine;

public class DragonControl : MonoBehaviour
{
	public static bool	upgrade = false;

	public void OnClick()
	{
		Entity entity = GetComponent<Entity>();
		EntityState entityState = GetComponent<EntityState>();
		if (!upgrade)
		{		
			if (entityState.currentState.name == "fly")
			{
				// With no costume or a level-0 costume, the dragon gets only a trial flight;
				// otherwise the map opens.
				if (DragonCustomize.currentCostume == null || DragonCustomize.currentCostume.dragonLevel < 1)					
				{
					StartCoroutine(GetComponent<DragonFly>().TrialFly());
				}
				else
				{
					GuiMap.Display();
				}
			}
			else
			{
				entityState.UpdateState(true);
			}
		}
		else if (entity.type.recipes.Length > 0)
		{
			GuiCraft.Display(entity);
		}
		upgrade = false;
	}
	
	public void OnCraft(ItemRecipeType recipeType)
	{
		DragonCustomize customization = GetComponent<DragonCustomize>();
		customization.Customize(recipeType.item.typeName);
		Control.instance.ChangeCurrentTarget(null);
	}
}
