/*
 * Moves a spinning monster in 0.25-unit steps toward random targets inside fixed edges. FirstMove
 * brings it vertically to y = 8.75 and then calls Movement, which picks a target and hands off to
 * MoveToPoint. MoveToPoint probes ahead on each axis with rays and starts MoveX or MoveY for one
 * step; each step calls MoveToPoint again when it ends. When the target is reached or both axes
 * are blocked, a new target is picked after 0.1 s. It can also drop prefabs on a timer and
 * destroys itself on touching any trigger not tagged "PUP" or "NoExp".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonsterMovement2 : MonoBehaviour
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

        // Layer 2 is Unity's built-in Ignore Raycast layer.
        gameObject.layer = 2;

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
        // Stops any step in progress so only one movement coroutine runs after a new target is
        // chosen.
        StopCoroutine("MoveX");
        StopCoroutine("MoveY");
        ChoseTargetPoint();
        MoveToPoint();
    }

    void ChoseTargetPoint()
    {
        //start random ponits
        float randomFloatX = UnityEngine.Random.Range(leftEdge, rightEdge);
        // Rounds to the nearest half unit, e.g. 3.37 becomes 6.74, rounds to 7, and gives 3.5.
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

        // Unity's Vector3 comparison is approximate, so a position within a tiny distance of the
        // target counts as arrived.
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
            RaycastHit2D rayOne = Physics2D.Raycast(transform.position - new Vector3((colliderWidth * 0.9f / 2), 0, 0), directionY, colliderHeight / 2 + 0.24f, hitLayers);
            RaycastHit2D rayTwo = Physics2D.Raycast(transform.position, directionY, colliderHeight / 2 + 0.24f, hitLayers);
            RaycastHit2D rayThree = Physics2D.Raycast(transform.position + new Vector3((colliderWidth * 0.9f / 2), 0, 0), directionY, colliderHeight / 2 + 0.24f, hitLayers);

            //These rays are cast in the horizontal direction of movement.
            RaycastHit2D rayFour = Physics2D.Raycast(transform.position - new Vector3(0, (colliderHeight * 0.9f) / 2, 0), directionX, colliderWidth / 2 + 0.24f, hitLayers);
            RaycastHit2D rayFive = Physics2D.Raycast(transform.position, directionX, colliderWidth / 2 + 0.24f, hitLayers);
            RaycastHit2D raySix = Physics2D.Raycast(transform.position + new Vector3(0, (colliderHeight * 0.9f) / 2, 0), directionX, colliderWidth / 2 + 0.24f, hitLayers);

            // Each ray reaches half the collider size plus 0.24, just short of one 0.25 step past
            // the edge. The side rays start at 90% of the half size so they skim the corners. An
            // axis is blocked when any of its three rays hits hitLayers or when there is no
            // distance left on it.
            if ((distanceX == 0 || rayFour.collider != null || rayFive.collider != null || raySix.collider != null))
            {
                movementXAvailable = false;
            }
            if ((distanceY == 0 || rayOne.collider != null || rayTwo.collider != null || rayThree.collider != null))
            {
                movementYAvailable = false;
            }

            // When both axes are open, a coin flip decides which one to step along.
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
                // Both axes are blocked, so after 0.1 s a fresh target is chosen instead of
                // waiting on this one.
                Invoke("Movement", 0.1f);
            }

        }
        else
        {
            // Arrived, so a new target is chosen after a 0.1 s pause.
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
        // The step target is fixed when the coroutine starts. For example, x = 1.0 and distanceX =
        // -2.3 give an end position of 0.75.
        float endPosition = (transform.position.x + Mathf.Sign(distanceX) * 0.25f);   //Mathf.Sign devuelve 1 si el numero es positivo o -1 si es negativo
                                                                                      //amount of movement (up, down, left or right)

        while (transform.position.x != endPosition) //while not yet at the end position
        {
            // MoveTowards lands exactly on endPosition once the remaining distance is within step,
            // which ends the loop.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(endPosition, transform.position.y, 0), step);

            yield return null;

        }

        // Re-checks rays and distances after every step, so blocked axes are noticed within one
        // step.
        MoveToPoint();
    }

    IEnumerator MoveY()
    {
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
        // The prefab needs a Rigidbody2D. Its velocity is set once here, so it falls straight down
        // at 4 units/s by default.
        thing.GetComponent<Rigidbody2D>().velocity = dropVelocity;
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag != "PUP" && collider.tag != "NoExp")
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Moves at step per frame straight along y to 8.75 and only then starts the random target
    /// cycle.
    /// </summary>
    IEnumerator FirstMove()
    {
        while (transform.position.y != 8.75)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, 8.75f, 0), step);

            yield return null;

        }
        Movement();
    }


}
