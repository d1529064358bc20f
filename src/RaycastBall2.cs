/*
 * Each physics step the ball sweeps a circle of its own radius from the position recorded at the
 * end of the previous step, along its latest heading, for one step's travel, and passes any hit to
 * CheckPreCollision. That method moves the ball off the struck surface, picks a new velocity and
 * sends the struck object a trigger message chosen by its tag. Each new velocity is a randomly
 * widened direction, normalized and scaled to padd.globalBallVelocity, so bounce speed comes from
 * the Paddle and not from the ball. CheckCollision applies the same bounce rules without moving
 * the ball.
 */
using UnityEngine;

public class RaycastBall2 : MonoBehaviour
{
    public GameObject objectCollisioned;

    Vector2 previousPosition;

    Rigidbody2D myRigidbody;
    CircleCollider2D myCollider;

    public bool Fireball;
    Paddle padd;

    public TrailRenderer trail;

    AudioCentral AudioCentr;

    bool rainbowMode;
    public Material rainbowMat;
    public Material speedMat;

    float ballRadius;
    Camera mainCamera;
    float rayDistance;

    public bool justMoved;
    public LayerMask hitLayers;
    public string MessageName = "OnTriggerEnter2D";

    Vector2 futurePosition;
    Vector2 futureVelocity;

    void Awake()
    {
        // The particles start stopped; only the rainbow branch of HandleTrailRenderer plays them.
        GetComponent<ParticleSystem>().Stop();


        AudioCentr = FindObjectOfType<AudioCentral>();
        myRigidbody = GetComponent<Rigidbody2D>();
        myCollider = GetComponent<CircleCollider2D>();
        // Seeds the origin that the first step's heading is measured from.
        previousPosition = myRigidbody.transform.position;

        padd = FindObjectOfType<Paddle>();
        trail.enabled = false;
        rainbowMode = false;

        // Collider bounds are a world-space box, so half their width is the radius after scaling;
        // a circle 0.5 wide gives 0.25.
        ballRadius = myCollider.bounds.size.x / 2;

 
		//find mainCamera
		foreach(Camera cam in Camera.FindObjectsOfType<Camera>())
		{
			// If several cameras carry this name the last one enumerated is kept; if none does,
			// mainCamera stays null. It is read only in the rainbow-mode wall branch.
			if(cam.name == "Main Camera")
			{
				mainCamera = cam;
			}
		}
    }


    private void FixedUpdate()
    {
        Vector2 currentPosition = transform.position;
        // With no movement since the last step this is the zero vector, and Mathf.Sign(0) is 1, so
        // both axis signs then default to positive.
        Vector2 direction = (currentPosition - previousPosition).normalized;

        // Inside FixedUpdate Time.deltaTime returns the fixed step, so speed 10 with a 0.02 s step
        // gives a 0.2 sweep.
        float distanceToCover = myRigidbody.velocity.magnitude * Time.deltaTime;
        float movementDirectionX = Mathf.Sign(direction.x) * 1f;
        float movementDirectionY = Mathf.Sign(direction.y) * 1f;

        // Starting at previousPosition, the sweep roughly retraces the path travelled since the
        // last step; on a miss collider is null and nothing changes.
        var preHitCheck = Physics2D.CircleCast(previousPosition,ballRadius,direction,distanceToCover,hitLayers);


        // Length of the four edge rays in CheckPreCollision: radius 0.25 plus a 0.2 step gives
        // 0.45.
        float totalexpectedDistance = ballRadius + distanceToCover;


        if(preHitCheck.collider!=null){ //prehit check
            CheckPreCollision(previousPosition,movementDirectionX,movementDirectionY,preHitCheck,totalexpectedDistance);



        }
        // Recorded after CheckPreCollision so the next sweep starts from wherever that method
        // moved the ball.
        previousPosition = transform.position;


    }



    /// <summary>
    /// Rainbow mode takes precedence and only plays the particles, leaving the trail as it was.
    /// Speed mode enables the trail with speedMat tinted yellow; reading material after assigning
    /// it gives this renderer its own instance, so the tint stays off other users of speedMat.
    /// </summary>
    public void HandleTrailRenderer()
    {
        if (AudioCentr.rainbowMode)
        {
            GetComponent<ParticleSystem>().Play();
        }
        else if (padd.speed)
        {
            GetComponent<TrailRenderer>().enabled = true;
            GetComponent<TrailRenderer>().material = speedMat;
            GetComponent<TrailRenderer>().material.SetColor("_EmissionColor", Color.yellow);

        }
        else
        {


            GetComponent<TrailRenderer>().enabled = false;
            GetComponent<ParticleSystem>().Stop();

        }
    }

