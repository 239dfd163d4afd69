/*
 * Draws a ground mark and floating text labels over one selected entity, keeping that selection in
 * static fields so any code can call SelectEntity, Hide or CheckCollisions without a reference.
 * SelectEntity stores the target, sizes the mark from the entity's selector scale, places it and
 * fills the labels. Update then watches the entity each frame: it reselects when the state or
 * timer flag changes and moves the mark when the entity moves. CheckCollisions gives the mark the
 * wrong material when the target lies too close to another loaded entity. Awake must run before
 * any static call, since they all go through instance.
 */
using UnityEngine;

public class ControlSelector : MonoBehaviour 
{
	public static GameObject			currentTarget = null;
	public static Entity				currentEntity;
	/// <summary>
	/// Entity position captured at selection time.
	/// </summary>
	public static Vector3				currentEntityDefaultPosition;
	/// <summary>
	/// A quarter of the selector scale, set in SelectEntity. CheckCollisions uses it as the
	/// target's own share of the clearance.
	/// </summary>
	public static float					currentEntityRadius;
	public GameObject					mark;
	public Material						markDefaultMaterial;
	public Material						markWrongMaterial;
	public TextMesh						labelName;
	public TextMesh						labelHint;
	public TextMesh						labelTime;
	public GameObject					labelIcon;	
	public static ControlSelector		instance;
	/// <summary>
	/// Last seen state and timer flag. Update compares them with the live values to find changes
	/// that need the labels rebuilt.
	/// </summary>
	public EntityStateType 				currentEntityState;
	public bool							currentEntityTimer;
	/// <summary>
	/// Entity position at the last placement, so SetPosition runs only after the entity has moved.
	/// </summary>
	private Vector3						lastTargetPosition;
	/// <summary>
	/// Result of the last CheckCollisions pass; Hide clears it.
	/// </summary>
	public static bool					collided;
	
	void Awake() 
	{
		instance = this;
	}
	
	void Update() 
	{
		//Selector is inactive
		if (!currentEntity)
		{
			Hide();
			return;
		}
		
		//Current entity exists
		if (currentEntity.state)
		{
			//Change entity state
			if (currentEntity.state.currentState != currentEntityState || currentEntity.state.timerOn != currentEntityTimer)
			{
				// Reselecting rebuilds the labels so the hint matches the new state. For example,
				// when timerOn turns true, the hint switches to speed-up and the clock shows.
				SelectEntity(currentEntity.gameObject);
				
				//Hide on disabled state
				if (currentEntity.state && (currentEntity.state.currentState.name == "disable"))
				{
					Hide();
					return;
				}
			}
			// Recorded after the check so the same change does not trigger a reselect on every
			// frame.
			currentEntityState = currentEntity.state.currentState;
			currentEntityTimer = currentEntity.state.timerOn;
			
			//Show time label
			if (currentEntity.state.timerOn)
			{
				// Refreshed each frame while the timer is on, because currentTimer can change
				// between frames.
				labelTime.text = Clocks.ConvertTime(currentEntity.state.currentTimer);
			}
		}
		
		// A moving entity drags the mark along with it; a still one costs only this comparison.
		if (lastTargetPosition != currentEntity.transform.position)
		{
			SetPosition(currentTarget.transform.position);
			lastTargetPosition = currentEntity.transform.position;
		}
	}
	
	/// <summary>
	/// A hit means the centre distance is below the target's radius plus the other entity's quarter
	/// selector scale plus any force radius. Example: target radius 1, other scale 4 and force
	/// radius 0.5 give a clearance of 2.5, so a distance of 2 collides. Items without EntityControl
	/// use only the target's radius.
	/// </summary>
	public static void CheckCollisions()
	{
		collided = false;
		if (currentTarget)
		{
			for (int i = 0; i < Entities.loadedEntities.Count; i++)
			{
				GameObject item = Entities.loadedEntities[i] as GameObject;
				
				float minDistance = currentEntityRadius;
				EntityControl entityControl = item.GetComponent<EntityControl>();
				if (entityControl != null)
				{
					minDistance += entityControl.selectorScale / 4;
					if (entityControl.selectorForceRadius != 0)
					{
						minDistance += entityControl.selectorForceRadius;
					}
					// Road entities are never counted as collisions.
					if (entityControl.road)
					{
						continue;
					}
				}
				
				// Skips the target so it is not compared with itself.
				if (item != currentTarget)
				{
					float distance = Vector3.Distance(item.transform.position, currentTarget.transform.position);
					if (distance < minDistance)
					{
						collided = true;
					}
				}
			}
		}
		
		if (collided)
		{
			instance.mark.GetComponent<Renderer>().material = instance.markWrongMaterial;
		}
		else
		{
			instance.mark.GetComponent<Renderer>().material = instance.markDefaultMaterial;
		}
	}
	
