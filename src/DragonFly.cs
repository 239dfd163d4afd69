/*
 * Holds two flight coroutines that move the dragon's animated child transform. StartFly seats the
 * player, spirals the dragon out for 2.5 seconds and then changes scene through a console command.
 * TrialFly locks control and flies out on a random heading for 2 seconds. It then flies back until
 * within 0.5 of the parent, resets the child's local transform and advances the entity state.
 */
using UnityEngine;
using System.Collections;

public class DragonFly : MonoBehaviour
{
	public Animation animation;

	public IEnumerator StartFly(string sceneName)
	{	
		ControlSelector.Hide();
		
		yield return new WaitForFixedUpdate();
		
		animation.Play("fly"); 
		StartCoroutine(PlayerCharacter.Sit("DragonSit", "fly"));
		
		float timer = 2.5f;
		while (timer > 0)
		{
			animation.transform.Rotate(-Time.deltaTime*timer, -Time.deltaTime*40, Time.deltaTime*8);
			// Forward speed grows as the timer falls: 7.5 units per second at the start, nearly 10
			// at the end.
			animation.transform.Translate(0, 0, Time.deltaTime * (10-timer));
			timer -= Time.deltaTime;
			yield return new WaitForFixedUpdate();
		}

		PlayerCharacter.StandUp();
		
		yield return new WaitForEndOfFrame();

		Console.Exec("ChangeScene " + sceneName);
	}
	
	public IEnumerator TrialFly()
	{	
		ControlSelector.Hide();
		
		GuiActions.display = false;
		Control.enableControl = false;
		
		yield return new WaitForFixedUpdate();
		
		animation.Play("fly"); 
				
		float direction = Random.Range(100, 230);
		float timer = 2f;
		
		animation.transform.Rotate(0, direction, 0);
		while (timer > 0)
		{
			// Speed ramps from 1 unit per second toward 3 as the timer runs down.
			animation.transform.Translate(0, 0, Time.deltaTime * (3 - timer));
			timer -= Time.deltaTime;
			yield return new WaitForFixedUpdate();
		}
		animation.transform.LookAt(transform.position);
		while (Vector3.Distance(animation.transform.position, transform.position) > 0.5f)
		{
			animation.transform.Translate(0, 0, Time.deltaTime * 3);
			yield return new WaitForFixedUpdate();
		}
		animation.transform.localPosition = Vector3.zero;
		animation.transform.localEulerAngles = Vector3.zero;
		GetComponent<EntityState>().NextState();
		
		GuiActions.display = true;
		Control.enableControl = true;
	}
}
