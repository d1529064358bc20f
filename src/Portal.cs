/*
 * Teleports a ball that enters this trigger to otherPortal, keeping its direction with a small
 * random tilt and resetting its speed to the paddle's global ball speed. Puffs tinted with the
 * parent PortalColor mark both ends. The ball's ColliderBall.justMoved flag is shared by both
 * portals: set after a teleport, it makes the arrival at the other portal clear it instead of
 * sending the ball back.
 */
using UnityEngine;

public class Portal : MonoBehaviour
{
    public GameObject otherPortal;
    public GameObject puff;
    Vector2 ballVelocity;
    GameObject ball;
    Color particleColor;
    private Paddle paddle;

    // Use this for initialization
    void Start () {
        // Reads the tint from a PortalColor on this object or a parent and applies it to the child
        // particle system.
        particleColor = gameObject.GetComponentInParent<PortalColor>().color;
        ParticleSystem psys = gameObject.GetComponentInChildren<ParticleSystem>();
        psys.startColor = particleColor;
        paddle = FindObjectOfType<Paddle>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        ball = collision.gameObject;
        if (ball.GetComponent<ColliderBall>().justMoved == false)
        {
            ballVelocity = ball.GetComponent<Rigidbody2D>().velocity;
            GameObject PuffInstance = Instantiate(puff, gameObject.transform.position, Quaternion.identity);
            ParticleSystem psys = PuffInstance.GetComponent<ParticleSystem>();
            psys.startColor = particleColor;
            ball.GetComponent<SpriteRenderer>().enabled = false;
            ball.transform.position = new Vector2(-20, -20);
            ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
            InstantiateBall(ball, ballVelocity);

            ball.GetComponent<ColliderBall>().justMoved = true;
        }
       else
        {
            ball.GetComponent<ColliderBall>().justMoved = false;
        }
    }

    void InstantiateBall(GameObject teleportedBall, Vector2 entryVelocity)
    {
        GameObject PuffInstance = Instantiate(puff, otherPortal.transform.position, Quaternion.identity);
        ParticleSystem psys = PuffInstance.GetComponent<ParticleSystem>();
        psys.startColor = particleColor;
        teleportedBall.GetComponent<SpriteRenderer>().enabled = true;
        teleportedBall.transform.position = otherPortal.transform.position;

        // The tilt adds 0 to 0.5 to x in the direction x already points, and Mathf.Sign gives 1
        // for zero. For an entry of (3, -4) and a tilt of 0.25 the direction becomes (3.25, -4),
        // which is then normalized and scaled, so the entry speed is discarded.
        float randomAngle = Random.Range(0f, 0.5f) * Mathf.Sign(entryVelocity.x);
        float randomUpAngle = 0f;
        Vector2 newVelocity = new Vector2(entryVelocity.x + randomAngle, entryVelocity.y + randomUpAngle).normalized * paddle.globalBallVelocity;
        teleportedBall.GetComponent<Rigidbody2D>().velocity = newVelocity;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = gameObject.GetComponentInParent<PortalColor>().color;
        Gizmos.DrawWireSphere(transform.position, 0.5f);
    }
}
