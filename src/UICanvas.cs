/*
 * Holds the interface targets that drop icons fly to. Reports through HotControl whether any
 * pointer is over a UI element. Awake must run before HotControl or the static instance is still
 * null.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class UICanvas : MonoBehaviour
{
	public Transform inventoryButton;
	public Transform playerExperienceBar;
	public EventSystem eventSystem;

	public static UICanvas instance;

	void Awake()
	{
		instance = this;
	}

	public static bool HotControl()
	{
		// The call without an argument covers the mouse, and ids 0 to 2 cover the first three
		// touches.
		if (instance.eventSystem.IsPointerOverGameObject() ||
			instance.eventSystem.IsPointerOverGameObject(0) ||
			instance.eventSystem.IsPointerOverGameObject(1) ||
			instance.eventSystem.IsPointerOverGameObject(2)
		){
			return true;
		}
		return false;
	}
}
