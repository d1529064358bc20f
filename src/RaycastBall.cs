/*
 * A ball that finds its own hits each physics step. It circle-casts along its movement since the
 * last step and fires four short edge rays. From the hit's name, tag and normal it picks a bounce
 * direction with small random offsets, always normalized and scaled to the paddle's
 * globalBallVelocity. It then forwards trigger messages to the hit object by tag.
 * HandleTrailRenderer switches particle and trail effects for rainbow mode and paddle speed.
 */
using UnityEngine;

public class RaycastBall : MonoBehaviour {

	public GameObject objectCollisioned;
	//how fast the ball travels from the start. Good to set this low for mobile.
	public float initialSpeed = 7;

	//Ensure you set the direction along with the initialSpeed
	public Vector2 startingDirection = new Vector2(4,7);

	//the layers that the ball can touch
	public LayerMask hitLayers = new LayerMask ();

	//the message we'll send to the thing we hit, default is OnTriggerEnter2D
	public string MessageName = "OnTriggerEnter2D";

	private Vector2 previousPosition;
	private Rigidbody2D myRigidbody;
	private CircleCollider2D myCollider;
	/// <summary>
	/// When true, the ball passes through Breakable and Monster objects instead of bouncing, though
	/// they still get their hit message.
	/// </summary>
	public bool Fireball;
	/// <summary>
	/// Source of globalBallVelocity, the speed every bounce is rescaled to, and of the speed flag
	/// used for the trail.
	/// </summary>
	private Paddle padd;
	public TrailRenderer trail;
	private AudioCentral AudioCentr;
	private bool rainbowMode;
	public Material rainbowMat;
	public Material speedMat;
	private float ballRadius;
	private Camera mainCamera;
	private float rayDistance;
	public bool justMoved;

	// Use this for initialization
	void Awake(){
		GetComponent<ParticleSystem> ().Stop ();
		AudioCentr = FindObjectOfType<AudioCentral> ();
		myRigidbody = GetComponent<Rigidbody2D> ();
		myCollider = GetComponent<CircleCollider2D> ();
		previousPosition = myRigidbody.transform.position;
		padd = FindObjectOfType<Paddle> ();
		trail.enabled = false;
		rainbowMode = false;
		// Half the collider's world-space width, used as cast radius, minimum cast distance and
		// the unit for the side-ray length.
		ballRadius =  myCollider.bounds.size.x/2;


		// The camera named "Main Camera" is kept for the wall-hit screen shake; if several share
		// that name, the last one found wins.
		Camera[] allCams = FindObjectsOfType<Camera> ();
		foreach (Camera cam in allCams) {
			if (cam.name == "Main Camera") {
				mainCamera = cam;
			}
		}

		// Direction and speed are separate: (4,7) normalized times 7 gives about (3.47, 6.08).
		myRigidbody.velocity = startingDirection.normalized * initialSpeed;

	}

