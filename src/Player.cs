using UnityEngine;

public delegate void PlayerHandler();
public delegate void PlayerQuestUpdateHandler(string questName);
public delegate void PlayerQuestEntityProgressHandler(string questName, int progress, int maxProgress);
public delegate void PlayerItemsHandler();
public delegate void PlayerItemBuyHandler(string itemName, int count);
