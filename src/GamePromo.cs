/*
 * Redeems promo codes from an inspector list. Awake marks codes already stored in PlayerPrefs as
 * used, CheckCode accepts only a known unused code, and Use stores the code and drops its reward
 * item.
 */
using UnityEngine;

[System.Serializable]
public class PromoType {
	public string name;
	public string code;
	public RewardItem reward;
	public bool used;
}

public class GamePromo : MonoBehaviour {

	public static GamePromo instance;
	public PromoType[] promoTypes;

	void Awake(){
		instance = this;
		foreach (PromoType promoType in instance.promoTypes){
			if(PlayerPrefs.HasKey("PROMO_" + promoType.code)){
				promoType.used = true;
			}
		}
	}

	public static bool CheckCode(string code){
		PromoType promoType = GetPromoType(code);
		if(promoType != null && !promoType.used){
			return true;
		}
		return false;
	}

	public static PromoType GetPromoType(string code){
		// Input is trimmed and uppercased but stored codes are compared as they are, so " abc "
		// matches only a code entered in the list as "ABC".
		code = code.Trim().ToUpper();
		foreach (PromoType promoType in instance.promoTypes){
			if(promoType.code == code){
				return promoType;
			}
		}
		return null;
	}

	public static void Use(string code){
		if(!CheckCode(code)){
			return;
		}
		PromoType promoType = GetPromoType(code);
		promoType.used = true;
		PlayerPrefs.SetInt("PROMO_" + promoType.code, 1);
		GameDrop.DropItem(null, Items.GetItemType(promoType.reward.name), promoType.reward.count);
		// The event gets the code as typed, not the normalized one.
		FlurryEvents.promoEvent(code);
	}

}
