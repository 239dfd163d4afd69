/*
 * Draws item slots with immediate-mode layout. DrawSlot opens a vertical group. PlayerItem and
 * SimpleSlot close it after adding a bottom label, a usage bar and a buy or unpack button. Callers
 * that use DrawSlot alone must end the group themselves. Buy buttons send crystal items to the
 * payment flow and check every other item against its first price entry.
 */
using UnityEngine;

public class GuiItemSlotElement : MonoBehaviour
{
	public int slotWidth = 100;
	public GUIStyle backgroundStyle;
	public GUIStyle topLabelStyle;
	public GUIStyle imageStyle;
	public GUIStyle bottomLabelStyle;
	public GUIStyle usageBackgroundStyle;
	public GUIStyle usageProgressStyle;
	public GUIStyle usageProgressNotEnoughStyle;
	public GUIStyle buyButtonStyle;
	
	public static GuiItemSlotElement instance;
	
	void Awake()
	{
		instance = this;
		// Derives slotWidth from the background style so that row wrapping in other windows
		// matches the drawn size; e.g. a fixed width of 80 with padding of 10 and 10 gives 100.
		slotWidth = (int)backgroundStyle.fixedWidth + backgroundStyle.padding.left + backgroundStyle.padding.right;
	}
	
	public static void PlayerItem(MonoBehaviour sender, ItemType itemType, string bottomText, bool buy, PlayerItem playerItem, bool unpack = false, int buyItemsCount = 1)
	{
		DrawSlot(sender, itemType);
		
		if (itemType.maxUsage != 0 && bottomText == string.Empty)
		{
			GUILayout.BeginHorizontal(instance.usageBackgroundStyle);
			// The bar shows the remaining usage as a fraction of the background width; e.g.
			// maxUsage 10, usage 4 and a background width of 100 give 60.
			float width = itemType.maxUsage - playerItem.usage;
			width = width / (float)itemType.maxUsage * instance.usageBackgroundStyle.fixedWidth;
			
			// In buy mode the bar uses the not-enough style.
			if (buy) GUILayout.Label(playerItem.count.ToString(), instance.usageProgressNotEnoughStyle, GUILayout.Width(width));
			else GUILayout.Label(playerItem.count.ToString(), instance.usageProgressStyle, GUILayout.Width(width));
			GUILayout.EndHorizontal();
		}
		
		if (bottomText != string.Empty)
		{
			GUILayout.Label(new GUIContent(bottomText, itemType.helpIcon), instance.bottomLabelStyle);
		}
		
		if (buy)
		{
			// Items tied to an entity type get no buy button in this slot.
			if (itemType.entityType == null) BuyButton(sender, itemType, buyItemsCount);
		}
		else if (unpack)
		{
			UnpackButton(sender, itemType);
		}
		GUILayout.EndVertical();
	}
	
	public static void SimpleSlot(MonoBehaviour sender, ItemType itemType, string bottomText, bool buy = true, int itemsCount = 1)
	{
		DrawSlot(sender, itemType);
		GUILayout.Label(bottomText, instance.bottomLabelStyle);
		if (buy) BuyButton(sender, itemType, itemsCount);
		GUILayout.EndVertical();
	}
	
	public static void DrawSlot(MonoBehaviour sender, ItemType itemType)
	{
		GUILayout.BeginVertical(instance.backgroundStyle, new GUILayoutOption[]{GUILayout.MaxHeight(instance.backgroundStyle.fixedHeight)});
		GUILayout.Label(Language.GetValue(itemType.name), instance.topLabelStyle);
		GUILayout.Label(itemType.icon, instance.imageStyle);
	}
	
	private static void BuyButton(MonoBehaviour sender, ItemType itemType, int itemsCount = 1)
	{
		// Names containing "crystals" are bought through Payments. A status label replaces the
		// button while payments are not initialised or a purchase is pending. With an empty
		// formatted price, the button only sets the wait flag.
		if (itemType.name.Contains("crystals"))
		{
			if (!Payments.inited)
			{
				GUILayout.Label(Language.GetValue("PAYMENTS_LOADING"), instance.bottomLabelStyle);
				return;
			}
			
			if (Payments.wait)
			{
				GUILayout.Label(Language.GetValue("PAYMENTS_WAIT"), instance.bottomLabelStyle);
				return;
			}
			
			if (itemType.shopType.GetPaymentType() != null)
			{
				string formattedPrice = itemType.shopType.GetPaymentType().price;
				if (formattedPrice != string.Empty)
				{
					if (GUILayout.Button(formattedPrice, instance.buyButtonStyle))
						Payments.Purchase(itemType.shopType.priceValue);
				}
				else
				{
					if (GUILayout.Button(Language.GetValue("BUY"), instance.buyButtonStyle))
					{
						Payments.wait = true;
					}
				}
			}
			
			return;
		}
		
		// GUI.enabled is global state, so it is saved and restored on every exit path; greying
		// this button must not grey later controls.
		bool currentEnabled = GUI.enabled;
		
		if (itemType.price.Length > 0 && itemType.requiredBuyLevel <= Player.instance.level)
		{
			int moneyBuyItemsCount = 0;
			// For coin items the affordability check and the shown price use a single unit. The
			// requested count is kept for the purchase itself.
			if (itemType.name.Contains("coin"))
			{
				moneyBuyItemsCount = itemsCount;
				itemsCount = 1;
			}
			
			// The button is greyed when the first price entry is not affordable for the count or
			// the item cannot be used now.
			if (!itemType.price[0].IsEnough(itemsCount) || !itemType.CanBeUsed())
				GUI.enabled = false;
			
			// Until the required quest is completed, no button is drawn at all.
			if (itemType.requiredBuyQuest != string.Empty)
			{
				PlayerQuest exchangeQuest = PlayerQuests.GetPlayerQuest(itemType.requiredBuyQuest);
				if (exchangeQuest == null || !exchangeQuest.completed)
				{
					GUI.enabled = currentEnabled;
					return;
				}
			}
			
			// E.g. a price count of 5 and an itemsCount of 3 show 15.
			int itemPriceOverall = itemType.price[0].count * itemsCount;
			
			if (moneyBuyItemsCount != 0) itemsCount = moneyBuyItemsCount;
			
			if (GUILayout.Button(new GUIContent(itemPriceOverall.ToString(), itemType.price[0].GetItemType().icon), instance.buyButtonStyle))
			{
				if (itemType.entityType != null)
					PlayerEntities.AddEntity(sender, itemType.name);
				else
					PlayerItems.BuyItem(sender, itemType.name, itemsCount);
			}
			GUI.enabled = currentEnabled;
		}
	}
	
	private static void UnpackButton(MonoBehaviour sender, ItemType itemType)
	{
		if (itemType.entityType == null) return;
		// Unpacking needs an unpackable entity type. The button is greyed outside a
		// player-location scene or when the item cannot be used.
		if (itemType.entityType != null && !itemType.entityType.unpackable) return;
		
		bool currentEnabled = GUI.enabled;
		if (!Scenes.loadedSceneType.playerLocation) GUI.enabled = false;
		if (!itemType.CanBeUsed()) GUI.enabled = false;
		if (GUILayout.Button(Language.GetValue("UNPACK"), instance.buyButtonStyle))
			PlayerEntities.AddEntity(sender, itemType.name);
		GUI.enabled = currentEnabled;
	}
}
