/*
 * Launches the ball in Awake with a fixed velocity, then each physics step casts a circle ahead of
 * the current position along the latest movement. On a hit it picks a new velocity by the named
 * walls, Monster, an axis-aligned normal, four edge rays and finally a push away from the struck
 * object's pivot, then sends the struck object a trigger message by tag. The ball itself is never
 * moved; only its velocity changes, scaled to padd.globalBallVelocity.
 */
using UnityEngine;

public class RaycastBall3 : MonoBehaviour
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

    public float initialSpeed = 7f;
    public Vector2 startingDirection = new Vector2(4,7); 


    void Awake()
    {
        GetComponent<ParticleSystem>().Stop();


        AudioCentr = FindObjectOfType<AudioCentral>();
        myRigidbody = GetComponent<Rigidbody2D>();
        myCollider = GetComponent<CircleCollider2D>();
        previousPosition = myRigidbody.transform.position;

        padd = FindObjectOfType<Paddle>();
        trail.enabled = false;
        rainbowMode = false;

        ballRadius = myCollider.bounds.size.x / 2;

 
		//find mainCamera
		foreach(Camera cam in Camera.FindObjectsOfType<Camera>())
		{
			if(cam.name == "Main Camera")
			{
				mainCamera = cam;
			}
		}
        
        // (4, 7) normalizes to about (0.496, 0.868), so at speed 7 the ball starts near (3.47,
        // 6.08); initialSpeed applies only here, as bounces use padd.globalBallVelocity.
        myRigidbody.velocity = startingDirection.normalized * initialSpeed;
    }


    private void FixedUpdate()
    {
        Vector2 currentPosition = transform.position;
        Vector2 direction = currentPosition - previousPosition;

        // Time.deltaTime here is the fixed step, so speed 10 with a 0.02 s step gives 0.2.
        float distanceToCover = myRigidbody.velocity.magnitude * Time.deltaTime;
        float movementDirectionX = Mathf.Sign(direction.x) * 1f;
        float movementDirectionY = Mathf.Sign(direction.y) * 1f;

        //update helpers
        if(ballRadius > distanceToCover)
        {
            // The cast is at least one radius long: radius 0.25 with a 0.14 step casts 0.25, while
            // 20 times 0.02 casts 0.4.
            rayDistance = ballRadius;
        }
        else
        {
            rayDistance = distanceToCover;
        }

        // Casting forward from the current position finds the surface before the ball reaches it,
        // so the velocity changes ahead of contact.
        var futureHit = Physics2D.CircleCast(currentPosition,ballRadius,direction,rayDistance,hitLayers);

        if(futureHit.collider!=null){

            // Edge rays have a fixed length of three radii, 0.75 for radius 0.25, whatever the
            // speed; upper and lower point along the horizontal movement sign, right and left
            // along the vertical.
            RaycastHit2D upperHit = Physics2D.Raycast(currentPosition + new Vector2(0f,ballRadius),new Vector2(movementDirectionX,0f),ballRadius * 3,hitLayers);
            RaycastHit2D lowerHit = Physics2D.Raycast(currentPosition + new Vector2(0f,-ballRadius),new Vector2(movementDirectionX,0f),ballRadius * 3,hitLayers);
            RaycastHit2D rightHit = Physics2D.Raycast(currentPosition + new Vector2(ballRadius,0f),new Vector2(0f,movementDirectionY),ballRadius * 3,hitLayers);
            RaycastHit2D leftHit = Physics2D.Raycast(currentPosition + new Vector2(-ballRadius,0f),new Vector2(0f,movementDirectionY),ballRadius * 3,hitLayers);



            float tempVelocityX = myRigidbody.velocity.x;
            float tempVelocityY = myRigidbody.velocity.y;

            float randomAdd = Random.Range(0.0f,0.5f);
            float randomAdd2 = Random.Range(0.0f,0.5f);


            objectCollisioned = futureHit.collider.gameObject;
            string objectName = objectCollisioned.name;

            Vector2 hitNormal = futureHit.normal;
            Vector2 hitPoint =  futureHit.point;

            // With Fireball set, Breakable and Monster hits keep the current velocity; the
            // messages below are still sent.
            if (!Fireball || (!futureHit.collider.tag.Equals("Breakable") && !futureHit.collider.tag.Equals("Monster")))
            {



                // Mathf.Abs fixes the sign, so a ball already leaving the wall is not turned back
                // into it.
                if (futureHit.collider.name == "Right Wall")
                {

                    myRigidbody.velocity = new Vector2(-(Mathf.Abs(tempVelocityX) + randomAdd), tempVelocityY + (Mathf.Sign(tempVelocityY) * randomAdd2)).normalized * padd.globalBallVelocity;
                }


                else if (futureHit.collider.name == "Left Wall")
                {
                    myRigidbody.velocity = new Vector2((Mathf.Abs(tempVelocityX) + randomAdd), tempVelocityY + (Mathf.Sign(tempVelocityY) * randomAdd2)).normalized * padd.globalBallVelocity;
                }
                else if (futureHit.collider.name == "Top Wall")
                {
                    myRigidbody.velocity = new Vector2(tempVelocityX + (Mathf.Sign(tempVelocityX) * randomAdd), -(Mathf.Abs(tempVelocityY) + randomAdd2)).normalized * padd.globalBallVelocity;
                }

                else if (futureHit.collider.tag == "Monster")
                {
                    // Reached only with Fireball off; both axes of the heading are random.
                    myRigidbody.velocity = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized * padd.globalBallVelocity;
                }
                else if (hitNormal == new Vector2(1, 0) || hitNormal == new Vector2(-1, 0))
                {

                    // Vector2 equality has a small tolerance, so only near-axis normals match.
                    // Velocity (3, 4) with randomAdd 0.2 and randomAdd2 0.1 becomes (-3.2, 4.1)
                    // before normalizing.
                    myRigidbody.velocity = new Vector2(-tempVelocityX - (Mathf.Sign(tempVelocityX) * randomAdd), tempVelocityY + (Mathf.Sign(tempVelocityY) * randomAdd2)).normalized * padd.globalBallVelocity;
                }
                else if (hitNormal == new Vector2(0, 1) || hitNormal == new Vector2(0, -1))
                {

                    myRigidbody.velocity = new Vector2(tempVelocityX + (Mathf.Sign(tempVelocityX) * randomAdd), -tempVelocityY - (Mathf.Sign(tempVelocityY) * randomAdd2)).normalized * padd.globalBallVelocity;
                }



                else if (upperHit.collider != null && lowerHit.collider != null)
                {

                    // Both horizontal rays hitting means a surface spans the ball's height ahead,
                    // so x is reversed.
                    myRigidbody.velocity = new Vector2(-tempVelocityX - (Mathf.Sign(tempVelocityX) * randomAdd), tempVelocityY + (Mathf.Sign(tempVelocityY) * randomAdd2)).normalized * padd.globalBallVelocity;
                }
                else if (rightHit.collider != null && leftHit.collider != null)
                {

                    myRigidbody.velocity = new Vector2(tempVelocityX + (Mathf.Sign(tempVelocityX) * randomAdd), -tempVelocityY - (Mathf.Sign(tempVelocityY) * randomAdd2)).normalized * padd.globalBallVelocity;
                }
                else

                {
                    //bottom deflect
                    Vector2 distVector = transform.position - futureHit.transform.gameObject.transform.position;
                    // The fallback leaves diagonally away from the struck object's pivot, dropping
                    // the old velocity.
                    float movementDirectionX2 = Mathf.Sign(distVector.x) * 1f;
                    float movementDirectionY2 = Mathf.Sign(distVector.y) * 1f;

                    myRigidbody.velocity = new Vector2(movementDirectionX2 + (Mathf.Sign(movementDirectionX2) * randomAdd), movementDirectionY2 + (Mathf.Sign(movementDirectionY2) * randomAdd2)).normalized * padd.globalBallVelocity;
                }
                
            }

            // A collider has one tag, so at most one message is sent per hit; DontRequireReceiver
            // lets targets without the method ignore it.
            if (futureHit.collider.tag == "Breakable")
            {
                futureHit.collider.SendMessage("OnTriggerEnter2D", myCollider, SendMessageOptions.DontRequireReceiver);

            }
            if (futureHit.collider.tag == "Unbreakable")
            {
                // The struck collider is passed as its own argument.
                futureHit.collider.SendMessage("OnTriggerEnter2D", futureHit.collider, SendMessageOptions.DontRequireReceiver);


            }
            if (futureHit.collider.tag == "LoseCollider")
            {
                futureHit.collider.SendMessage("OnTriggerEnter2D", myCollider, SendMessageOptions.DontRequireReceiver);


            }

            if (futureHit.collider.tag == "MagneticField")
            {
                // The magnetic field gets an exit message rather than an enter message.
                futureHit.collider.SendMessage("OnTriggerExit2D", myCollider, SendMessageOptions.DontRequireReceiver);


            }

            if (futureHit.collider.tag == "Monster")
            {
                futureHit.collider.SendMessage("OnTriggerEnter2D", myCollider, SendMessageOptions.DontRequireReceiver);

            }

            if (futureHit.collider.tag == "Walls" && AudioCentr.rainbowMode)
            {
                // Wall hits in rainbow mode shake the main camera for 0.2 seconds and play the
                // wall sound.
                mainCamera.GetComponent<ScreenShake>().shakeDuration = 0.2f;
                AudioCentr.PlaySound("BallHitWall");


            }
        }

        

        // Writes back the position read at the top of the step, then records it as next step's
        // origin for the heading.
        transform.position = currentPosition;
        previousPosition = transform.position;
    }



    public void HandleTrailRenderer()
    {
        // Rainbow mode only plays the particles; speed mode enables the trail with a yellow-tinted
        // copy of speedMat; otherwise trail and particles are turned off.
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
}
