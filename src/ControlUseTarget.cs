/*
 * Walks the character toward the current target and, once within the target's click distance,
 * stops it, sends OnClick to the target and turns the character to face it. Enable starts the
 * approach. Update polls the distance each frame and cancels the approach when the control's
 * target is cleared.
 */
using UnityEngine;

public class ControlUseTarget : MonoBehaviour 
{
	public static GameObject	target;
	public static float			minDistance;
	public static bool			enable = false;
	
	public static void Enable(bool enableCraft = true)
	{
		target = Control.currentTarget;
		EntityControl entityControl = target.GetComponent<EntityControl>();
		if (entityControl != null)
		{
			target.GetComponent<EntityControl>().enableCraft = enableCraft;
			// Without EntityControl, minDistance keeps whatever value it had before.
			minDistance = target.GetComponent<EntityControl>().minClickDistance;
		}
		Control.characterControl.SetTargetPoint(target.transform.position);
		enable = true;
	}
	
	void Update() 
	{
		if (!Control.currentTarget)
		{
			target = null;
			enable = false;
		}
		
		if (enable == false) return;
		
		if (target == null)
		{
			return;
		}
		
		if (Vector3.Distance(Control.character.transform.position, target.transform.position) < minDistance)
		{
			Control.characterControl.StopMovement();
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);			
			Control.characterControl.LookAtPoint(target.transform.position);
			target = null;
			enable = false;
		}
	}
}
