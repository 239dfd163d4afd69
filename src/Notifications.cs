/*
 * Singleton component with a sender id and push key set in the inspector, plus a static
 * registration id.
 */
using UnityEngine;
using Prime31;

public class Notifications: MonoBehaviour {
	public string senderId = string.Empty;
	public string pushIOKey = string.Empty;

	public static string registrationId;
	public static Notifications instance;

	void Awake() {
		instance = this;
	}
}
