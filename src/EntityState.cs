/*
 * Drives an entity through the states defined in the entities table, with a timer, item
 * requirements, drops, and automatic or action-triggered transitions. currentTimer encodes the
 * phase: 0 means the state has not started its wait, -1 means the wait is over or absent, and any
 * other value is the Clocks.time deadline. Update watches the deadline, UpdateState decides what
 * happens next, and Drop, NextState and ChangeState move between states. Each update broadcasts
 * OnStateChange, which EntityView uses to set visibility, materials and animations.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EntityStateType {
	public string name;
	public int timer;
	public ItemPrice[] timerItems;
	public ItemPrice[] requiredItems;
	public EntityDropItem[] dropItems;
	public int maxDrops;
	public string action;
	public float actionDelay;
	public Texture2D actionIcon;
	public string nextState;
	public bool dropOnce;
	public ItemRecipeType[] recipes;
	public string fxName = string.Empty;
}

[Serializable]
public class EntityDropItem {
	public string itemType;
	public int minCount = 1;
	public int maxCount = 1;
	public int chance = 100;
}

public class EntityState : MonoBehaviour {
	[NonSerialized]
	public long currentTimer = 0;
	[NonSerialized]
	public int currentDrops = 0;
	[NonSerialized]
	public bool startTimer = false;
	[NonSerialized]
	public bool timerOn = false;
	[NonSerialized]
	public bool timerStarted = false;
	/// <summary>
	/// Holds the last timerStarted value, so the broadcast fires only when the half-way mark is
	/// crossed.
	/// </summary>
	[NonSerialized]
	public bool timerStartedOld = false;
	public string defaultState;
	public EntityStateType currentState;
	public bool frozen = false;
	public EntityStateType[] states;

	/// <summary>
	/// Set by Destroy, so UpdateState does nothing more while the destroy effect plays.
	/// </summary>
	private bool destroy = false;

	private void Awake() {
		try {
			// Takes the state list from the entity type with the same object name. It replaces any
			// inspector-set states when the type has some.
			EntityType entityType = Entities.GetEntityType(gameObject.name);
			if(entityType.states != null)
				states = entityType.states;

			currentState = GetStateByName(defaultState);
		} catch {
			Console.Error("Can't initialize " + gameObject.name + " entity");
		}
	}

	private void Update() {
		CheckTimerStatus();

		// Once the deadline passes, the timer is marked finished and UpdateState runs the
		// end-of-wait logic.
		if(timerOn && currentTimer < Clocks.time) {
			TimerEnd();
			UpdateState();
		}
	}

	public void CheckTimerStatus() {
		if(currentTimer != 0 && currentTimer != -1)
			timerOn = true;
		else
			timerOn = false;

		if(timerOn) {
			// timerStarted is true while more than half the state's timer remains, using integer
			// division. Example: timer 100 with the deadline 70 ahead gives 70 > 50, so true; at
			// 40 ahead it turns false.
			if((currentTimer - Clocks.time) > currentState.timer / 2) {
				timerStarted = true;
			} else {
				timerStarted = false;
			}

			if(timerStartedOld != timerStarted) {
				timerStartedOld = timerStarted;
				OnEntityStateUpdate();
			}
		}
	}

	public void TimerEnd() {
		currentTimer = -1;
		timerOn = false;
	}

	public IEnumerator SpeedUp() {
		Effects.Spawn("magic", transform.position, 0);
		Sound.PlaySound("success");

		yield return new WaitForSeconds(0.5f);

		TimerEnd();
		UpdateState();
	}

	public void Unfroze() {
		frozen = false;
		PlayerQuests.UpdateQuestEntities(gameObject.name, string.Empty);
	}

	/// <summary>
	/// action marks a player click or use, and success marks that the player's request was
	/// fulfilled.
	/// </summary>
	public void UpdateState(bool action = false, bool success = false) {
		if(states.Length == 0 || destroy || frozen) {
			return;
		}

		// Starts the state's wait. A timed state sets a deadline, and a state with an action delay
		// waits for an action before counting as finished. Any other state is finished at once.
		if(currentTimer == 0) {
			if(currentState.timer > 0) {
				currentTimer = Clocks.time + currentState.timer;
			} else if(currentState.actionDelay > 0) {
				if(action) {
					currentTimer = -1;
				}
			} else {
				currentTimer = -1;
			}
		}

		// A click during the countdown either completes it through SpeedUp on success, or asks
		// GuiActions to offer a speed-up.
		if(timerOn && action) {
			if(success) {
				StartCoroutine(SpeedUp());
			} else
				GuiActions.OnSpeedUpButton();
		}

		// With the wait over, the first matching rule decides. Required items need a successful
		// action to drop; otherwise the requirement is broadcast. Drop items need any action, and
		// an action delay needs an action to advance. A state with none of these advances on its
		// own.
		if(currentTimer == -1) {
			if(currentState.requiredItems.Length > 0) {
				if(action) {
					if(success) {
						StartCoroutine(Drop());
					} else {
						Console.BroadcastToAll("OnEntityRequiredItems", this);
					}
				}
			} else if(currentState.dropItems.Length > 0) {
				if(action) {
					StartCoroutine(Drop());
				}
			} else if(currentState.actionDelay > 0) {
				if(action) {
					NextState();
				}
			} else {
				NextState();
			}
		}

		OnEntityStateUpdate();
	}

	public bool IsEnoughItems() {
		foreach(ItemPrice required in currentState.requiredItems) {
			// Items with a maxUsage count the remaining uses of the held item instead of the item
			// count. Example: maxUsage 10 with usage 7 leaves 3, so a requirement of 4 fails.
			if(required.GetPlayerItem().type.maxUsage != 0) {
				int itemCount = required.GetPlayerItem().type.maxUsage - required.GetPlayerItem().usage;

				if(itemCount < required.count)
					return false;
			} else {
				if(required.count > required.GetPlayerItem().count)
					return false;
			}

			if(required.GetPlayerItem().count == 0)
				return false;
		}

		return true;
	}

	public void OnEntityStateUpdate() {
		gameObject.BroadcastMessage("OnStateChange", this, SendMessageOptions.DontRequireReceiver);
	}

	public void ChangeState(string stateName) {
		if(states.Length == 0) {
			return;
		}

		// Drops are kept only when re-entering the same state, which is how Drop counts toward
		// maxDrops across repeats.
		if(currentState.name != stateName) {
			currentDrops = 0;
		}

		currentState = GetStateByName(stateName);
		// Resetting to 0 makes UpdateState start the new state's timer.
		currentTimer = 0;
		timerStarted = false;
		timerStartedOld = false;
		UpdateState();

		PlayerQuests.UpdateQuestEntities(gameObject.name, stateName);
	}

	public void NextState() {
		if(currentState.fxName != string.Empty) {
			Effects.Spawn(currentState.fxName, transform.position, 1);
		}

		if(currentState.nextState != string.Empty) {
			// "destroy" ends the entity, and a nextState equal to the current name leaves it as it
			// is. Any other name is entered through ChangeState.
			if(currentState.nextState == "destroy") {
				StartCoroutine(Destroy());
			} else if(currentState.nextState == currentState.name) {

			} else {
				ChangeState(currentState.nextState);
			}
		} else {
			// With no explicit next state, moves to the following array entry and wraps to the
			// first. Example: with states [a, b, c], current b gives i = 2 and so c; current c
			// gives i = 3 and wraps to a. If the current state is not in the array, i exceeds the
			// length and it also wraps.
			int i = 1;
			foreach(EntityStateType state in states) {
				if(state == currentState) {
					break;
				}
				i++;
			}

			if(states.Length > i) {
				ChangeState(states[i].name);
			} else {
				ChangeState(states[0].name);
			}
		}
	}

	public EntityStateType GetStateByName(string stateName) {
		foreach(EntityStateType state in states) {
			if(state.name == stateName) {
				return state;
			}
		}

		// An unknown name falls back to the first state; an empty array throws here.
		return states[0];
	}

	public bool IsReadyForDrop() {
		if(!timerOn && currentState.dropItems.Length > 0)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Broadcasts the drop, waits a frame and then the state's action delay, then counts the drop.
	/// maxDrops 0 allows one drop before moving on; otherwise the state is re-entered until the
	/// count reaches the limit. Example: maxDrops 3 re-enters after drops 1 and 2 and moves on at
	/// 3.
	/// </summary>
	public IEnumerator Drop(bool updateState = true) {
		Console.BroadcastToAll("OnEntityDrop", gameObject);

		yield return new WaitForEndOfFrame();

		if(currentState.actionDelay != 0) {
			yield return new WaitForSeconds(currentState.actionDelay);
		}

		currentDrops++;

		if(updateState) {
			PlayerQuests.UpdateQuestEntities(gameObject.name, currentState.name);

			if(currentState.maxDrops != 0) {
				if(currentDrops >= currentState.maxDrops) {
					NextState();
				} else {
					ChangeState(currentState.name);
				}
			} else {
				NextState();
			}
		}

		yield return new WaitForEndOfFrame();
	}

	public void OnSuccess(ItemPrice[] requiredItems) {
		foreach(ItemPrice required in requiredItems) {
			// Only requirements whose level range [minLevel, maxLevel) contains the player's level
			// consume items.
			if(Player.GetLevel() < required.minLevel)
				continue;
			if(Player.GetLevel() >= required.maxLevel)
				continue;

			PlayerItems.RemoveItem(required.typeName, required.count);
		}

		UpdateState(true, true);
	}

	public IEnumerator Destroy() {
		destroy = true;

		Effects.Spawn("destroy", transform.position, 1);
		yield return new WaitForSeconds(0.2f);

		// Passes the destroy on to Entity.Destroy, which waits for allowDestroy before removing
		// the object.
		gameObject.SendMessage("Destroy");
	}
}