    /// <summary>
    /// The rays leave the top, bottom, right and left edges of the circle; top and bottom point
    /// along the horizontal movement sign, the sides along the vertical sign.
    /// </summary>
    void CheckCollision(Vector2 origPosition,float movementDirectionX,float movementDirectionY,RaycastHit2D hitsInfo,float rayDistance)
    {
        RaycastHit2D upperHit = Physics2D.Raycast(origPosition + new Vector2(0f,ballRadius),new Vector2(movementDirectionX,0f),rayDistance,hitLayers);
        RaycastHit2D lowerHit = Physics2D.Raycast(origPosition + new Vector2(0f,-ballRadius),new Vector2(movementDirectionX,0f),rayDistance,hitLayers);
        RaycastHit2D rightHit = Physics2D.Raycast(origPosition + new Vector2(ballRadius,0f),new Vector2(0f,movementDirectionY),rayDistance,hitLayers);
        RaycastHit2D leftHit = Physics2D.Raycast(origPosition + new Vector2(-ballRadius,0f),new Vector2(0f,movementDirectionY),rayDistance,hitLayers);



        float tempVelocityX = myRigidbody.velocity.x;
        float tempVelocityY = myRigidbody.velocity.y;

        // Between 0 and 0.5 is added to each component's magnitude before normalizing, so repeated
        // bounces vary in angle.
        float randomAdd = Random.Range(0.0f,0.5f);
        float randomAdd2 = Random.Range(0.0f,0.5f);


        objectCollisioned = hitsInfo.collider.gameObject;
        string objectName = objectCollisioned.name;

        Vector2 hitNormal = hitsInfo.normal;
        Vector2 hitPoint =  hitsInfo.point;

        // With Fireball set, Breakable and Monster hits change no velocity; the tag messages below
        // still go out.
        if (!Fireball || (!hitsInfo.collider.tag.Equals("Breakable") && !hitsInfo.collider.tag.Equals("Monster")))
        {



            // Named walls set the sign outright through Mathf.Abs, so vx of 2 or -2 both become
            // -(2 + randomAdd).
            if (hitsInfo.collider.name == "Right Wall")
            {

                myRigidbody.velocity = new Vector2(-(Mathf.Abs(tempVelocityX) + randomAdd), tempVelocityY + (Mathf.Sign(tempVelocityY) * randomAdd2)).normalized * padd.globalBallVelocity;

            }

            else if (hitsInfo.collider.name == "Left Wall")
            {
                myRigidbody.velocity = new Vector2((Mathf.Abs(tempVelocityX) + randomAdd), tempVelocityY + (Mathf.Sign(tempVelocityY) * randomAdd2)).normalized * padd.globalBallVelocity;
            }
            else if (hitsInfo.collider.name == "Top Wall")
            {
                myRigidbody.velocity = new Vector2(tempVelocityX + (Mathf.Sign(tempVelocityX) * randomAdd), -(Mathf.Abs(tempVelocityY) + randomAdd2)).normalized * padd.globalBallVelocity;
            }
            else if (hitNormal == new Vector2(1, 0) || hitNormal == new Vector2(-1, 0))
            {
                myRigidbody.velocity = new Vector2(-tempVelocityX - (Mathf.Sign(tempVelocityX) * randomAdd), tempVelocityY + (Mathf.Sign(tempVelocityY) * randomAdd2)).normalized * padd.globalBallVelocity;
            }
            else if (hitNormal == new Vector2(0, 1) || hitNormal == new Vector2(0, -1))
            {
                // Velocity (3, 4), randomAdd 0.2, randomAdd2 0.1 give (3.2, -4.1), about (0.615,
                // -0.788) after normalizing, times globalBallVelocity.
                myRigidbody.velocity = new Vector2(tempVelocityX + (Mathf.Sign(tempVelocityX) * randomAdd), -tempVelocityY - (Mathf.Sign(tempVelocityY) * randomAdd2)).normalized * padd.globalBallVelocity;
            }



            else if (upperHit.collider != null && lowerHit.collider != null)
            {
                // Both horizontal rays hitting means a surface spans the ball's height ahead of
                // it, so x is reversed.
                myRigidbody.velocity = new Vector2(-tempVelocityX - (Mathf.Sign(tempVelocityX) * randomAdd), tempVelocityY + (Mathf.Sign(tempVelocityY) * randomAdd2)).normalized * padd.globalBallVelocity;
            }
            else if (rightHit.collider != null && leftHit.collider != null)
            {
                myRigidbody.velocity = new Vector2(tempVelocityX + (Mathf.Sign(tempVelocityX) * randomAdd), -tempVelocityY - (Mathf.Sign(tempVelocityY) * randomAdd2)).normalized * padd.globalBallVelocity;
            }
            else

            {
                //bottom deflect
                Vector2 distVector = transform.position - hitsInfo.transform.gameObject.transform.position;
                // The fallback heads diagonally away from the struck object's pivot, ignoring the
                // old velocity: an offset of (-0.3, 0.5) gives signs (-1, 1), near 45 degrees.
                float movementDirectionX2 = Mathf.Sign(distVector.x) * 1f;
                float movementDirectionY2 = Mathf.Sign(distVector.y) * 1f;

                myRigidbody.velocity = new Vector2(movementDirectionX2 + (Mathf.Sign(movementDirectionX2) * randomAdd), movementDirectionY2 + (Mathf.Sign(movementDirectionY2) * randomAdd2)).normalized * padd.globalBallVelocity;
            }
            
        }

        // A collider has one tag, so at most one of these messages is sent; DontRequireReceiver
        // lets targets without the method ignore it.
        if (hitsInfo.collider.tag == "Breakable")
        {
            hitsInfo.collider.SendMessage("OnTriggerEnter2D", myCollider, SendMessageOptions.DontRequireReceiver);

        }
        if (hitsInfo.collider.tag == "Unbreakable")
        {
            // Here the struck collider, not the ball's, is the argument.
            hitsInfo.collider.SendMessage("OnTriggerEnter2D", hitsInfo.collider, SendMessageOptions.DontRequireReceiver);


        }
        if (hitsInfo.collider.tag == "LoseCollider")
        {
            hitsInfo.collider.SendMessage("OnTriggerEnter2D", myCollider, SendMessageOptions.DontRequireReceiver);


        }

        if (hitsInfo.collider.tag == "MagneticField")
        {
            hitsInfo.collider.SendMessage("OnTriggerExit2D", myCollider, SendMessageOptions.DontRequireReceiver);


        }

        if (hitsInfo.collider.tag == "Monster")
        {
            hitsInfo.collider.SendMessage("OnTriggerEnter2D", myCollider, SendMessageOptions.DontRequireReceiver);

        }

        if (hitsInfo.collider.tag == "Walls" && AudioCentr.rainbowMode)
        {
            // Wall hits in rainbow mode set the main camera's ScreenShake to 0.2 seconds and play
            // the wall sound.
            mainCamera.GetComponent<ScreenShake>().shakeDuration = 0.2f;
            AudioCentr.PlaySound("BallHitWall");


        }

    }


