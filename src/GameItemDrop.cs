/*
 * Animates one dropped item. It appears at the entity and glides to a random nearby point. After a
 * short random delay it flies toward the camera, adds its count to the inventory and destroys
 * itself. GameDrop.dropedItems counts items alive between Start and Take.
 */
using UnityEngine;
using System.Collections;

public class GameItemDrop : MonoBehaviour
{
	public TextMesh 	label;
	
	bool				dropped;
	int					dropCount = 1;
	float				dropSpeed = 10f;
	float				takeSpeed = 8f;
	/// <summary>
	/// Starts true so Update does nothing until Drop resets it.
	/// </summary>
	bool				taked = true;
	float				autoTakeTimer = 0.5f;

	void Awake()
	{
		GetComponent<Renderer>().enabled = false;
		// The delay differs per item, between 0.5 and 0.8 seconds.
		autoTakeTimer = Random.Range(0.5f, 0.8f);
	}
	
	void Start()
	{
		GameDrop.dropedItems++;
	}
	
	void Update()
	{
		if (!taked && dropped)
		{
			autoTakeTimer -= Time.deltaTime;
			if (autoTakeTimer < 0)
			{
				StartCoroutine(Take());
				taked = true;
			}
		}
	}
	
	public void Drop(Entity entity, int count = 1)
	{
		dropCount = count;
		StartCoroutine(StartDrop(entity));
	}
	
	IEnumerator StartDrop(Entity entity)
	{
		taked = false;
		dropped = false;
		
		transform.position = entity.transform.position;
		// Offset is in local space. Sideways it falls within half the selector scale; downward it
		// lies between selectorShift/1.5 and selectorShift/2+0.5, so a shift of 1.5 gives 1 to
		// 1.25.
		transform.Translate(Random.Range(-entity.control.selectorScale/2, entity.control.selectorScale/2),
							-Random.Range(entity.control.selectorShift/1.5f, (entity.control.selectorShift/2)+0.5f),
							0, Space.Self);
		
		Vector3 startPosition = entity.transform.position;
		Vector3 endPosition = transform.position;
		
		if (dropCount > 1)
		{
			label.text = dropCount.ToString();
			label.GetComponent<Renderer>().enabled = true;
		}
			
		transform.position = startPosition;
		GetComponent<Renderer>().enabled = true;
		
		// Each step covers deltaTime*10 of the remaining gap, so the motion eases out as it nears
		// the end point.
		while (transform.position != endPosition)
        {
            transform.position = Vector3.Lerp(transform.position, endPosition, Time.deltaTime * dropSpeed);
			yield return new WaitForFixedUpdate();
        }
		
		dropped = true;
	}
	
	public IEnumerator Take()
	{		
		Sound.PlaySound("take");
		
		Vector3 endPosition;
		// Camera.current can be null outside rendering, which throws here; the catch then aims at
		// the player character.
		try
		{
			endPosition = Camera.current.transform.position + new Vector3(0.8f, -1f, 0);
		}
		catch
		{
			endPosition = PlayerCharacter.instance.character.transform.position;
		}
		// Stops 2.5 units short of the end point, where the item is hidden.
		while (Vector3.Distance(transform.position, endPosition) > 2.5f)
		{
			transform.position = Vector3.Lerp(transform.position, endPosition, Time.deltaTime * takeSpeed);
			yield return new WaitForFixedUpdate();
		}
		
		GetComponent<Renderer>().enabled = false;
		GameDrop.dropedItems--;
		
		// The count is added under this object's name.
		PlayerItems.AddItem(name, dropCount);
		
		Destroy(gameObject);
	}
}
