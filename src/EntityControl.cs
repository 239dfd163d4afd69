/*
 * Handles clicks and rotation for an entity. OnClick either opens the craft window or advances the
 * entity's state as a player action. Rotate steps through a list of rotation presets, each setting
 * the transform angles and the centers of capsule colliders. Entity.LoadParameters restores
 * rotationId and then sends OnRotation to reapply the preset.
 */
using System;
using UnityEngine;

[Serializable]
public class EntityControlRotation {
	public Vector3 angles;
	public EntityControlCollider[] colliders; 
}

[Serializable]
public class EntityControlCollider {
	public Collider colliderObject;
	public Vector3 center;
}

public class EntityControl : MonoBehaviour {
	public bool onClickEvent = true;
	public float minClickDistance = 1f;
	public float selectorShift = 0f;
	public float selectorForceRadius = 0f;
    public float selectorScale = 1f;
    public float height = 1f;
	public bool movable = true;
	[NonSerialized]
	public bool enableCraft = true;
	public bool packable = false;
	public bool boarded = false;
	public bool road = false;
	public int rotationId = 0;
	public EntityControlRotation[] rotations;
	[NonSerialized]
	public Entity entity;

	private void Start() {
		entity = GetComponent<Entity>();
	}

	public void OnClick() {
		if(!onClickEvent)
			return;

		EntityState state = GetComponent<EntityState>();

		if(entity.state != null && entity.state.currentState != null) {
			// A state with recipes opens the craft window instead of advancing, except for the
			// object named "dragon" or when enableCraft is off.
			if(entity.state.currentState.recipes.Length > 0 && entity.name != "dragon" && enableCraft) {
				GuiCraft.Display(entity);
				return;
			}
		}

		if(state) {
			// Passing true marks the call as a player action.
			state.UpdateState(true);
		}
	}

	public void Rotate() {
		if(rotations.Length == 0)
			return;

		// Cycles the index: with three presets it goes 0, 1, 2, 0.
		if((rotations.Length - 1) > rotationId) {
			rotationId++;
		} else {
			rotationId = 0;
		}

		UpdateRotation();
	}

	public void OnRotation() {
		UpdateRotation();
	}

	public void UpdateRotation() {
		// -1 means no preset, so the current transform is left unchanged.
		if(rotationId == -1 || rotations.Length == 0) {
			return;
		}

		transform.eulerAngles = rotations[rotationId].angles;
		UpdateColliders();
	}

	public void UpdateColliders() {
		foreach(EntityControlCollider controlCollider in rotations[rotationId].colliders) {
			Collider collider = controlCollider.colliderObject;

			// Only capsule colliders, matched by exact type name, get their center moved; other
			// collider types in the list are skipped.
			if(collider.GetType().ToString() == "UnityEngine.CapsuleCollider") {
				CapsuleCollider capsuleCollider = collider as CapsuleCollider;
				capsuleCollider.center = controlCollider.center;
			}
		}
	}
}
