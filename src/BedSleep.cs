/*
 * Clicking the bed while it is in its "sleep" state hides the GUI behind a one-second screen with
 * the bed icon, then clears the current control target and gives control back.
 */
using UnityEngine;
using System.Collections;

public class BedSleep : MonoBehaviour {

	public void OnClick(){
		EntityState entityState = GetComponent<EntityState>();
		if(entityState.currentState.name == "sleep"){
			StartCoroutine(Sleep());
		}
	}

	IEnumerator Sleep(){
		Control.Disable();
		Texture2D bedIcon = Items.GetItemType("bed").icon;
		Gui.display = false;
		GuiChangeScreen.Show(bedIcon);
		yield return new WaitForSeconds(1f);
		GuiChangeScreen.Hide();
		Gui.display = true;
		Control.instance.ChangeCurrentTarget(null);
		Control.Enable();
	}

}
