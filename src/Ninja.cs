/*
 * Drives one runner of the pair inside a parent object, keeping it within a set distance of that
 * parent. Each physics step it applies a vertical force whose direction depends on the global
 * gravity flag and which lane the runner is in, switches between standing and sliding shapes, and
 * pulls the runner back along z. Leaving the allowed distance, or hitting an obstacle head-on,
 * ends the run through IamDead; the twin is taken down with TwinIsDead. While inside a "Reverse"
 * trigger, player control is suspended and the runner is pushed across to the other side.
 */
using UnityEngine;

public class Ninja : MonoBehaviour {
	/// <summary>
	/// Chooses which lane the runner is in; it is compared with ControlManager.reverseGravity to
	/// pick the pull direction.
	/// </summary>
	public bool isAtBottom;
	public NinjaMiniCubes miniCubes;

	private Rigidbody body;
	private Transform myTransform;
	private Transform parentTransform;
	/// <summary>
	/// Distance to the parent at start; straying more than one unit beyond it kills the runner.
	/// </summary>
	private float baseDistance;
	private bool isSliding;
	private bool isDead;
	private bool isControllable;
	private bool isReversed;
	public LayerMask Obstacles;
	/// <summary>
	/// Target local scale that FixedUpdate eases toward every step, whether or not the runner is
	/// alive or controllable.
	/// </summary>
	private Vector3 scale;
	private RaycastHit hitbottom;
	private RaycastHit hittop;
	private float jumpingSpeed;
	private Vector3 target;



	void Start () {
	
		body = rigidbody;
		myTransform = transform;
		parentTransform = myTransform.parent;
		baseDistance = Vector3.Distance(myTransform.position, parentTransform.position);
		scale = myTransform.localScale;
		isControllable = true;
		isReversed = false;
		// Starts almost invisible so the lerp in FixedUpdate grows it back to the scale saved
		// above.
		myTransform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

	}


	void FixedUpdate () {

		if (!isDead && isControllable) {

			// Clears sideways and forward drift each step; only the vertical speed is kept.
			body.velocity = new Vector3(0f, body.velocity.y,0f);

			jumpingSpeed = isSliding?ControlManager.jumpingSpeed*0.4f : ControlManager.jumpingSpeed;

			// Pulls up exactly when reverseGravity and isAtBottom differ, so the top runner falls
			// down and the bottom runner falls up, and flipping gravity swaps both.
			if( (ControlManager.reverseGravity && !isAtBottom) || (!ControlManager.reverseGravity && isAtBottom) ){
				target = Vector3.up;
			}
			else{
				target = Vector3.down;
			}

			// Force is only added while the vertical speed is nearly zero: with jumpingSpeed 500,
			// below 5 units per second in either direction.
			if(body.velocity.y*Mathf.Sign(body.velocity.y) < jumpingSpeed*0.01f)
				body.AddForce(target *jumpingSpeed*Time.deltaTime,ForceMode.Acceleration);

			if(Vector3.Distance(myTransform.position, parentTransform.position) > baseDistance + 1f)
				IamDead();

			// Sliding gives a low, long box (0.1, 0.1, 0.3); standing is (0.1, 0.3, 0.1).
			if(ControlManager.sliding && !isSliding){
				isSliding = true;
				scale = new Vector3(0.1f,0.1f, 0.3f);
			}
			else if(!ControlManager.sliding && isSliding){

				// On release, short rays 0.3 long are cast up and down from points a quarter of
				// the runner's world depth ahead and behind.
				bool revert = Physics.Raycast(myTransform.position- new Vector3(0f, 0f, transform.lossyScale.z*0.25f), Vector3.up, 0.3f);

				if(!revert)
					revert = Physics.Raycast(myTransform.position+ new Vector3(0f, 0f, transform.lossyScale.z*0.25f), Vector3.up, 0.3f);

				bool ground = Physics.Raycast(myTransform.position- new Vector3(0f, 0f, transform.lossyScale.z*0.25f), Vector3.down, 0.3f);
				if(!ground)
					ground = Physics.Raycast(myTransform.position+ new Vector3(0f, 0f, transform.lossyScale.z*0.25f), Vector3.down, 0.3f);

				// The runner stands up again if neither ray finds anything above, or neither finds
				// ground below; otherwise it keeps sliding.
				if(!revert || !ground){
					isSliding = false;
					scale = new Vector3(0.1f,0.3f, 0.1f);
				}
			}
			// Spring toward local z = -2: at local z 1, goFar is 3 and a force of -6 is applied
			// along world z.
			float goFar = myTransform.localPosition.z + 2f;
			if(goFar != 0f)
				body.AddForce(0f,0f,-goFar*2f, ForceMode.Force);


		}
		myTransform.localScale = Vector3.Lerp(myTransform.localScale, scale, Time.deltaTime*10f);

	}

	/// <summary>
	/// Runs only once per runner: it ends the game, shakes the camera, swaps the runner for the
	/// mini cubes and adds one step to an achievement.
	/// </summary>
	public void IamDead(){

		if(!isDead){
			Singleton<LevelManager>.Instance.EndGame(this);
			Singleton<ControlManager>.Instance.camAnimator.SetTrigger("Boom");
			isDead = true;
			BoomInCube();
			gameObject.SetActive(false);
			PlayServicesTags.ReportProgress(PlayServicesTags.ACH_HARD_UH_,1);
		}
	}

	/// <summary>
	/// Same teardown as IamDead, but without ending the game or reporting progress; meant for the
	/// partner of a runner that has already died.
	/// </summary>
	public void TwinIsDead(){
		if(!isDead ){
			isDead = true;
			BoomInCube();
			gameObject.SetActive(false);
		}
	}

	private void BoomInCube(){
		miniCubes.transform.position = myTransform.position;
		miniCubes.gameObject.SetActive(true);
	}

	void OnCollisionEnter(Collision collision) {

		if(! isDead && Singleton<LevelManager>.Instance.levelIsRunning){
			// Ground contacts are ignored. Any other contact kills only if a 0.2 ray forward from
			// near the front edge hits the Obstacles layer, so brushes from above or below are not
			// fatal.
			if(collision.gameObject.tag != "Ground"){

				if(Physics.Raycast(myTransform.position+ new Vector3(0f, 0f, myTransform.lossyScale.z*0.4f), Vector3.forward, 0.2f, Obstacles))
				IamDead();
			}
			
		}
	}

	void OnTriggerEnter(Collider other){
		if(other.tag == "Reverse"){
			isControllable = false;
			// Inside the reverse zone the runner becomes a small cube and stops; FixedUpdate no
			// longer steers it.
			scale = new Vector3(0.2f, 0.2f, 0.2f);
			body.velocity = Vector3.zero;
		}
	}
	
	void OnTriggerStay(Collider other){
		if(other.tag == "Reverse"){
			// The push direction along the runner's own up axis alternates on each pass: -1 the
			// first time, +1 after one exit.
			float sens = isReversed?1:-1;
			// Pushes only while vertical speed is below 100 in either direction.
			if(body.velocity.y*Mathf.Sign(body.velocity.y) < 100f)
				body.AddForce(sens*myTransform.up*ControlManager.jumpingSpeed*Time.deltaTime, ForceMode.Acceleration);
		}
	}

	void OnTriggerExit(Collider other){
		if(other.tag == "Reverse"){
			isControllable = true;
			scale =  new Vector3(0.1f, 0.3f, 0.1f);
			// Toggled on exit so the next reverse zone pushes the other way.
			isReversed = !isReversed;
		}
	}
}
