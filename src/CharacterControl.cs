/*
 * Moves a character along A* Pathfinding paths and drives its Animator between idle, walk and run.
 * SetTargetPoint asks the Seeker for a path, and PathFindedEvent stores it and picks the first
 * waypoint and the gait. FixedUpdate then calls Move, which steps forward toward each waypoint in
 * turn until the last one is reached or StopMovement clears the state. A separate helper transform
 * smooths the Animator's rotation so the model turns more gradually than the root transform.
 */
using UnityEngine;
using Pathfinding;

public class CharacterControl : MonoBehaviour {

	public GameObject marker;
	public bool move;
	public bool pathFinding;

	public Animator animator;
	public float walkSpeed = 0.7f;
	public float runSpeed = 2.0f;

	public float minMoveDistance = 0.25f;
	public float maxMoveDistance = 20.0f;
	public float runDistance = 2.0f;
	public float stopDistance = 0.1f;

	private string currentAnimation = string.Empty;

	float moveSpeed;
	bool run;

	Vector3 targetPoint;

	Seeker seeker;
	Path path;
	int currentWaypoint;
		
	Transform helper;

	void Start(){
		if (animator == null) {
			animator = GetComponentInChildren<Animator>();
		}

		helper = new GameObject("CharacterHelper").transform;
		seeker = GetComponent<Seeker>();
	}

	void FixedUpdate () {

		if(Move()){
			if(run){
				Play("run");
			}else{
				Play("walk");
			}
		}else{
			if(currentAnimation == "walk" || currentAnimation == "run"){
				Idle ();
			}
		}
	}

	public void Play(string animationName, bool crossFade = true){
		
		// Walk and run are exclusive animator bools, so both are cleared before one is set. Idle
		// changes no animator state here, and any other name is cross-faded over 0.1 s or played
		// directly.
		if (animationName == "run" || animationName == "walk") {
			animator.SetBool("run", false);
			animator.SetBool("walk", false);
			animator.SetBool(animationName, true);
		} else if (animationName != "idle") {
			if (crossFade) {
				animator.CrossFade (animationName,0.1f);
			} else {
				animator.Play (animationName);
			}
		}

		// OnAnimationChange is broadcast only when the name changes, so repeated calls from
		// FixedUpdate do not resend it.
		if (currentAnimation != animationName) {
			currentAnimation = animationName;
			gameObject.BroadcastMessage("OnAnimationChange", animationName, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void Idle(bool forceIdle = false){
		// Without forceIdle, Idle only stops a walk or run and leaves other animations playing.
		if (!forceIdle) {
			if(currentAnimation != "walk" && currentAnimation != "run"){
				return;
			}
		}

		animator.SetBool("run", false);
		animator.SetBool("walk", false);
		Play ("idle", true);
		animator.SetTrigger ("idle");
	}

	public void Teleport(Transform teleportPoint){
		StopMovement ();
		transform.position = teleportPoint.position;
		transform.eulerAngles = teleportPoint.eulerAngles;
	}

	public void SetTargetPoint(Vector3 newPoint){

		// With no path yet, the character turns toward the click at once.
		if (path == null) {
			LookAtPoint (newPoint);
		}

		float distance = Vector3.Distance(transform.position,newPoint);
		
		// Points closer than minMoveDistance or farther than maxMoveDistance stop movement; with
		// the defaults, only points between 0.25 and 20 units start a path search.
		if (distance > minMoveDistance && distance < maxMoveDistance) {
			move = true;
			seeker.StartPath(transform.position, newPoint, PathFindedEvent);
		} else {
			StopMovement();
		}
	}

	public void PathFindedEvent (Path p) {

		// Results are discarded while the player character is busy with a named action.
		if(PlayerCharacter.instance.character == gameObject && PlayerCharacter.instance.currentAction != string.Empty){
			return;
		}

		if (!p.error) {

			path = p;

			// A path that ends within stopDistance of the character is kept but does not restart
			// movement.
			if (Vector3.Distance (transform.position, path.vectorPath[path.vectorPath.Count - 1]) < stopDistance) {
				return;
			}

			currentWaypoint = 0;

			// While already moving, a path with more than two points skips its first point, which
			// lies at the character's current position.
			if(move && path.vectorPath.Count > 2){
				currentWaypoint = 1;
			}

			targetPoint = path.vectorPath[currentWaypoint];

			// The gait depends on the straight-line distance to the final point: with runDistance
			// 2, a goal 3 units away is run to and one 1.5 units away is walked to.
			if (Vector3.Distance (transform.position, path.vectorPath [path.vectorPath.Count - 1]) > runDistance) {
				run = true;
			} else {
				run = false;
			}

			move = true;

		} else {
			StopMovement();
			Debug.Log ("Yey, we got a path back. Did it have an error? "+p.error);
		}
	}

	public void StopMovement(){
		move = false;
		moveSpeed = 0;
		run = false;
		currentWaypoint = 0;

		if (Control.currentTarget != null) {
			// The character turns to face the selected target only if it is more than twice
			// stopDistance away.
			if(Vector3.Distance(Control.currentTarget.transform.position, transform.position) > stopDistance*2 ){
				LookAtPoint(Control.currentTarget.transform.position);
			}
		}
	}

	public void LookAtTargetPoint () {
		transform.LookAt(new Vector3(targetPoint.x, transform.position.y, targetPoint.z));
	}

	public void LookAtPoint (Vector3 lookAtPoint) {
		transform.LookAt(new Vector3(lookAtPoint.x, transform.position.y, lookAtPoint.z));

		helper.eulerAngles = transform.eulerAngles;
		animator.transform.eulerAngles = helper.eulerAngles;
	}

	/// <summary>
	/// With lerp, the helper's yaw moves a fraction fixedDeltaTime*5 toward the body each step,
	/// which the Animator then copies.
	/// </summary>
	public void LerpAnimator (bool lerp = true) {

		helper.position = transform.position;

		if(lerp){
		helper.eulerAngles = new Vector3( transform.eulerAngles.x,
		                                  Mathf.LerpAngle(helper.eulerAngles.y, transform.eulerAngles.y, Time.fixedDeltaTime*5),
		                                  transform.eulerAngles.z);
		}else{

			helper.eulerAngles = transform.eulerAngles;

		}

		animator.transform.eulerAngles = helper.eulerAngles;
	}

	bool Move(){

		if (path == null || !move) {
			return false;
		}

		float distance = Vector3.Distance(transform.position, targetPoint);

		// Reaching a waypoint advances to the next one. Running past the last one stops movement
		// and ends walking.
		if (distance < stopDistance) {
			currentWaypoint ++;
			if(currentWaypoint >= path.vectorPath.Count){
				StopMovement();
				return false;
			}
			targetPoint = path.vectorPath[currentWaypoint];
			// Later waypoints are flattened to the character's height so that distance checks
			// ignore vertical offsets.
			targetPoint.y = transform.position.y;
		} else {
			LookAtTargetPoint();
		}

		LerpAnimator();

		if (run) {
			moveSpeed = Time.fixedDeltaTime*runSpeed;
		} else {
			moveSpeed = Time.fixedDeltaTime*walkSpeed;
		}

		// The character moves along its facing direction: at a 0.02 s fixed step, running covers
		// 0.04 units and walking 0.014 units.
		transform.Translate (new Vector3(0, 0, 1) * moveSpeed);

		// The position is clamped so the character never sinks below y = 0.
		if (transform.position.y < 0) {
			transform.position = new Vector3 (transform.position.x, 0, transform.position.z);
		}

		return true;
	}
}
