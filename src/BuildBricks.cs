using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Wanders the field one grid cell at a time toward random targets, dropping a single-hit brick
/// when the timer sets the flag.
/// </summary>
public class BuildBricks : MonoBehaviour {
	public GameObject brick;

	private BoxCollider2D myCollider;
	private float colliderWidth;
	private float colliderHeight;
	public LayerMask hitLayers;

	private float leftEdge = -5f;
	private float rightEdge = 5f;
	private float topEdge = 9f;
	private float bottomEdge = -4f;

	public float speed;
	private float step;
	private float targetX;
	private float targetY;
	private Vector3 targetPoint;
	private Vector3 directionX;
	private Vector3 directionY;
	private float distanceX;
	private float distanceY;
	private bool movementXAvailable = true;
	private bool movementYAvailable = true;

	private bool createBrick;
	public float secsUntilFirstBrick = 2f;
	public float secsBetweenBricks = 2f;
	// Use this for initialization
	void Awake () {
		
		
	}
	void Start () {
		// Needs a BoxCollider2D on this object; its local size sets the ray offsets and lengths.
		myCollider = GetComponent<BoxCollider2D>();
		colliderWidth = myCollider.size.x;
		colliderHeight = myCollider.size.y;

		StartCoroutine("FirstMove");

		// With zero, the flag is set once and never cleared, so a brick drops at every step from
		// then on.
		if (secsBetweenBricks != 0) {
			InvokeRepeating ("CreateBricks", secsUntilFirstBrick, secsBetweenBricks);
		} 
		else 
		{
			Invoke ("CreateBricks", secsUntilFirstBrick);
		}
	}

	// Update is called once per frame
	void Update () {

		transform.Rotate(Vector3.up , 10 * Time.deltaTime); //	Rotates the enemyObject UPWARD on the Y axis 10 degrees EVERY SECOND
		transform.Rotate(Vector3.right, 100 * Time.deltaTime); //	Rotates the enemyObject RIGHT on the X axis 100 degrees EVERY SECOND 
		
		// Coroutines move by the step of the latest frame, so speed is in units per second.
		step = speed * Time.deltaTime;

	}

	// seçilen hareket kütlenmesinden hangi yönde gideceğini belirliyor
	// choosing where to move, comes from movement paralalization methods
	private void ChoseMovementDirection()
	{
		int rn = Random.Range(0, 2);
		if (rn == 0)
		{
			StartCoroutine("MoveX");
		}
		else if (rn == 1)
		{
			StartCoroutine("MoveY");
		}

	}

	// hedef noktanın belirli bir ofseti kullanımı: burada bu ofset gitmemiz için gerekli yönü belirliyouz
	// using predefined distance to the destination calculation: we are calculating it to determine which directino to move to
	private void MoveToPoint()
	{
		
		// Stops the current step so only one move coroutine runs at a time.
		StopCoroutine("MoveX");
		StopCoroutine("MoveY");

		movementXAvailable = true;
		movementYAvailable = true;

		if (this.transform.position != targetPoint)
		{
			
			distanceX = targetX - this.transform.position.x;
			distanceY = targetY - this.transform.position.y;
			if (distanceX >= 0f)
			{
				directionX = Vector3.right;
			}
			else
			{
				directionX = Vector3.left;
			}
			if (distanceY >= 0f)
			{
				directionY = Vector3.up;
			}
			else
			{
				directionY = Vector3.down;
			}
			
			
			//Y HAREKETİ
			RaycastHit2D hitYLeft = Physics2D.Raycast((Vector2)(transform.position - new Vector3(colliderWidth * 0.9f / 2f, 0f, 0f) + directionY * (colliderHeight / 2 + 0.01f)), directionY, colliderHeight / 2 , hitLayers);
			RaycastHit2D hitYMiddleTop = Physics2D.Raycast((Vector2)(transform.position + directionY * (colliderHeight / 2 + 0.01f)), directionY, colliderHeight / 2, hitLayers);
			RaycastHit2D hitYRight = Physics2D.Raycast((Vector2)(transform.position + new Vector3(colliderWidth * 0.9f / 2f, 0f, 0f) + directionY * (colliderHeight / 2 + 0.01f)), directionY, colliderHeight / 2, hitLayers);

			// X Movement
			RaycastHit2D hitXLeftTop = Physics2D.Raycast((Vector2)(transform.position - new Vector3(0f, colliderHeight * 0.9f / 2f, 0f) + directionX * (colliderWidth / 2 + 0.01f)), directionX, colliderWidth / 2 , hitLayers);
			RaycastHit2D hitXMiddle = Physics2D.Raycast((Vector2)(transform.position  + directionX * (colliderWidth / 2 + 0.01f)), directionX, colliderWidth / 2 , hitLayers);
			RaycastHit2D hitXRight = Physics2D.Raycast((Vector2)(transform.position + new Vector3(0f, colliderHeight * 0.9f / 2f, 0f) + directionX * (colliderWidth / 2 + 0.01f)), directionX, colliderWidth / 2 , hitLayers);



			// Rays start 0.01 past the collider edge and reach half a size ahead; outer rays sit
			// 45% from centre. Zero distance means already aligned on that axis.
			if (distanceX == 0 || hitXLeftTop.collider != null || hitXMiddle.collider != null || hitXRight.collider != null)
			{
				movementXAvailable = false;
			}
			
			if (distanceY == 0 || hitYLeft.collider != null || hitYMiddleTop.collider != null || hitYRight.collider != null)
			{
				movementYAvailable = false;
			}
			
			if (movementXAvailable && movementYAvailable)
			{
				ChoseMovementDirection();
			}
			else if (movementXAvailable)
			{
				StartCoroutine("MoveX");
			}
			else if (movementYAvailable)
			{
				StartCoroutine("MoveY");
			}
			else
			{
				// Blocked both ways: wait 0.1 s, then pick a fresh target.
				Invoke("Movement", 0.1f);
			}
		}
		else
		{
			// Target reached: wait 0.1 s before choosing the next one.
			Invoke("Movement", 0.1f);
		}
	}
	
