/*
 * Sets the character's gender. When the stored "gender" variable is empty, Init asks once through
 * a two-option dialog; otherwise it applies the stored choice. OnGenderSelect applies and stores
 * the answer.
 */
using UnityEngine;

public class PlayerCharacterCustomize : MonoBehaviour {

	public Texture2D customizePicture;
	public Transform toolsParent;
	public Animation maleAnimator;
	public GameObject maleBody;
	public Transform maleToolsParent;

	public Animation femaleAnimator;
	public GameObject femaleBody;
	public Transform femaleToolsParent;

	public void Init(){
		if(Player.instance.GetVar("gender") == string.Empty){
			GuiDialogSelection[] selections = new GuiDialogSelection[2];
			selections[0] = new GuiDialogSelection();
			selections[0].id = "male";
			selections[0].text = Language.GetValue("DIALOG_GENDER_MALE");
			selections[1] = new GuiDialogSelection();
			selections[1].id = "female";
			selections[1].text = Language.GetValue("DIALOG_GENDER_FEMALE");
			GuiDialog.SelectDialog("DIALOG_GENDER_TITLE", "DIALOG_GENDER", selections, customizePicture, new CallbackSelection(OnGenderSelect));
			// Calls ChangeGender with its default true before the player answers.
			ChangeGender();
			return;
		}
		// Any stored value other than "male" takes the female branch.
		if(Player.instance.GetVar("gender") == "male"){
			ChangeGender();
		}
		else{
			ChangeGender(false);
		}
	}

	public void OnGenderSelect(GuiDialogSelection selection){
		if(selection.id == "male"){
			ChangeGender();
		}
		else{
			ChangeGender(false);
		}
		Player.instance.SetVar("gender", selection.id);
	}

	public void ChangeGender(bool male = true){
		maleBody.SetActive(male);
		femaleBody.SetActive(!male);
		maleAnimator.enabled = male;
		femaleAnimator.enabled = !male;
		toolsParent.SetParent(male ? maleToolsParent : femaleToolsParent, false);
	}

}
