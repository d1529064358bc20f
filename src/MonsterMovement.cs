using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a monster in random straight steps of movementDistance, checking three rays ahead each
/// frame.
/// </summary>
public class MonsterMovement : MonoBehaviour
{

    private BoxCollider2D myCollider;
    private float colliderWidth;
    private float colliderHeight;

    private float newColliderWidth;
    private float newColliderHeight;

    public float startMovementTime;
    public float repeatMovementTime;

    private Vector3 vectorDirection;

    private float rayRadius;
    private float rayDistance;

    public float movementDistance;
    public LayerMask hitLayers;   //las capas con las que el rayo interactua - PROPIEDAD DE RAYCAST

    public float speed;
    private float step;

    private Vector3 previousPosition;


    // Use this for initialization
    void Start()
    {
        myCollider = GetComponent<BoxCollider2D>();

        colliderWidth = myCollider.size.x;
        colliderHeight = myCollider.size.y;

        // step is the distance of one frame; Update sets it again each frame, so speed is in units
        // per second whatever the frame's length.
        step = speed * Time.deltaTime;

        InvokeRepeating("Movement", startMovementTime, repeatMovementTime);

    }

    // Update is called once per frame
    void Update()
    {
        step = speed * Time.deltaTime;
    }

    void Movement()
    {
        // Any unfinished move is stopped before a new one starts, so only one MoveToPoint runs at
        // a time.
        StopCoroutine("MoveToPoint");
        previousPosition = transform.position;
        ChoseDirection();
        StartCoroutine("MoveToPoint");
    }

    void ChoseDirection()
    {
        // Int Range excludes the upper bound, so choice is 1 to 4, one per direction.
        int choice = UnityEngine.Random.Range(1, 5);  //Range de int es EXCLUSIVO el ultimo valor, pero en RangeFloat es INCLUSIVO
        if (choice == 1)
        {
            vectorDirection = Vector3.up;
        }
        else if (choice == 2)
        {
            vectorDirection = Vector3.down;
        }
        else if (choice == 3)
        {
            vectorDirection = Vector3.right;
        }
        else if (choice == 4)
        {
            vectorDirection = Vector3.left;
        }

    }

    IEnumerator MoveToPoint()
    {
        // Loops until the exact target is reached; MoveTowards lands on it exactly, but if a ray
        // stays blocked the loop waits until Movement restarts it.
        while (transform.position != (previousPosition + (vectorDirection * movementDistance)))
        {
            RaycastHit2D rayOne;
            RaycastHit2D rayTwo;
            RaycastHit2D rayThree;
            if (vectorDirection == Vector3.up || vectorDirection == Vector3.down)  //si se mueve hacia ARRIBA o ABAJO
            {
                // The side rays sit at 90% of the half width so they don't hit obstacles just
                // grazing the collider's sides; they reach one step further than the centre ray.
                rayOne = Physics2D.Raycast(transform.position - new Vector3(colliderWidth * 0.9f / 2, 0, 0), vectorDirection, colliderHeight / 2 + step, hitLayers);
                rayTwo = Physics2D.Raycast(transform.position, vectorDirection, colliderHeight / 2, hitLayers);
                rayThree = Physics2D.Raycast(transform.position + new Vector3(colliderWidth * 0.9f / 2, 0, 0), vectorDirection, colliderHeight / 2 + step, hitLayers);
            }
            else   //si se mueve hacia los COSTADOS (SI O NO)
            {
                rayOne = Physics2D.Raycast(transform.position - new Vector3(0, colliderHeight * 0.9f / 2, 0), vectorDirection, colliderWidth / 2 + step, hitLayers);
                rayTwo = Physics2D.Raycast(transform.position, vectorDirection, colliderWidth / 2, hitLayers);
                rayThree = Physics2D.Raycast(transform.position + new Vector3(0, colliderHeight * 0.9f / 2, 0), vectorDirection, colliderWidth / 2 + step, hitLayers);
            }

            Debug.DrawRay(transform.position, vectorDirection * rayDistance, Color.red, 20);  //metodo para generar una representacion visual de un raycast

            if (rayOne.collider == null && rayTwo.collider == null && rayThree.collider == null)
            {

                transform.position = Vector3.MoveTowards(transform.position, previousPosition + vectorDirection * movementDistance, step); //mueve de un punto a otro (punto actual,punto destino,paso del movimiento)

            }

            yield return null;   //SIGUIENTE FRAME
        }

    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Anything but a power-up touching the monster destroys it.
        if (collider.transform.gameObject.tag != "PUP")
        {
            Destroy(this.gameObject);
        }
    }


}
