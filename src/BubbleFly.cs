/*
 * Grows a bubble to a random size, drifts it upward with a random tint and destroys it after 15
 * seconds.
 */
using UnityEngine;

public class BubbleFly : MonoBehaviour {

	public Color[] randomColors;
	float scaleSpeed = 0.1f;
	float maxScale = 0.5f;
	float flySpeed = 0.2f;
	Vector3 flyDirection = new Vector3(0f, 1f, 1f);
	float timer = 15.0f;

	void Awake(){
		maxScale = Random.Range(0.4f, 0.6f);
		// Integer Random.Range excludes its maximum, so x and z are whole numbers from -2 to 1,
		// while y is always 3.
		flyDirection = new Vector3(Random.Range(-2, 2), 3f, Random.Range(-2, 2));
		// randomColors needs at least one entry.
		GetComponent<Renderer>().material.SetColor("_TintColor", randomColors[Random.Range(0, randomColors.Length)]);
	}

	void Update(){
		float scale = maxScale;
		if(transform.localScale.x < maxScale){
			// At 0.1 per second, a bubble starting at scale 0 takes about 5 seconds to reach 0.5;
			// drift speed grows with scale.
			scale = transform.localScale.x + Time.deltaTime * scaleSpeed;
			transform.localScale = new Vector3(scale, scale, scale);
		}

		float change = Time.deltaTime * flySpeed * scale;
		transform.Translate(flyDirection * change);
		transform.Rotate(0f, Time.deltaTime, 0f);
		timer -= Time.deltaTime;
		if(timer < 0){
			GameObject.Destroy(gameObject);
		}
	}
}
