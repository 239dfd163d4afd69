/*
 * A dropped item icon that appears near the pointer and flies to the inventory button, or to the
 * experience bar for "xp". It flies when clicked or after 1.5 seconds, whichever comes first, then
 * adds the items to the player and destroys itself. The button's enabled flag marks whether the
 * flight has begun.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIDropItem : MonoBehaviour
{
	public RawImage iconUI;
	public Text textUI;
	public Button buttonUI;

	private ItemType currentItemType;
	private int currentCount;
	private int takeSpeed = 10;
	private float autoTakeTime = 1.5f;

	public void Init(ItemType itemType, int count)
	{
		currentItemType = itemType;
		currentCount = count;

		iconUI.texture = itemType.icon;
		// A single item shows no count text.
		if(count > 1)
			textUI.text = count.ToString();

		gameObject.transform.SetParent(UICanvas.instance.transform, false);
		// Random offset of up to 100 pixels on each axis spreads out several drops.
		gameObject.transform.position = Input.mousePosition + new Vector3(Random.Range(-100,100), Random.Range(-100,100), 0);

		gameObject.SetActive(true);
		StartCoroutine(AutoTake());
	}

	public IEnumerator AutoTake()
	{
		yield return new WaitForSeconds(autoTakeTime);
		// If a click already disabled the button, the auto-take is skipped so the flight never
		// runs twice.
		if(buttonUI.enabled)
			OnTake ();

	}

	public void OnTake()
	{
		buttonUI.enabled = false;
		StartCoroutine(Take());
	}
	
	public IEnumerator Take()
	{
		Sound.PlaySound ("take");

		Vector3 endPosition = UICanvas.instance.inventoryButton.position;
		if(currentItemType.name == "xp")
			endPosition = UICanvas.instance.playerExperienceBar.position;

		// The Animator is switched off so it cannot overwrite the position and scale the loop
		// sets.
		GetComponent<Animator>().enabled = false;
		// Each step covers deltaTime × 10 of the remaining gap. At 0.02 s that is 20 %, so the
		// icon slows as it nears and stops within 0.15 units.
		while (Vector3.Distance(transform.position, endPosition) > 0.15f)
		{			
			transform.position = Vector3.Lerp(transform.position, endPosition, Time.deltaTime * takeSpeed);
			transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(0.5f,0.5f,0.5f), Time.deltaTime * takeSpeed);
			yield return new WaitForFixedUpdate();
		}

		// The drop counter goes down and the items are credited only on arrival.
		GameDrop.dropedItems--;
		PlayerItems.AddItem(currentItemType.name, currentCount);
		Destroy(gameObject);
	}
}