	/// <summary>
	/// A null or destroyed object clears the selection instead. Otherwise the object needs an
	/// Entity with a control, whose selectorScale sets both the mark size and the radius: a scale
	/// of 2 gives a mark of 2 and a radius of 0.5.
	/// </summary>
	public static void SelectEntity(GameObject entity)
	{
		if (!entity)
		{
			Hide();
			return;
		}
		
		currentTarget = entity;
		currentEntity = entity.GetComponent<Entity>();
		
		float scale = currentEntity.control.selectorScale;
		instance.mark.transform.localScale = new Vector3(scale, scale, scale);
		currentEntityRadius = scale / 4;
		
		SetPosition(currentTarget.transform.position);
		currentEntityDefaultPosition = currentEntity.transform.position;
		
		// Position label
		float offset = 0f;
		// The name sits 0.5 above the entity's height. Hint and timer share the slot 0.3 above it,
		// and ShowLabels enables only one of the two at a time.
		instance.labelName.transform.localPosition = new Vector3(0f, (currentEntity.control.height + 0.5f) + offset, 0f);
		if (offset == 0f)
		{
			instance.labelHint.transform.localPosition = new Vector3(0f, (currentEntity.control.height + 0.3f) + offset, 0f);
			instance.labelTime.transform.localPosition = new Vector3(0f, (currentEntity.control.height + 0.3f) + offset, 0f);
		}
		
		ShowLabels();
		instance.mark.GetComponent<Renderer>().enabled = true;
		// Synced here so the next Update does not reposition the mark again.
		instance.lastTargetPosition = currentEntity.transform.position;
	}
	
	public static void SetPosition(Vector3 point)
	{
		// Shifts the point diagonally by selectorShift on both X and Z, and pins Y at 0.01
		// whatever the entity's height.
		instance.transform.position = new Vector3(point.x + currentEntity.control.selectorShift, 0.01f, point.z + currentEntity.control.selectorShift);
	}
	
	public static void ShowLabels()
	{
		// Picks one hint. The move-target prompt comes first; then the speed-up prompt with the
		// clock while the timer runs; then a text keyed as entityName_stateName; and last the
		// generic action word plus the state name. A state named none shows only the name.
		HideLabels();
		
		string aName = Language.GetValue(currentEntity.type.name);
		// A custom dragon name replaces the localized one unless it is still the default DRAGON.
		if (currentEntity.type.name == "dragon" && DragonCustomize.dragonName != "DRAGON")
		{
			aName = DragonCustomize.dragonName;
		}
		instance.labelName.text = aName;
		instance.labelName.GetComponent<Renderer>().enabled = true;
		
		if (ControlMoveTarget.enable)
		{
			instance.labelHint.text = Language.GetValue("MOVE_TARGET");
			instance.labelHint.GetComponent<Renderer>().enabled = true;
		}
		else
		if (currentEntity.state && currentEntity.state.currentState.name != "none")
		{
			if (currentEntity.state.timerOn)
			{
				instance.labelHint.text = Language.GetValue("SELECTOR_ACTION") + " " + Language.GetValue("SPEED_UP").ToLower();
				instance.labelTime.GetComponent<Renderer>().enabled = true;
			}
			else
			{
				// Key format is entity name, underscore, state name, for example tree_chop.
				if (Language.ValueExists(currentEntity.name + "_" + currentEntity.state.currentState.name))
				{
					instance.labelHint.text = Language.GetValue(currentEntity.name + "_" + currentEntity.state.currentState.name);
				}
				else
				{
					instance.labelHint.text = Language.GetValue("SELECTOR_ACTION") + " " + Language.GetValue(currentEntity.state.currentState.name).ToLower();
				}
				instance.labelHint.GetComponent<Renderer>().enabled = true;
			}
		}
	}
	
	public static void HideLabels()
	{
		instance.labelName.text = string.Empty;
		instance.labelName.GetComponent<Renderer>().enabled = false;
		instance.labelHint.text = string.Empty;
		instance.labelHint.GetComponent<Renderer>().enabled = false;
		instance.labelTime.text = string.Empty;
		instance.labelTime.GetComponent<Renderer>().enabled = false;
		// The icon is optional; when it is present, its texture is cleared as well as hidden.
		if (instance.labelIcon != null)
		{
			instance.labelIcon.GetComponent<Renderer>().material.mainTexture = null;
			instance.labelIcon.GetComponent<Renderer>().enabled = false;
		}
	}
	
	public static void Hide()
	{
		HideLabels();
		
		currentTarget = null;
		currentEntity = null;
		collided = false;
		// Resets the material so a later selection does not start with the wrong-placement look.
		instance.mark.GetComponent<Renderer>().material = instance.markDefaultMaterial;
		instance.mark.GetComponent<Renderer>().enabled = false;
	}
}
