/*
 * Moves a spinning monster in 0.25-unit steps toward random half-unit targets, using the same
 * FirstMove, Movement, MoveToPoint and MoveX/MoveY chain as MonsterMovement2. Rays are probed
 * ahead on each axis before every step. When the target is reached or both axes are blocked, a new
 * target is picked after 0.1 s. The differences are layer 18, and obstacle rays that start just
 * outside its own collider at 80% of the half size. Objects it drops are tagged "NoExp". The class
 * defines no trigger handler, so nothing here destroys it on contact.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterMovement3 : MonoBehaviour
{

    private BoxCollider2D myCollider;
    private float colliderWidth;
    private float colliderHeight;

    public LayerMask hitLayers;   //las capas con las que el rayo interactua - PROPIEDAD DE RAYCAST

    public float speed;
    private float step;

    /// <summary>
    /// Bounds for picking random targets, in world units.
    /// </summary>
    private float leftEdge = -5;
    private float rightEdge = 5;
    private float topEdge = 9;
    private float bottomEdge = -4;

    private float targetX;
    private float targetY;
    private Vector3 targetPoint;

    private Vector3 directionX;
    private Vector3 directionY;
    private float distanceX;
    private float distanceY;

    private bool movementXAvailable = true;
    private bool movementYAvailable = true;

    public bool dropThings;
    public float timeForFirstDrop;
    public float dropRateSecs;
    public GameObject thingDropped;
    public Vector2 dropVelocity = new Vector2(0, -4);

    void Awake()
    {

        gameObject.layer = 18;  //Change the layer to avoid collisions with others MonsterMovement2

    }

    void Start()
    {
        myCollider = GetComponent<BoxCollider2D>();

        colliderWidth = myCollider.size.x;
        colliderHeight = myCollider.size.y;
        gameObject.tag = "Monster";

        if (dropThings)
        {
            // First drop after timeForFirstDrop seconds, then one every dropRateSecs seconds.
            InvokeRepeating("Drop", timeForFirstDrop, dropRateSecs);
        }
        StartCoroutine("FirstMove");
    }

    void Update()
    {
        transform.Rotate(Vector3.up, 10 * Time.deltaTime);
        transform.Rotate(Vector3.right, 100 * Time.deltaTime);
        step = speed * Time.deltaTime;  //se actualiza por si se cambia en la mitad de la partida
    }
    void Movement()
    {
        // Stops any step in progress before a new target is chosen, so two steps never run
        // together.
        StopCoroutine("MoveX");
        StopCoroutine("MoveY");
        ChoseTargetPoint();
        MoveToPoint();
    }

    void ChoseTargetPoint()
    {
        //start random ponits
        float randomFloatX = UnityEngine.Random.Range(leftEdge, rightEdge);
        // Rounds to the nearest half unit, e.g. -2.8 becomes -5.6, rounds to -6, and gives -3.
        targetX = Mathf.Round(randomFloatX * 2) / 2;
        float randomFloatY = UnityEngine.Random.Range(topEdge, bottomEdge);
        targetY = Mathf.Round(randomFloatY * 2) / 2;
        //end random points

        targetPoint = new Vector3(targetX, targetY, 0);
    }

    void MoveToPoint()
    {
        StopCoroutine("MoveX");
        StopCoroutine("MoveY");
        movementXAvailable = true;
        movementYAvailable = true;

        // Unity's Vector3 comparison is approximate, so being within a tiny distance of the target
        // counts as arrived.
        if (transform.position != targetPoint)
        {
            distanceX = targetX - transform.position.x;
            distanceY = targetY - transform.position.y;

            if (distanceX >= 0)
            {
                directionX = Vector3.right;
            }
            else
            {
                directionX = Vector3.left;
            }
            if (distanceY >= 0)
            {
                directionY = Vector3.up;
            }
            else
            {
                directionY = Vector3.down;
            }

            //These rays are cast in the vertical direction of movement.
            RaycastHit2D rayOne = Physics2D.Raycast(transform.position - new Vector3((colliderWidth * 0.8f / 2), 0, 0) + directionY * (colliderHeight / 2 + 0.01f), directionY, 0.23f, hitLayers);
            RaycastHit2D rayTwo = Physics2D.Raycast(transform.position + directionY * (colliderHeight / 2 + 0.01f), directionY, 0.23f, hitLayers);
            RaycastHit2D rayThree = Physics2D.Raycast(transform.position + new Vector3((colliderWidth * 0.8f / 2), 0, 0) + directionY * (colliderHeight / 2 + 0.01f), directionY, 0.23f, hitLayers);

            //These rays are cast in the horizontal direction of movement.
            RaycastHit2D rayFour = Physics2D.Raycast(transform.position - new Vector3(0, (colliderHeight * 0.8f) / 2, 0) + directionX * (colliderWidth / 2 + 0.01f), directionX, 0.23f, hitLayers);
            RaycastHit2D rayFive = Physics2D.Raycast(transform.position + directionX * (colliderWidth / 2 + 0.01f), directionX, 0.23f, hitLayers);
            RaycastHit2D raySix = Physics2D.Raycast(transform.position + new Vector3(0, (colliderHeight * 0.8f) / 2, 0) + directionX * (colliderWidth / 2 + 0.01f), directionX, 0.23f, hitLayers);

            // Each ray starts 0.01 beyond this collider's edge and runs 0.23, checking the band
            // where the next 0.25 step would land. Starting outside keeps the rays off this
            // monster's own box. An axis is blocked when any of its rays hits hitLayers or when no
            // distance is left on it.
            if ((distanceX == 0 || rayFour.collider != null || rayFive.collider != null || raySix.collider != null))
            {
                movementXAvailable = false;
            }
            if ((distanceY == 0 || rayOne.collider != null || rayTwo.collider != null || rayThree.collider != null))
            {
                movementYAvailable = false;
            }

            // Both axes open, so a random pick chooses which one to step along.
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
                // Both axes blocked, so a new target is tried after 0.1 s.
                Invoke("Movement", 0.1f);
            }

        }
        else
        {
            // Target reached, so a new one is chosen after a 0.1 s pause.
            Invoke("Movement", 0.1f);
        }
    }

    void ChoseMovementDirection()
    {
        int randomNumber = UnityEngine.Random.Range(0, 2);  //Range de int es EXCLUSIVO el ultimo valor, pero en RangeFloat es INCLUSIVO
        if (randomNumber == 0)
        {
            StartCoroutine("MoveX");
        }
        else if (randomNumber == 1)
        {
            StartCoroutine("MoveY");
        }
    }

    IEnumerator MoveX()
    {
        // Fixed at the start of the step. For example, x = 2.0 with distanceX = 1.5 gives an end
        // position of 2.25.
        float endPosition = (transform.position.x + Mathf.Sign(distanceX) * 0.25f);   //Mathf.Sign devuelve 1 si el numero es positivo o -1 si es negativo
                                                                                      //amount of movement (up, down, left or right)

        while (transform.position.x != endPosition) //while not yet at the end position
        {
            // MoveTowards snaps onto endPosition when within step, which ends the loop exactly.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(endPosition, transform.position.y, 0), step);

            yield return null;

        }

        // Each finished step re-runs the ray checks, continuing the chain until arrival or a
        // block.
        MoveToPoint();
    }

    IEnumerator MoveY()
    {
        // Uses the sign of distanceY as it stood when MoveToPoint last ran.
        float endPosition = (transform.position.y + Mathf.Sign(distanceY) * 0.25f);
        while (transform.position.y != endPosition)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, endPosition, 0), step);

            yield return null;

        }
        MoveToPoint();
    }

    void Drop()
    {
        GameObject thing;
        thing = Instantiate(thingDropped, transform.position, Quaternion.identity);
        // The dropped prefab must carry a Rigidbody2D. It gets dropVelocity once, (0, -4) by
        // default.
        thing.GetComponent<Rigidbody2D>().velocity = dropVelocity;
        thing.tag = "NoExp";  // It cant destroy the bricks once dropped. It´s effectless.
    }

    IEnumerator FirstMove()
    {
        // Rises or falls vertically to y = 8.75 first, then starts the target cycle.
        while (transform.position.y != 8.75)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, 8.75f, 0), step);

            yield return null;

        }
        Movement();
    }


}