	void FixedUpdate () {
		//update the current and previous positions
		Vector2 currentPosition = transform.position;
		// Displacement since the previous step sets the cast direction; previousPosition is
		// updated at the end of this method.
		Vector2 movementVector = currentPosition - previousPosition;

		//compute how far the ball traveled this last frame
		float movementSize = (myRigidbody.velocity.magnitude * Time.deltaTime);
		// Unity's Mathf.Sign returns 1 for zero, so a ball with no horizontal movement probes to
		// the right.
		float checkX = Mathf.Sign (movementVector.x) * 1;
		float checkY = Mathf.Sign (movementVector.y) * 1;
		//do the raycast

		if (ballRadius > movementSize) {
			// The cast reaches at least one radius. With radius 0.2, speed 5 and a 0.02 s step,
			// travel is 0.1, so 0.2 is used.
			rayDistance = ballRadius;
		} else {
			rayDistance = movementSize;
		}
		RaycastHit2D hit = Physics2D.CircleCast(currentPosition, ballRadius, movementVector, rayDistance, hitLayers);

		// Horizontal rays from the top and bottom edges, three radii long. When both hit, the ball
		// meets a side face. The two vertical rays below detect a top or bottom face the same way.
		RaycastHit2D hitLeft = Physics2D.Raycast (currentPosition + new Vector2(0, ballRadius), new Vector2(checkX, 0), ballRadius * 3, hitLayers);
		RaycastHit2D hitLeft2 = Physics2D.Raycast (currentPosition + new Vector2(0, -ballRadius), new Vector2(checkX, 0), ballRadius * 3, hitLayers);
		RaycastHit2D hitBottom = Physics2D.Raycast (currentPosition + new Vector2(ballRadius, 0), new Vector2(0, checkY), ballRadius * 3, hitLayers);
		RaycastHit2D hitBottom2 = Physics2D.Raycast (currentPosition + new Vector2(-ballRadius, 0), new Vector2(0, checkY), ballRadius * 3, hitLayers);

		if (hit.collider != null) {
			float vX = GetComponent<Rigidbody2D>().velocity.x;
			float vY = GetComponent<Rigidbody2D>().velocity.y;
			float randX = Random.Range (0f, 0.5f);
			float randY = Random.Range (0f, 0.5f);

			objectCollisioned = hit.collider.gameObject;
			string objectName = objectCollisioned.name;
			Vector2 normal = hit.normal;
			Vector2 point = hit.point;

			//if fireball
			if (!Fireball || ((hit.collider.tag != "Breakable") && (hit.collider.tag != "Monster"))) {
				if (hit.collider.name == "Right Wall") {
					// Wall bounces force the sign away from the wall instead of flipping it. At
					// the right wall, v=(3,4) with offsets 0.2 and 0.1 becomes (-3.2,4.1) before
					// normalizing.
					GetComponent<Rigidbody2D> ().velocity = new Vector2 (-(Mathf.Abs (vX) + randX), vY + Mathf.Sign (vY) * randY).normalized * padd.globalBallVelocity;
				} else if (hit.collider.name == "Left Wall") {
					GetComponent<Rigidbody2D> ().velocity = new Vector2 ((Mathf.Abs (vX) + randX), vY + Mathf.Sign (vY) * randY).normalized * padd.globalBallVelocity;
				} else if (hit.collider.name == "Top Wall") {
					GetComponent<Rigidbody2D> ().velocity = new Vector2 (vX + Mathf.Sign (vX) * randX, -(Mathf.Abs (vY)+randY)).normalized * padd.globalBallVelocity;
				} 
				else if (hit.collider.tag  == "Monster")
				{
					GetComponent<Rigidbody2D> ().velocity = new Vector2 (Random.Range (-1f, 1f),Random.Range (-1f, 1f)).normalized * padd.globalBallVelocity;

				}else if (normal == new Vector2 (1, 0) || normal == new Vector2 (-1, 0)) {
					//Right and Left of the cube
					GetComponent<Rigidbody2D> ().velocity = new Vector2 (-vX-Mathf.Sign(vX)*randX, vY+Mathf.Sign(vY)*randY).normalized * padd.globalBallVelocity;
					 
				} else if (normal == new Vector2 (0, 1) || normal == new Vector2 (0, -1)) {
					//Up and Down of the cube
					GetComponent<Rigidbody2D> ().velocity = new Vector2 (vX+Mathf.Sign(vX)*randX, -vY-Mathf.Sign(vY)*randY).normalized * padd.globalBallVelocity;
				} 
				else if ((hitLeft.collider != null) &&(hitLeft2.collider != null)) {
					// Edge rays are used only when the normal was not axis-aligned, such as on a
					// corner.
					GetComponent<Rigidbody2D> ().velocity = new Vector2 (-vX-Mathf.Sign(vX)*randX, vY+Mathf.Sign(vY)*randY).normalized * padd.globalBallVelocity;
				}else if ((hitBottom.collider != null) &&(hitBottom2.collider != null)) {
					GetComponent<Rigidbody2D> ().velocity = new Vector2 (vX+Mathf.Sign(vX)*randX, -vY-Mathf.Sign(vY)*randY).normalized * padd.globalBallVelocity;
				}
				else {
					//Points to 4 directions
					Vector2 dif = transform.position - hit.transform.gameObject.transform.position;
					float difX = Mathf.Sign (dif.x) * 1;
					float difY = Mathf.Sign (dif.y) * 1;
					GetComponent<Rigidbody2D> ().velocity = new Vector2 (difX + Mathf.Sign (difX) * randX, difY + Mathf.Sign (difY) * randY).normalized * padd.globalBallVelocity;
				}

			}
			if (hit.collider.tag == "Breakable") {
				// Breakable, LoseCollider and Monster objects get the ball's collider. Unbreakable
				// objects are passed their own collider, and MagneticField gets an exit message.
				hit.collider.SendMessage ("OnTriggerEnter2D", myCollider, SendMessageOptions.DontRequireReceiver);
			}
			if (hit.collider.tag == "Unbreakable") {
				hit.collider.SendMessage ("OnTriggerEnter2D", hit.collider, SendMessageOptions.DontRequireReceiver);
			}
			if (hit.collider.tag == "LoseCollider") {
				hit.collider.SendMessage ("OnTriggerEnter2D", myCollider, SendMessageOptions.DontRequireReceiver);
			}
			if (hit.collider.tag == "MagneticField") {
				hit.collider.SendMessage ("OnTriggerExit2D", myCollider, SendMessageOptions.DontRequireReceiver);
			}
			if (hit.collider.tag == "Monster") {
				hit.collider.SendMessage ("OnTriggerEnter2D", myCollider, SendMessageOptions.DontRequireReceiver);
			}
			if (hit.collider.tag == "Walls" && AudioCentr.rainbowMode) {
				// Wall hits shake the camera for 0.2 s and play a sound, but only while rainbow
				// mode is on.
				mainCamera.GetComponent<ScreenShake> ().shakeDuration = 0.2f;
				AudioCentr.PlaySound ("BallHitWall");
			}
		}
		//set the new previousPosition if we're moving..
		previousPosition = transform.position =	currentPosition;
	}
	public void HandleTrailRenderer(){
		// Rainbow mode only starts particles and leaves the trail as it is. Speed mode shows the
		// trail with speedMat and yellow emission. Otherwise both effects are turned off.
		if (AudioCentr.rainbowMode) {
			GetComponent<ParticleSystem> ().Play ();
		} else if (padd.speed) {
			GetComponent<TrailRenderer> ().enabled = true;
			GetComponent<TrailRenderer> ().material = speedMat;
			GetComponent<TrailRenderer> ().material.SetColor ("_EmissionColor", Color.yellow); 

		} else {
			GetComponent<TrailRenderer> ().enabled = false;
			GetComponent<ParticleSystem> ().Stop ();
		}
	}
}
