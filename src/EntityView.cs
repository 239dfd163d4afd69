/*
 * Updates an entity's look when EntityState broadcasts OnStateChange. It decides visibility from
 * the state name or a random chance, then picks the view settings for the current state. It
 * applies the start, wait or end material and animation according to the timer phase, then sends
 * OnViewChange for other components on the object.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EntityViewState {
	public string stateName;
	public bool updateMaterials = false;
	public UnityEngine.Material startMaterial;
	public UnityEngine.Material waitMaterial;
	public UnityEngine.Material endMaterial;
	public bool updateAnimations = false;
	public AnimationClip startAnimation;
	public AnimationClip waitAnimation;
	public AnimationClip endAnimation;
}

public class EntityView : MonoBehaviour {
	public EntityViewState[] viewStates;
	public int visibleChance = 0;
	public string visibleStateName;

	private EntityViewState currentViewState;
	private EntityState state;

	private void OnStateChange(EntityState sender) {
		state = sender;

		// visibleStateName is tested as a substring, so it may list several state names. A name
		// that appears inside a longer listed name also matches.
		if(visibleStateName != string.Empty && !visibleStateName.Contains(state.currentState.name)) {
			Hide();
		} else if(visibleChance != 0) {
			// Re-rolled on every state broadcast. Range(0, 100) gives 0 to 99, so visibleChance 30
			// shows the object on about 30 of 100 rolls.
			int rnd = UnityEngine.Random.Range(0, 100);

			if(rnd < visibleChance)
				Show();
			else
				Hide();
		} else {
			Show();
		}

		ChangeViewState();
	}

	public void Show() {
		if(GetComponent<Collider>())
			GetComponent<Collider>().enabled = true;
		if(GetComponent<Renderer>())
			GetComponent<Renderer>().enabled = true;
	}

	public void Hide() {
		if(GetComponent<Collider>())
			GetComponent<Collider>().enabled = false;
		if(GetComponent<Renderer>())
			GetComponent<Renderer>().enabled = false;
	}

	private void ChangeViewState() {
		if(viewStates.Length == 0)
			return;

		currentViewState = null;

		foreach(EntityViewState viewState in viewStates) {
			if(viewState.stateName == state.currentState.name) {
				currentViewState = viewState;
				break;
			}
		}

		// Without an exact match, only a first entry with an empty stateName is used as the
		// fallback; otherwise nothing changes.
		if(currentViewState == null) {
			if(viewStates[0].stateName == string.Empty)
				currentViewState = viewStates[0];
		}

		if(currentViewState != null) {
			StartCoroutine(UpdateMaterials());
		}
	}

	private IEnumerator UpdateMaterials() {
		if(currentViewState.updateMaterials || currentViewState.updateAnimations) {
			yield return new WaitForEndOfFrame();

			// The first half of a running timer uses the start assets, the second half the wait
			// assets, and no running timer the end assets. An empty slot leaves the current
			// material or animation as it is.
			if(state.timerOn) {
				if(state.timerStarted) {
					if(currentViewState.updateMaterials && currentViewState.startMaterial) {
						GetComponent<Renderer>().material = currentViewState.startMaterial;
					}

					if(currentViewState.updateAnimations && currentViewState.startAnimation) {
						GetComponent<Animation>().Play(currentViewState.startAnimation.name);
					}
				} else {
					if(currentViewState.updateMaterials && currentViewState.waitMaterial) {
						GetComponent<Renderer>().material = currentViewState.waitMaterial;
					}

					if(currentViewState.updateAnimations && currentViewState.waitAnimation) {
						GetComponent<Animation>().Play(currentViewState.waitAnimation.name);
					}
				}
			} else {
				if(currentViewState.updateMaterials && currentViewState.endMaterial) {
					GetComponent<Renderer>().material = currentViewState.endMaterial;
				}

				if(currentViewState.updateAnimations && currentViewState.endAnimation) {
					GetComponent<Animation>().Play(currentViewState.endAnimation.name);
				}
			}

			gameObject.SendMessage("OnViewChange", SendMessageOptions.DontRequireReceiver);
		}
	}
}