	//Hareketin Başlangıcında çağırılır
	//Chose the target point of the first movement and begins coroutines
	//Target points can be off the edges of the box
	private void Movement()
	{
		StopCoroutine("MoveX");
		StopCoroutine("MoveY");

		ChoseTargetPoint();
		MoveToPoint();
	}
	//Choses a target
	//Calls the pahralization methods also determines the targetPoint
	//Target points can be off the edges of the box
	private void ChoseTargetPoint()
	{
		float randomNumberX = Random.Range(leftEdge, rightEdge);
		// Whole numbers from -5 to 5, matching the one-unit X step.
		targetX = Mathf.Round(randomNumberX);
		float randomNumberY = Random.Range(topEdge, bottomEdge);
		// Nearest half, matching the half-unit Y step; for example 3.3 doubles to 6.6, rounds to
		// 7, halves to 3.5. The range spans -4 to 9.
		targetY = (Mathf.Round(randomNumberY*2))/2;
		targetPoint = new Vector3(targetX, targetY, 0f);
	}

	//giderken çarpışmayı önlemek için x yönünde hareket ediyor
	//moves in X direction as we called it from parallel pathway
	//does raycast and moves a little just next to the block not to go into it
	//uses the raycast if it finds another object
	IEnumerator MoveX()
	{
		if(createBrick){
			// No bricks at or above y 8, so none land on the 8.5 row where FirstMove parks.
			if(transform.position.y < 8){
				var newBrick = Instantiate (brick, transform.position, Quaternion.identity);
				Brick aBrick = newBrick.GetComponent<Brick>();
				aBrick.noExp = true;
				aBrick.startingSprite = RandomizeColor();
				aBrick.maxHits = 1;
				if(secsBetweenBricks != 0)
				{
					// Cleared so each timer tick drops at most one brick.
					createBrick = false;
				}	
			}
		}
		// Whole-unit steps keep the fractional part of the start x; targets are whole, so x only
		// meets them from a whole start.
		float endPosition = transform.position.x + (Mathf.Sign(distanceX) * 1f);
		// Exact compare ends because MoveTowards returns the target itself once within step; a
		// speed of 0 never ends.
		while (transform.position.x != endPosition)
		{
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(endPosition, transform.position.y, 0f), step);
			yield return null;
		}
		// Each one-cell step re-plans from the new position.
		MoveToPoint();
	}

	//giderken çarpışmayı önlemek için y yönünde hareket ediyor
	//moves in Y direction as we called it from parallel pathway
	//does raycast and moves a little just next to the block not to go into it
	//uses the raycast if it finds another object
	IEnumerator MoveY()
	{
		if(createBrick){
			if(transform.position.y < 8){
				var newBrick = Instantiate (brick, transform.position, Quaternion.identity);
				Brick aBrick = newBrick.GetComponent<Brick>();
				aBrick.noExp = true;
				aBrick.startingSprite = RandomizeColor();
				aBrick.maxHits = 1;
				if(secsBetweenBricks != 0)
				{
					createBrick = false;
				}	
			}
		}

		// Half-unit steps on Y.
		float endPosition = transform.position.y + (Mathf.Sign(distanceY) * 0.5f);
		while (transform.position.y != endPosition)
		{
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, endPosition, 0f), step);
			yield return null;
		}
		MoveToPoint();
	}

	// Start at the center and get the first destination
	//It uses different y value than the normal movement point
	IEnumerator FirstMove()
	{
		// 8.5 is exact in float, so the snap from MoveTowards ends this loop.
		while (transform.position.y != 8.5)
		{
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, 8.5f, 0f), step);
			yield return null;
		}
		
		Movement();		
		
	}

	//Creates bricks using its position
	private void CreateBricks(){
		createBrick = true;
	}
	//Returns a random number that is no bigger than our color number
	int RandomizeColor()
	{
		// Integer max is exclusive, giving 0 to 8.
		return Random.Range(0, 9);
	}
}