    /// <summary>
    /// Same rule order as CheckCollision, but most branches first move the ball out of the surface
    /// so it no longer overlaps what it bounced from.
    /// </summary>
    void CheckPreCollision(Vector2 origPosition,float movementDirectionX,float movementDirectionY,RaycastHit2D hitsInfo,float rayDistance)
    {
        RaycastHit2D upperHit = Physics2D.Raycast(origPosition + new Vector2(0f,ballRadius),new Vector2(movementDirectionX,0f),rayDistance,hitLayers);
        RaycastHit2D lowerHit = Physics2D.Raycast(origPosition + new Vector2(0f,-ballRadius),new Vector2(movementDirectionX,0f),rayDistance,hitLayers);
        RaycastHit2D rightHit = Physics2D.Raycast(origPosition + new Vector2(ballRadius,0f),new Vector2(0f,movementDirectionY),rayDistance,hitLayers);
        RaycastHit2D leftHit = Physics2D.Raycast(origPosition + new Vector2(-ballRadius,0f),new Vector2(0f,movementDirectionY),rayDistance,hitLayers);



        float tempVelocityX = myRigidbody.velocity.x;
        float tempVelocityY = myRigidbody.velocity.y;

        // The snaps below use a doubled radius for this hit only; it is restored after them.
        ballRadius = ballRadius * 2f;

        float randomAdd = Random.Range(0.0f,0.5f);
        float randomAdd2 = Random.Range(0.0f,0.5f);


        objectCollisioned = hitsInfo.collider.gameObject;
        string objectName = objectCollisioned.name;

        Vector2 hitNormal = hitsInfo.normal;
        Vector2 hitPoint =  hitsInfo.point;

        if (!Fireball || (!hitsInfo.collider.tag.Equals("Breakable") && !hitsInfo.collider.tag.Equals("Monster")))
        {



            // There is no Top Wall case here; that wall is resolved by the normal and ray tests.
            if (hitsInfo.collider.name == "Right Wall")
            {

                // A contact at x = 5 with radius 0.25 puts the centre at x = 4.5.
                transform.position = hitPoint - Vector2.right * ballRadius;
                myRigidbody.velocity = new Vector2(-(Mathf.Abs(tempVelocityX) + randomAdd), tempVelocityY + (Mathf.Sign(tempVelocityY) * randomAdd2)).normalized * padd.globalBallVelocity;

            }

            else if (hitsInfo.collider.name == "Left Wall")
            {
                // Subtracting Vector2.left places the centre to the right of the contact.
                transform.position = hitPoint - Vector2.left * ballRadius;
                myRigidbody.velocity = new Vector2((Mathf.Abs(tempVelocityX) + randomAdd), tempVelocityY + (Mathf.Sign(tempVelocityY) * randomAdd2)).normalized * padd.globalBallVelocity;
            }
            else if (hitsInfo.collider.tag == "Monster")
            {
                // Reached only with Fireball off; the heading is random on both axes and the ball
                // is not moved.
                myRigidbody.velocity = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized * padd.globalBallVelocity;
            }
            else if (hitNormal == new Vector2(1, 0) || hitNormal == new Vector2(-1, 0))
            {
                // The centre moves out along the normal by the doubled radius.
                transform.position = hitPoint + (hitNormal * ballRadius);
                myRigidbody.velocity = new Vector2(-tempVelocityX - (Mathf.Sign(tempVelocityX) * randomAdd), tempVelocityY + (Mathf.Sign(tempVelocityY) * randomAdd2)).normalized * padd.globalBallVelocity;
            }
            else if (hitNormal == new Vector2(0, 1) || hitNormal == new Vector2(0, -1))
            {
                transform.position = hitPoint + (hitNormal * ballRadius);
                myRigidbody.velocity = new Vector2(tempVelocityX + (Mathf.Sign(tempVelocityX) * randomAdd), -tempVelocityY - (Mathf.Sign(tempVelocityY) * randomAdd2)).normalized * padd.globalBallVelocity;
            }



            else if (upperHit.collider != null && lowerHit.collider != null)
            {
                transform.position = hitPoint - new Vector2(ballRadius * Mathf.Sign(tempVelocityX),0);
                myRigidbody.velocity = new Vector2(-tempVelocityX - (Mathf.Sign(tempVelocityX) * randomAdd), tempVelocityY + (Mathf.Sign(tempVelocityY) * randomAdd2)).normalized * padd.globalBallVelocity;
            }
            else if (rightHit.collider != null && leftHit.collider != null)
            {
                transform.position = hitPoint - new Vector2(0,ballRadius * Mathf.Sign(tempVelocityY));
                myRigidbody.velocity = new Vector2(tempVelocityX + (Mathf.Sign(tempVelocityX) * randomAdd), -tempVelocityY - (Mathf.Sign(tempVelocityY) * randomAdd2)).normalized * padd.globalBallVelocity;
            }
            else

            {
                //bottom deflect
                Vector2 distVector = transform.position - hitsInfo.transform.gameObject.transform.position;
                // distVector was taken before this move, from where the ball was when hit.
                // Velocity (2, -3) with radius 0.25 puts the centre at hitPoint + (-0.354, 0.354).
                transform.position = hitPoint - new Vector2(1 * Mathf.Sign(tempVelocityX),1 * Mathf.Sign(tempVelocityY)).normalized * ballRadius;
                float movementDirectionX2 = Mathf.Sign(distVector.x) * 1f;
                float movementDirectionY2 = Mathf.Sign(distVector.y) * 1f;
                myRigidbody.velocity = new Vector2(movementDirectionX2 + (Mathf.Sign(movementDirectionX2) * randomAdd), movementDirectionY2 + (Mathf.Sign(movementDirectionY2) * randomAdd2)).normalized * padd.globalBallVelocity;
            }


        }
        // Outside the if block, so the doubling is undone on every path; multiplying and dividing
        // by 2 are exact in floating point.
        ballRadius = ballRadius / 2f;

        if (hitsInfo.collider.tag == "Breakable")
        {
            hitsInfo.collider.SendMessage("OnTriggerEnter2D", myCollider, SendMessageOptions.DontRequireReceiver);

        }
        if (hitsInfo.collider.tag == "Unbreakable")
        {
            hitsInfo.collider.SendMessage("OnTriggerEnter2D", hitsInfo.collider, SendMessageOptions.DontRequireReceiver);


        }
        if (hitsInfo.collider.tag == "LoseCollider")
        {
            hitsInfo.collider.SendMessage("OnTriggerEnter2D", myCollider, SendMessageOptions.DontRequireReceiver);


        }

        if (hitsInfo.collider.tag == "MagneticField")
        {
            hitsInfo.collider.SendMessage("OnTriggerExit2D", myCollider, SendMessageOptions.DontRequireReceiver);


        }

        if (hitsInfo.collider.tag == "Monster")
        {
            hitsInfo.collider.SendMessage("OnTriggerEnter2D", myCollider, SendMessageOptions.DontRequireReceiver);

        }

        if (hitsInfo.collider.tag == "Walls" && AudioCentr.rainbowMode)
        {
            mainCamera.GetComponent<ScreenShake>().shakeDuration = 0.2f;
            AudioCentr.PlaySound("BallHitWall");


        }
    }
}
