using System.Collections;
using UnityEngine;

// loads the game's tables into their holders, then hides the load screen
public class Mage {
	public static IEnumerator Init() {
		yield return Tables.instance.StartCoroutine(Tables.Load());

		EntitiesTable.Load();
		ItemsTable.Load();
		Items.LoadEntitiesItems();
		ShopTable.Load();
		ShopTable.LoadPrices();
		QuestsTable.Load();
		ExperienceTable.Load();
		Language.Load();

		GuiLoadScreen.Display(false);
	}
}
