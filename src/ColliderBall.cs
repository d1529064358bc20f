/*
 * Bounces a 2D ball off bricks, walls, monsters and other trigger colliders by rewriting its
 * Rigidbody2D velocity instead of leaving the response to physics. OnTriggerEnter2D chooses an
 * action from the collider's layer. DoBounce then works out which face or corner was struck by
 * comparing the ball's position with the collider's box bounds. It sets a new direction with a
 * small random nudge, at the speed held by Paddle. OnTriggerStay2D keeps pushing the ball inward
 * off three named walls and handles any collider whose enter event was skipped. The
 * alreadyTriggered flag, cleared each FixedUpdate, and the handledColliders list, emptied on exit,
 * limit how often one contact is acted on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ColliderBall : MonoBehaviour
{
	private Rigidbody2D myRigidbody;
	private float colliderXBounds;
	private float colliderYBounds;
	private Vector2 colliderPosition;
	private Vector2 ballPosition;
	private float randomX;
	private float randomY;
	private float velX;
	private float velY;
	private Paddle paddle;
	private AudioCentral AudioCentr;
	private float ballRadius;
	public float initialSpeed = 7f;
	public Vector2 startingDirection = new Vector2(4f, 7f);
	public LayerMask hitLayers;

	public bool justMoved;

	private Camera mainCamera;
	private Brick collidedBrick;
	/// <summary>
	/// Set by the first handled trigger in a physics step and cleared in FixedUpdate, so outside
	/// RainbowMode only one non-sensor collider per step gets a bounce or hit; rainbow mode ignores
	/// it.
	/// </summary>
	private bool alreadyTriggered = false;
	// What the ball has hit since it entered it: the stay check leaves these until the ball leaves them.
	private List<Collider2D> handledColliders = new List<Collider2D>();
	/// <summary>
	/// Side flags that DoBounce sets to 1 and clears at its end; cornerBounce is their sum, 1 for a
	/// face hit and 2 for a corner.
	/// </summary>
	private int ballUp;
	private int ballDown;
	private int ballLeft;
	private int ballRight;
	private int cornerBounce;
	/// <summary>
	/// When true, bricks get OnBrickFireball and monsters are destroyed without the ball bouncing,
	/// and the particle system plays; HandleTrailRenderer has to be called after changing it.
	/// </summary>
	public bool RainbowMode = false;


	void Awake()
	{
		// Of all cameras named Main Camera, the last one found is kept; a rainbow-mode wall hit
		// needs it, since it sets that camera's ScreenShake duration.
		Camera[] allCameras = FindObjectsOfType<Camera>();
		foreach (Camera cam in allCameras)
		{
            if (cam.name == "Main Camera")
            {
				mainCamera = cam;
            }
		}
		// The particle effect starts stopped, and only HandleTrailRenderer turns it on.
		GetComponent<ParticleSystem>().Stop();
		AudioCentr = FindObjectOfType<AudioCentral>();
	}

	// Use this for initialization
	void Start()
	{
		myRigidbody = GetComponent<Rigidbody2D>();
		paddle = FindObjectOfType<Paddle>();
		// Half the world-space width of the circle collider's bounds, so it follows the object's
		// scale; DoBounce uses it to place and size its corner raycasts.
		ballRadius = myRigidbody.GetComponent<CircleCollider2D>().bounds.size.x / 2f;
		HandleTrailRenderer();
	}

	void FixedUpdate()
	{
		// FixedUpdate runs before each physics step's trigger callbacks, so clearing the flag here
		// allows one handled hit per step.
		alreadyTriggered = false;
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		// Outside rainbow mode only the first trigger in a physics step is acted on; later ones
		// that step are left for OnTriggerStay2D on a following step.
		if (!alreadyTriggered || RainbowMode)
		{
			alreadyTriggered = true;
			// Recorded so OnTriggerStay2D does not handle this same contact again until
			// OnTriggerExit2D removes it.
			handledColliders.Add(collider);

			if (RainbowMode)
			{
                // Layer 14 colliders are expected to have a Brick parent; in rainbow mode the
                // brick is fireballed and the ball keeps its course.
                if (collider.gameObject.layer == 14)
                {
					collidedBrick = collider.GetComponentInParent<Brick>();
					collidedBrick.OnBrickFireball();
				}
                else if (collider.gameObject.layer == 16)
                {
					DoBounce(collider);
					if (collider.CompareTag("Walls"))
					{
						// Only colliders tagged Walls on layer 16 shake the camera and play the
						// wall sound.
						mainCamera.GetComponent<ScreenShake>().shakeDuration = 0.2f;
						AudioCentr.PlaySound("BallHitWall");
					}
				}
                else if (collider.gameObject.layer == 15)
                {
					AudioCentr.PlaySound("UnbreakableBrickSound");
					DoBounce(collider);
				}
                else if(collider.gameObject.layer == 18)
                {
					collider.GetComponentInParent<Monster>().OnMonsterDestroy();
                }
			}
			else
			{
                if (collider.gameObject.layer == 14) // NO LUZ: me ahorro el fixed update que ponía el bool a true y no lo reseteaba en una collision con brick
                {
					// The bounce runs before OnBrickHit, so DoBounce reads the brick's bounds
					// before the brick reacts.
					DoBounce(collider);
					collidedBrick = collider.GetComponentInParent<Brick>(); // ahora para el layer
					collidedBrick.OnBrickHit();
				}
                else if (collider.gameObject.layer == 15)
                {
					DoBounce(collider);
					AudioCentr.PlaySound("UnbreakableBrickSound");
				}
                else if (collider.gameObject.layer == 18)
                {
					DoBounce(collider);
					collider.GetComponentInParent<Monster>().OnMonsterDestroy();
                }
                else if (collider.gameObject.layer == 13) // sensor
                {
					// The sensor layer hands the flag back so that a real hit in the same step can
					// still be handled, and nothing else happens.
					alreadyTriggered = false;
					return;
                }
                else if (collider.gameObject.layer == 16) // walls
                {
					DoBounce(collider);
                }
            }
        }		
	}
	/// <summary>
	/// Classifies the hit by where the ball's center lies against the collider's BoxCollider2D
	/// bounds, so the collider must carry one. A center past the left or right edge sets one
	/// horizontal flag, and a center below or above sets one vertical flag. A center inside both
	/// spans sets none and leaves velocity unchanged. One flag means a face hit, where only that
	/// axis is forced away from the box; two flags mean a corner, resolved with raycasts. Each new
	/// velocity is normalized and scaled to paddle.globalBallVelocity, so only the direction
	/// changes.
	/// </summary>
	void DoBounce(Collider2D collider)
	{
		print(collider.name);

		colliderPosition = collider.transform.position;
		colliderXBounds = collider.GetComponent<BoxCollider2D>().bounds.size.x / 2f;
		colliderYBounds = collider.GetComponent<BoxCollider2D>().bounds.size.y / 2f;

		ballPosition = transform.position;

		// Nudges of 0 to 0.5 are added to the component magnitudes before normalizing, so the
		// angle shifts slightly on each bounce.
		randomX = Random.Range(0f, 0.5f);
		randomY = Random.Range(0f, 0.5f);

		velX = myRigidbody.velocity.x;
		velY = myRigidbody.velocity.y;

		// For a box centered at x = 0 with half-width 1, a ball at x = -1.2 sets ballLeft, at x =
		// 1 sets ballRight, and at x = 0.5 sets neither.
		if (ballPosition.x < colliderPosition.x - colliderXBounds) // la pelota nos pegó por izquierda
        {
			ballLeft = 1;
        }else if (ballPosition.x >= colliderPosition.x + colliderXBounds) // la pelota nos pegó por derecha
		{
			ballRight = 1;
		}

		if (ballPosition.y < colliderPosition.y - colliderYBounds) // la pelota nos pegó por debajo
        {
			ballDown = 1;
        }else if (ballPosition.y >= colliderPosition.y + colliderYBounds) // la pelota nos pegó por arriba
        {
			ballUp = 1;
        }

		cornerBounce = ballLeft + ballRight + ballUp + ballDown;

		if (cornerBounce == 1) // rebotes simples, no en esquina
		{
			if (ballLeft == 1)
			{
				// Example: velocity (3, 4), randomX 0.2 and randomY 0.1 give (-3.2, 4.1), about
				// (-0.615, 0.788) once normalized, times the paddle speed. Mathf.Sign returns 1
				// for 0, so a zero component is pushed positive.
				myRigidbody.velocity = new Vector2(-(Mathf.Abs(velX) + randomX), velY + Mathf.Sign(velY) * randomY).normalized * paddle.globalBallVelocity;
				print("bola a la izq");
			} else if (ballRight == 1)
			{
				myRigidbody.velocity = new Vector2(Mathf.Abs(velX) + randomX, velY + Mathf.Sign(velY) * randomY).normalized * paddle.globalBallVelocity;
				print("bola a la der");
			}
			else if (ballDown == 1)
			{
				myRigidbody.velocity = new Vector2(velX + Mathf.Sign(velX) * randomX, -(Mathf.Abs(velY) + randomY)).normalized * paddle.globalBallVelocity;
				print("bola abajo");
			}
			else if (ballUp == 1)
			{
				myRigidbody.velocity = new Vector2(velX + Mathf.Sign(velX) * randomX, Mathf.Abs(velY) + randomY).normalized * paddle.globalBallVelocity;
				print("bola arriba");
			}
		}
		else if (ballLeft + ballDown == 2) // rebote en esquina izq-abajo
		{
			// Two rays of three radii on hitLayers test which face the ball met: one runs from the
			// ball's bottom edge toward the box, the other runs up from its left edge. A hit on
			// the first counts as a vertical face, so only x reverses. A hit on the second
			// reverses only y. With neither, both axes turn away from the corner.
			RaycastHit2D hit1 = Physics2D.Raycast(ballPosition + new Vector2(0, -ballRadius), Vector2.right, ballRadius * 3, hitLayers);
			RaycastHit2D hit2 = Physics2D.Raycast(ballPosition + new Vector2(-ballRadius, 0), Vector2.up, ballRadius * 3, hitLayers);
			if (hit1.collider != null) // significa vertical
            {
				myRigidbody.velocity = new Vector2(-(Mathf.Abs(velX) + randomX), velY + Mathf.Sign(velY) * randomY).normalized * paddle.globalBallVelocity;
				print("izq ab pared vertical");
			}else if(hit2.collider != null) // significa horizontal
            {
				myRigidbody.velocity = new Vector2(velX + Mathf.Sign(velX) * randomX, -(Mathf.Abs(velY) + randomY)).normalized * paddle.globalBallVelocity;
				print("izq ab pared horizontal");
			}
			else
            {
				myRigidbody.velocity = new Vector2(-(Mathf.Abs(velX) + randomX), -(Mathf.Abs(velY) + randomY)).normalized * paddle.globalBallVelocity;
				print("izq ab esq");
            }
		}
		else if (ballLeft + ballUp == 2) // rebote en esquina izq-arriba
		{
			// The same test mirrored for the top-left corner: the first ray starts at the ball's
			// top edge and the second runs down from its left edge.
			RaycastHit2D hit1 = Physics2D.Raycast(ballPosition + new Vector2(0, ballRadius), Vector2.right, ballRadius * 3, hitLayers);
			RaycastHit2D hit2 = Physics2D.Raycast(ballPosition + new Vector2(-ballRadius, 0), Vector2.down, ballRadius * 3, hitLayers);
			if (hit1.collider != null) // significa vertical
			{
				myRigidbody.velocity = new Vector2(-(Mathf.Abs(velX) + randomX), velY + Mathf.Sign(velY) * randomY).normalized * paddle.globalBallVelocity;
				print("izq ar pared vertical");
			}
			else if (hit2.collider != null) // significa horizontal
			{
				myRigidbody.velocity = new Vector2(velX + Mathf.Sign(velX) * randomX, Mathf.Abs(velY) + randomY).normalized * paddle.globalBallVelocity;
				print("izq ar pared horizontal");
			}
			else
			{
				myRigidbody.velocity = new Vector2(-(Mathf.Abs(velX) + randomX), Mathf.Abs(velY) + randomY).normalized * paddle.globalBallVelocity;
				print("izq ar pared esq");
			}
		}
		else if (ballRight + ballDown == 2) // rebote en esquina der-abajo
		{
			// Mirrored again for the bottom-right corner, with the first ray pointing left and the
			// second starting at the ball's right edge.
			RaycastHit2D hit1 = Physics2D.Raycast(ballPosition + new Vector2(0, -ballRadius), Vector2.left, ballRadius * 3, hitLayers);
			RaycastHit2D hit2 = Physics2D.Raycast(ballPosition + new Vector2(ballRadius, 0), Vector2.up, ballRadius * 3, hitLayers);
			if (hit1.collider != null) // significa vertical
			{
				myRigidbody.velocity = new Vector2(Mathf.Abs(velX) + randomX, velY + Mathf.Sign(velY) * randomY).normalized * paddle.globalBallVelocity;
				print("der ab pared vertical");
			}
			else if (hit2.collider != null) // significa horizontal
			{
				myRigidbody.velocity = new Vector2(velX + Mathf.Sign(velX) * randomX, -(Mathf.Abs(velY) + randomY)).normalized * paddle.globalBallVelocity;
				print("der ab pared horizontal");
			}
			else
			{
				myRigidbody.velocity = new Vector2(Mathf.Abs(velX) + randomX, -(Mathf.Abs(velY) + randomY)).normalized * paddle.globalBallVelocity;
				print("der ab pared esq");
			}
		}
		else if (ballRight + ballUp == 2) // rebote en esquina der-arriba
		{
			RaycastHit2D hit1 = Physics2D.Raycast(ballPosition + new Vector2(0, ballRadius), Vector2.left, ballRadius * 3, hitLayers);
			RaycastHit2D hit2 = Physics2D.Raycast(ballPosition + new Vector2(ballRadius, 0), Vector2.down, ballRadius * 3, hitLayers);
			if (hit1.collider != null) // significa vertical
			{
				myRigidbody.velocity = new Vector2(Mathf.Abs(velX) + randomX, velY + Mathf.Sign(velY) * randomY).normalized * paddle.globalBallVelocity;
				print("der arr pared vertical");
			}
			else if (hit2.collider != null) // significa horizontal
			{
				myRigidbody.velocity = new Vector2(velX + Mathf.Sign(velX) * randomX, Mathf.Abs(velY) + randomY).normalized * paddle.globalBallVelocity;
				print("der arr pared horizontal");
			}
			else
			{
				myRigidbody.velocity = new Vector2(Mathf.Abs(velX) + randomX, Mathf.Abs(velY) + randomY).normalized * paddle.globalBallVelocity;
				print("der arr pared esq");
			}
		}

		// The flags live in fields, so they must be cleared here, or the next call would count the
		// old sides as well.
		ballLeft = 0;
		ballRight = 0;
		ballDown = 0;
		ballUp = 0;
		cornerBounce = 0;
	}

	/// <summary>
	/// Plays the particle effect in rainbow mode and stops it otherwise; Start calls it once, and
	/// callers that change RainbowMode call it again.
	/// </summary>
	public void HandleTrailRenderer()
    {
		if (RainbowMode)
		{
			GetComponent<ParticleSystem>().Play();
        }
		else
        {
			GetComponent<ParticleSystem>().Stop();
        }
    }

	/// <summary>
	/// Runs on every physics step while the ball overlaps a collider. The three walls matched by
	/// object name always push the ball back inward, even after DoBounce has already turned it, so
	/// they never reach the branch below.
	/// </summary>
	void OnTriggerStay2D(Collider2D collider)
	{
		if (collider.name == "Right Wall")
		{
			randomX = Random.Range(0f, 0.5f);
			randomY = Random.Range(0f, 0.5f);

			velX = myRigidbody.velocity.x;
			velY = myRigidbody.velocity.y;

			// Right Wall forces x negative, Left Wall forces x positive and Top Wall forces y
			// negative, each with the same random nudge and fixed speed as DoBounce.
			myRigidbody.velocity = new Vector2(-(Mathf.Abs(velX) + randomX), velY + Mathf.Sign(velY) * randomY).normalized * paddle.globalBallVelocity;
		}
		else if (collider.name == "Left Wall")
		{
			randomX = Random.Range(0f, 0.5f);
			randomY = Random.Range(0f, 0.5f);

			velX = myRigidbody.velocity.x;
			velY = myRigidbody.velocity.y;

			myRigidbody.velocity = new Vector2(Mathf.Abs(velX) + randomX, velY + Mathf.Sign(velY) * randomY).normalized * paddle.globalBallVelocity;
		}
		else if (collider.name == "Top Wall")
		{
			randomX = Random.Range(0f, 0.5f);
			randomY = Random.Range(0f, 0.5f);

			velX = myRigidbody.velocity.x;
			velY = myRigidbody.velocity.y;

			myRigidbody.velocity = new Vector2(velX + Mathf.Sign(velX) * randomX, -(Mathf.Abs(velY) + randomY)).normalized * paddle.globalBallVelocity;
		}
		// Corrección de los collision problems
		else if ((!alreadyTriggered || RainbowMode) && !handledColliders.Contains(collider))
        {
			alreadyTriggered = true;
			handledColliders.Add(collider);

			if (RainbowMode)
			{
                if (collider.gameObject.layer == 14)
                {
					collidedBrick = collider.GetComponentInParent<Brick>();
					collidedBrick.OnBrickFireball();
				}
                else if (collider.gameObject.layer == 16)
                {
					DoBounce(collider);
					if (collider.CompareTag("Walls"))
					{
						mainCamera.GetComponent<ScreenShake>().shakeDuration = 0.2f;
						AudioCentr.PlaySound("BallHitWall");
					}
				}
                else if (collider.gameObject.layer == 15)
                {
					AudioCentr.PlaySound("UnbreakableBrickSound");
					DoBounce(collider);
				}
                else if(collider.gameObject.layer == 18)
                {
					collider.GetComponentInParent<Monster>().OnMonsterDestroy();
                }
			}
			else
			{
                if (collider.gameObject.layer == 14) // NO LUZ: me ahorro el fixed update que ponía el bool a true y no lo reseteaba en una collision con brick
                {
					DoBounce(collider);
					collidedBrick = collider.GetComponentInParent<Brick>(); // ahora para el layer
					collidedBrick.OnBrickHit();
				}
                else if (collider.gameObject.layer == 15)
                {
					DoBounce(collider);
					AudioCentr.PlaySound("UnbreakableBrickSound");
				}
                else if (collider.gameObject.layer == 18)
                {
					DoBounce(collider);
					collider.GetComponentInParent<Monster>().OnMonsterDestroy();
                }
                else if (collider.gameObject.layer == 13) // sensor
                {
					alreadyTriggered = false;
					return;
                }
                else if (collider.gameObject.layer == 16) // walls
                {
					DoBounce(collider);
                }
            }
        }
	}

	void OnTriggerExit2D(Collider2D collider)
	{
		// Removing the contact lets a later entry into the same collider be handled again by the
		// stay check.
		handledColliders.Remove(collider);
	}
}
