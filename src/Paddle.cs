/*
 * Drives the player's paddle: it steers by mouse, tilt or touch, carries the unlaunched ball,
 * bounces balls using raycasts in FixedUpdate and applies the power-ups it touches. Start must run
 * first, because it spawns the ball and caches the level manager, launch manager, audio and
 * lose-collider lookups the rest rely on. Timed effects use Invoke, and each restart cancels its
 * pending timer first. globalBallVelocity is shared state that speed and rainbow modes raise and
 * later reset to the level's base of 10 or 14.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class Paddle : MonoBehaviour
{

	public bool moveMouse;
	public float minX;
	public float maxX;
	public ColliderBall ball;
	public ColliderBall ball1;
	private Vector3 paddleToBallVector;
    public bool started;
	/// <summary>
	/// Shots left in the current burst; Fire decrements before testing, so 20 gives 19 volleys of
	/// two bullets, the first at once and the last 4.5 seconds later, then resets to 20.
	/// </summary>
	private int gunTimes = 20;
	public LayerMask hitLayers;
	private float mousePosInBlocks;
	private float touchPosInBlocks;
	public bool paused;
	private Collider2D paddleCollider;
	private Rigidbody2D paddleRigidbody;
    public GameObject bullet;
	public GameObject magField;
	private LoseCollider loseCollider;
	public bool lLife;
	public Sprite bigPaddle;
	public Sprite smallPaddle;
	public float globalBallVelocity; //10 por defecto, 14 para niveles de alta velocidad
	/// <summary>
	/// Goes false for 0.5 seconds after a touch begins on a UI object tagged Button, and touch
	/// steering is suppressed meanwhile.
	/// </summary>
	private bool clickOnButtonEnded = true;
	public GameObject missile;
	private OptionsMenu optionsMenu;
	private bool control;
	private int magFieldTime = 10;
	private LevelManager levelManager;
	/// <summary>
	/// Minimum bounce angle in degrees from horizontal; Start turns it into the 15° to 165° range,
	/// in radians, used by the top-surface bounce.
	/// </summary>
	private float minAngle = 15;
	/// <summary>
	/// Paddle width in world units, 3 normally and 4 during the big-paddle power-up; the bounce
	/// rays, clamps and gun offsets all read it.
	/// </summary>
	private float paddleLength = 3f;
	private Vector3 launchStarted;
	Vector3 T = new Vector3 (140,400,0);
	/// <summary>
	/// The 9:16 portrait ratio the play area is laid out for; Start compares the real window to it
	/// to get the fraction of screen width that holds the play area.
	/// </summary>
	private float targetAspect;
	private float scaleHeight;
    private float scaleWidth;
    private float windowAspect;
	public Vector3 ballPosForLaunch;
	private AudioCentral AudioCentr;
	public Camera camera;
	public bool level16;
	/// <summary>
	/// Level width in world units (12 or 16) and wall thickness (0.5 or 0), chosen in Start from
	/// level16 and used to map screen x to paddle x.
	/// </summary>
	private int wuAncho;
	private float anchoParedes;
	private float paddlePosY;
	private float mFieldPos;
	public bool speed;
	private Vector3 launchDirection;
	private bool tap;
	private float tapTime = 0.2f;
	private LaunchManager launchManager;
	private float minRadAngle;
	private float maxRadAngle;
	public bool highSpeedLevel;
	public bool rainbowModeOn;
	private float timer;

	/// <summary>
	/// Reports whether touch steering should be ignored because the current touch started on a
	/// button. It raycasts the UI at the pointer position, and when a touch begins with a topmost
	/// hit tagged Button, it lowers the flag and schedules the reset 0.5 seconds later. With no
	/// touches it returns false.
	/// </summary>
	private bool IsPointerOverUIObject()
	{
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

		if(Input.touches.Length > 0){
			if(Input.GetTouch(0).phase == TouchPhase.Began){
				clickOnButtonEnded = true;
				if(results.Count > 0){
					if(results[0].gameObject.tag == "Button"){
						clickOnButtonEnded = false;
						Invoke ("ResetclickOnButtonEnded", 0.5f);
					}
				}
			}
			if(clickOnButtonEnded == false){
				return true;
			}
		}
		return false;
	}

	void ResetclickOnButtonEnded(){
		clickOnButtonEnded = true;
	}


	// Use this for initialization
	void Start()
	{

		launchManager = FindObjectOfType<LaunchManager>();
		minRadAngle = minAngle * Mathf.PI / 180;
		maxRadAngle = (180 - minAngle) * Mathf.PI / 180;
		tap = false;
		moveMouse = false;
		speed = false;
		targetAspect = 0.5625f;
		// A 1440x1920 window has aspect 0.75, giving scaleHeight 1.333 and scaleWidth 0.75, so the
		// play area spans the middle 75% of the width; a 1080x1920 window gives exactly 1.
		windowAspect = (float)Screen.width / (float)Screen.height;
        scaleHeight = windowAspect / targetAspect;
        scaleWidth = 1.0f / scaleHeight;

		if (highSpeedLevel) {
			globalBallVelocity = 14;
		} else {
			globalBallVelocity = 10;
		}
		paused = false;
		Vector3 ballPosForInstantiate = new Vector3 (0, 0.7f, 0);
		// Spawns the ball prefab 0.7 above the paddle, then points ball at a live ColliderBall in
		// the scene so later code moves a scene object rather than the prefab; the offset captured
		// next is how Update carries the unlaunched ball.
		Instantiate(ball, gameObject.transform.position + ballPosForInstantiate, Quaternion.identity);
		ball = FindObjectOfType<ColliderBall>();
		paddleToBallVector = ball.transform.position - transform.position;
		paddleRigidbody = GetComponent<Rigidbody2D>();
		paddleCollider = GetComponents<Collider2D>().FirstOrDefault();
		loseCollider = FindObjectOfType<LoseCollider>();
		control = OptionsMenu.tilt;
		levelManager = FindObjectOfType<LevelManager>();
		AudioCentr = FindObjectOfType<AudioCentral>();
		// Screen position of the ball's spawn point, exposed for other components and computed
		// only here.
		ballPosForLaunch = camera.WorldToScreenPoint(gameObject.transform.position + ballPosForInstantiate);

		// level16 selects the wider layout: 16 units, no walls and the paddle lower at -9.5; the
		// magnetic field row is the same in both.
		if (level16 == false) {
			wuAncho = 12;
			anchoParedes = 0.5f;
			paddlePosY = -5.5f;
			mFieldPos = -8.15f;
		} else {
			wuAncho = 16;
			anchoParedes = 0f;
			paddlePosY = -9.5f;
			mFieldPos = -8.15f;


		}

	}
	
	// Update is called once per frame
	void Update()
	{
		// moveMouse picks mouse or tilt steering, otherwise touch; nothing steers while paused or
		// before started is set.
		if (moveMouse) {
			if (paused == false && started ==true) {
				if (control == true) {
					MoveWithAccelerometer();
				}else {
					MoveWithMouse();
				}
			}
		} else {
			if (paused == false && started ==true && IsPointerOverUIObject() == false){
					MoveWithTouch();
			}
		}

		// Until launch the ball is held at the paddle's spawn offset, but only in mouse or tilt
		// mode.
		if (moveMouse) {
			if (started == false) {
				ball.transform.position = transform.position + paddleToBallVector;
			}
		}
	}

	private void MoveWithMouse()
	{
		Vector3 paddlePos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		// Maps the cursor from the play area's left edge to 0..wuAncho, keeping the previous value
		// when the cursor is left of the play area; with a full-width 1080 play area and wuAncho
		// 12, x 540 gives 6.
		if(Input.mousePosition.x > (1f - scaleWidth)*Screen.width / 2f){
			mousePosInBlocks = ((Input.mousePosition.x - (1f - scaleWidth)*Screen.width / 2f) / (Screen.width * scaleWidth) )* wuAncho;
		}
		// Keeps the paddle's ends inside the walls before the centre shift turns it into world x:
		// with width 12, paddle 3 and walls 0.5 the clamp is 2..10, which becomes -4..4, and the 6
		// above becomes 0.
		paddlePos.x = Mathf.Clamp(mousePosInBlocks, paddleLength / 2 + anchoParedes, wuAncho - paddleLength / 2 - anchoParedes);
		Vector3 offsetFrom0 = new Vector3 (wuAncho / 2, 0, 0);
		float moveSpeed = 20f * Time.deltaTime;
		// MoveTowards limits travel to 20 units per second, so the paddle chases the cursor rather
		// than jumping to it.
		transform.position = Vector3.MoveTowards (transform.position, paddlePos - offsetFrom0, moveSpeed);

	}

    private void MoveWithAccelerometer()
    {
        // Moves by half the device's sideways acceleration each frame along the paddle's own x
        // axis, before the clamp below.
        transform.Translate(Input.acceleration.x / 2, 0, 0);
        // The paddle keeps 0.24 inside the walls of the level's width: about -6.26 to 6.26 when 16
        // wide, -3.76 to 3.76 when 12 wide.
        float posX = Mathf.Clamp(transform.position.x, paddleLength / 2 + anchoParedes + 0.24f - wuAncho / 2, wuAncho - paddleLength / 2 - anchoParedes - 0.24f - wuAncho / 2);
		transform.position = new Vector3(posX, transform.position.y, transform.position.z);
    }

	private void MoveWithTouch()
	{
		Vector3 paddlePos = new Vector3(transform.position.x, transform.position.y, transform.position.z);
		if (Input.touches.Length > 0)
		{
			Touch t = Input.GetTouch (0);
			if(Input.mousePosition.x > (1f - scaleWidth)*Screen.width / 2f){
				// Same screen-to-world mapping as mouse steering, using the first touch's x.
				touchPosInBlocks = ((t.position.x - (1f - scaleWidth)*Screen.width / 2f) / (Screen.width * scaleWidth) )* wuAncho;
			}
			paddlePos.x = Mathf.Clamp(touchPosInBlocks, paddleLength / 2 + anchoParedes, wuAncho - paddleLength / 2 - anchoParedes);
			Vector3 offsetFrom0 = new Vector3 (wuAncho / 2, 0, 0);
			float moveSpeed = 30 * Time.deltaTime;
				// Lerp with t of 30 times deltaTime closes about half the remaining gap each frame
				// at 60 fps; at 30 fps or slower t reaches 1 and the paddle lands on the target at
				// once.
				transform.position = Vector3.Lerp(transform.position, paddlePos - offsetFrom0, moveSpeed);
		}
	}

	public void NewLife()
    {
		// Zeroes the power-up counter and resets the launch manager's aiming state; started false
		// makes the new ball wait on the paddle until the next launch.
		levelManager.activePowerUps = 0;
		launchManager.tap = false;
		launchManager.ballFound = false;
		launchManager.lineRenderer.enabled = true;
		started = false;
		transform.position = new Vector3(0, paddlePosY, 0);
		Vector3 ballPosForInstantiate = new Vector3(0, 0.7f, 0);
			Instantiate(ball1, gameObject.transform.position + ballPosForInstantiate, Quaternion.identity);
			ball = FindObjectOfType<ColliderBall>();
			paddleToBallVector = ball.transform.position - transform.position;

	}

	void FixedUpdate()
	{
		Vector2 paddlePos = (Vector2)transform.position;
		// Horizontal ray along the paddle's top edge from its left end to its right; the hit
		// distance tells where along the surface the ball landed.
		RaycastHit2D rightHit = Physics2D.Raycast(paddlePos + new Vector2(-paddleLength / 2, 0.25f), new Vector2(1, 0), paddleLength, hitLayers);

		// Short downward rays 0.3 in from each end catch balls striking the corners; they are only
		// tested when the top ray misses, since the branches below form one else-if chain.
		RaycastHit2D rightTopHit = Physics2D.Raycast(paddlePos + new Vector2(paddleLength / 2 - 0.3f, 0.25f), new Vector2(0, -1), 0.5f, hitLayers);

		RaycastHit2D leftTopHit = Physics2D.Raycast(paddlePos + new Vector2(-paddleLength / 2 + 0.3f, 0.25f), new Vector2(0, -1), 0.5f, hitLayers);

		// Horizontal ray along the paddle's bottom edge.
		RaycastHit2D leftHit = Physics2D.Raycast(paddlePos + new Vector2(-paddleLength / 2, -0.25f), new Vector2(1, 0), paddleLength, hitLayers);

		if (rightHit.collider != null)
		{
			AudioCentr.PlaySound("PaddleBounce");
			// The landing point is scaled to 0 at the left end and 1 at the right, and the angle
			// blends from 165° down to 15°. At 0.5 the angle is 90° and the cotangent gives x 0,
			// straight up; at the left end cot(165°) is about -3.73, so (-3.73, 1) normalised and
			// times 10 is about (-9.66, 2.59).
			float normDistance = rightHit.distance / paddleLength;

			float angle = normDistance * minRadAngle + (1 - normDistance) * maxRadAngle;

			float xVelocity = 1 / Mathf.Tan(angle);

			// This branch sets the speed to globalBallVelocity, so a top-surface bounce picks up
			// any speed or rainbow boost.
			rightHit.collider.attachedRigidbody.velocity = (new Vector2(xVelocity, 1)).normalized * globalBallVelocity;
		}
		else if (rightTopHit.collider != null)
		{
			float xVelocity = rightTopHit.collider.attachedRigidbody.velocity.x;
			float yVelocity = rightTopHit.collider.attachedRigidbody.velocity.y;
			// Corner hits keep the ball's speed but force its x away from the paddle: positive at
			// the right corner, negative at the left.
			rightTopHit.collider.attachedRigidbody.velocity = new Vector2(Mathf.Abs(xVelocity), yVelocity);
		}
		else if (leftTopHit.collider != null)
		{
			float xVelocity = leftTopHit.collider.attachedRigidbody.velocity.x;
			float yVelocity = leftTopHit.collider.attachedRigidbody.velocity.y;
			leftTopHit.collider.attachedRigidbody.velocity = new Vector2(-Mathf.Abs(xVelocity), yVelocity);
		}
		else if (leftHit.collider != null)
		{
			float xVelocity = leftHit.collider.attachedRigidbody.velocity.x;
			float yVelocity = leftHit.collider.attachedRigidbody.velocity.y;
			// A ball meeting the bottom edge keeps its x but is sent downward.
			leftHit.collider.attachedRigidbody.velocity = new Vector2(xVelocity, -Mathf.Abs(yVelocity));
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		// Power-ups are told apart by their instantiated prefab names. Each pickup lowers the
		// level's active power-up count, applies its effect, plays the pickup sound and is
		// destroyed; all but Lose Life also add 50 experience unless tagged NoExp.
		if (col.transform.gameObject.name == "Gun(Clone)")
		{
			levelManager.activePowerUps--;
			Gun();
			AudioCentr.PlaySound("PowerUpPick");
			if (col.tag != "NoExp") {
					levelManager.pUpExp += 50;
			}
			Destroy(col.transform.gameObject);
		}
		else if (col.transform.gameObject.name == "Magnetic Field(Clone)")
		{
			levelManager.activePowerUps--;
			MField();
			AudioCentr.PlaySound("PowerUpPick");
			if (col.tag != "NoExp") {
					levelManager.pUpExp += 50;
			}
			Destroy(col.transform.gameObject);
		}
		else if (col.transform.gameObject.name == "Lose Life(Clone)")
		{
			levelManager.activePowerUps--;
			LoseLife();
			Destroy(col.transform.gameObject);
			AudioCentr.PlaySound("PowerUpPick");
		}
		else if (col.transform.gameObject.name == "Big Paddle(Clone)")
		{
			levelManager.activePowerUps--;
			BigPaddle2();
			AudioCentr.PlaySound("PowerUpPick");
			if (col.tag != "NoExp") {
					levelManager.pUpExp += 50;
			}
			Destroy(col.transform.gameObject);
		}
		else if (col.transform.gameObject.name == "Fire Missile(Clone)"){
			levelManager.activePowerUps--;
			FireMissile();
			AudioCentr.PlaySound("PowerUpPick");
			if (col.tag != "NoExp") {
					levelManager.pUpExp += 50;
			}
			Destroy(col.transform.gameObject);
		}
	}

	void Gun()
	{
		// Cancelling first restarts the burst instead of running two firing loops; the first
		// volley fires at once, then one every 0.25 seconds.
		CancelInvoke("Fire");
		ColliderBall[] balls = FindObjectsOfType<ColliderBall>();
		gunTimes = 20;
		InvokeRepeating("Fire", 0, 0.25f);
	}

	void Fire()
	{
		gunTimes -= 1;
		if (gunTimes < 1)
		{
			CancelInvoke("Fire");
			gunTimes = 20;
		}
		else
		{
			AudioCentr.PlaySound("GunShot");
			Vector3 paddlePos = transform.position;
			// Bullets spawn 1 unit up and 0.7 in from each end, at x ±0.8 on a 3-wide paddle or
			// ±1.3 on a 4-wide one, each moving straight up at 20.
			Vector3 offset1 = new Vector3(-paddleLength / 2 + 0.7f, 1, 0);
			Vector3 offset2 = new Vector3(paddleLength / 2 - 0.7f, 1, 0);
			GameObject bullet1 = Instantiate(bullet, paddlePos + offset1, Quaternion.identity);
			bullet1.transform.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 20);
			GameObject bullet2 = Instantiate(bullet, paddlePos + offset2, Quaternion.identity);
			bullet2.transform.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 20);
		}
	}

	void MField()
	{
		// Removes one existing field tagged MagneticField, then spawns the new one at the level's
		// field row, set to disappear after 10 seconds.
		GameObject magneticField = GameObject.FindGameObjectWithTag("MagneticField");
		Destroy(magneticField);
		GameObject magField2 = Instantiate(magField, new Vector3(0, mFieldPos, 1), Quaternion.identity);
		Destroy(magField2, magFieldTime);
	}

	void LoseLife()
	{
		// Destroys every ball and flags the life loss before the lose collider takes over.
		GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
		foreach (GameObject ball in balls)
		{
			Destroy(ball);
		}
		lLife = true;
		loseCollider.Lose();
	}

	void BigPaddle2()
	{

		// Cancelling the pending revert makes a second pickup last 10 seconds from the latest one.
		// The animator flag, paddleLength and collider width change together because the bounce
		// rays use paddleLength while physics uses the collider.
		CancelInvoke("CancelBigPaddle");
		GetComponent<Animator> ().SetBool ("BigPaddle", true);
		paddleLength = 4;
		BoxCollider2D col = GetComponent<BoxCollider2D> ();
		col.size = new Vector2 (4, 0.5f);
		Invoke ("CancelBigPaddle", 10f);

	}

	void CancelBigPaddle(){
		GetComponent<Animator> ().SetBool ("BigPaddle", false);
		paddleLength = 3;
		BoxCollider2D col = GetComponent<BoxCollider2D> ();
		col.size = new Vector2 (3, 0.5f);
	}

	/// <summary>
	/// Raises the shared speed to 14, or 19 on high-speed levels, and rescales every ball to it
	/// while keeping its direction. Speed mode writes the same globalBallVelocity, so whichever
	/// mode ends first restores the base speed.
	/// </summary>
	public void RainbowModeOn(){
		if (highSpeedLevel) {
			globalBallVelocity = 19;
		} else {
			globalBallVelocity = 14;
		}
		CancelInvoke ("RainbowModeOff");
		GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
		rainbowModeOn = true;
		for (int i = 0; i < balls.Length; i++) {
			balls [i].GetComponent<Rigidbody2D> ().velocity = balls [i].GetComponent<Rigidbody2D> ().velocity.normalized * globalBallVelocity; //bola mas rapida
			balls [i].GetComponent<ColliderBall> ().RainbowMode = true;
			balls [i].GetComponent<ColliderBall> ().HandleTrailRenderer ();
		}
		Invoke ("RainbowModeOff", 10f); //dura 10 segundos
	}

	public void RainbowModeOff(){
		if (highSpeedLevel) {
			globalBallVelocity = 14; //la velocidad por defecto del nivel
		} else {
			globalBallVelocity = 10; //la velocidad por defecto del nivel
		}
		GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
		rainbowModeOn = false;
		for (int i = 0; i < balls.Length; i++) {
			balls [i].GetComponent<Rigidbody2D> ().velocity = balls [i].GetComponent<Rigidbody2D> ().velocity.normalized * globalBallVelocity; //bola mas lenta
			balls [i].GetComponent<ColliderBall> ().RainbowMode = false;
			balls [i].GetComponent<ColliderBall> ().HandleTrailRenderer ();
		}
	}

	/// <summary>
	/// Same boost as rainbow mode without the rainbow flag; a repeat call cancels the pending end
	/// and starts its 10 seconds again.
	/// </summary>
	public void Speed(){
		CancelInvoke ("SpeedCancel");
		if (highSpeedLevel) {
			globalBallVelocity = 19;
		} else {
			globalBallVelocity = 14;
		}
		GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
		speed = true;
		foreach (GameObject ball in balls)
		{
			ball.GetComponent<Rigidbody2D> ().velocity = ball.GetComponent<Rigidbody2D> ().velocity.normalized * globalBallVelocity;
			ball.GetComponent<ColliderBall> ().HandleTrailRenderer ();
		}
		Invoke ("SpeedCancel", 10);
	}

	public void SpeedCancel(){
		if (highSpeedLevel) {
			globalBallVelocity = 14;
		} else {
			globalBallVelocity = 10;
		}
		GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
		speed = false;
		foreach (GameObject ball in balls)
		{
			ball.GetComponent<Rigidbody2D> ().velocity = ball.GetComponent<Rigidbody2D> ().velocity.normalized * globalBallVelocity;
			ball.GetComponent<ColliderBall> ().HandleTrailRenderer ();
		}
	}

	/// <summary>
	/// Spawns a missile 0.7 above the paddle centre and plays the launch sound.
	/// </summary>
	public void FireMissile(){
		AudioCentr.PlaySound ("RocketShot");
		Vector3 paddlePos = transform.position + new Vector3 (0, 0.7f, 0);
		GameObject missileObject = Instantiate(missile, paddlePos, Quaternion.identity);
		missileObject.transform.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 0));
	}

	/// <summary>
	/// Stops the gun burst, removes one magnetic field, restores normal paddle size and destroys
	/// every object tagged Bullet; speed and rainbow timers are not touched.
	/// </summary>
	public void CancelPUps(){
		CancelInvoke ("Fire");
		GameObject magneticField = GameObject.FindGameObjectWithTag("MagneticField");
		Destroy(magneticField);
		CancelBigPaddle ();
		GameObject[] bullets = GameObject.FindGameObjectsWithTag("Bullet");
		foreach (GameObject bullet in bullets)
		{
			Destroy(bullet);
		}
	}
}
