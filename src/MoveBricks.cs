/*
 * Moves the object back and forth on x and y independently, each at its formation speed in units
 * per second. An axis reverses when its position reaches the max or min bound for that axis. With
 * both flags false at start, the object first heads right and up. The bounds are checked after
 * moving, so the object can pass a bound by up to one frame's movement before it turns.
 */
using UnityEngine;

public class MoveBricks : MonoBehaviour
{
    public int maxRight;
    public int maxLeft;

    public int maxUp;
    public int maxDown;

    private bool rightEdge;
    private bool leftEdge;

    private bool upEdge;
    private bool downEdge;

    public float formationSpeedX = 1.0f;
    public float formationSpeedY = 1.0f;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        MoveRightAndLeft();
        MoveUpAndDown();
    }

    void MoveRightAndLeft()
    {
        // rightEdge true means the right bound was hit and the object is heading left; leftEdge
        // true means it is heading right. For example, starting at x = 0 with maxRight = 2 and
        // speed 1, it turns after about 2 s.
        if (!rightEdge)
        {
            transform.position += Vector3.right * formationSpeedX * Time.deltaTime;
            if (transform.position.x >= maxRight)
            {
                rightEdge = true;
                leftEdge = false;
            }
        }

        else if (!leftEdge)
        {
            transform.position += Vector3.left * formationSpeedX * Time.deltaTime;

            if (transform.position.x <= maxLeft)
            {
                rightEdge = false;
                leftEdge = true;
            }
        }
    }

    void MoveUpAndDown()
    {
        // Same two-flag scheme as the horizontal motion: upEdge true means heading down, downEdge
        // true means heading up.
        if (!upEdge)
        {
            transform.position += Vector3.up * formationSpeedY * Time.deltaTime;

            if (transform.position.y >= maxUp)
            {
                upEdge = true;
                downEdge = false;
            }
        }

        else if (!downEdge)
        {
            transform.position += Vector3.down * formationSpeedY * Time.deltaTime;

            if (transform.position.y <= maxDown)
            {
                upEdge = false;
                downEdge = true;
            }
        }
    }
}
