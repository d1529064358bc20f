using UnityEngine;

/// <summary>
/// Destroys bricks found near the contact point; the brick collider's parent is what gets removed.
/// </summary>
public class Ball : MonoBehaviour
{
    private AudioCentral AudioCentr;
    private Rigidbody2D rb;
    public LayerMask brickMask;
    private float ballRadius;
    public float initialSpeed = 7;
    // X Y
    //Se prueba con 4 y 7 y funciona muy bien.
    public Vector2 startingDirection = new Vector2(4f, 7f);
    void Awake()
    {
        GetComponent<ParticleSystem>().Stop();
        AudioCentr = FindObjectOfType<AudioCentral>();
        rb = GetComponent<Rigidbody2D>();
        rb.velocity = startingDirection.normalized * initialSpeed;
        // Half the collider width is used as the cast radius, so the cast matches the ball's
        // actual size.
        ballRadius = GetComponent<CircleCollider2D>().bounds.size.x / 2;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        //punto de colision (world space) menos posicion de la bola, te da un vector con la direccion.
        Vector2 reflexDirection = collision.contacts[0].point - (Vector2)transform.position;
        RaycastHit2D hit = Physics2D.CircleCast(transform.position, ballRadius, reflexDirection, 1f, brickMask);
        if (hit.collider != null)
        {

            // The brick collider must sit on a child object, since its parent is what gets
            // destroyed.
            Object.Destroy(hit.collider.transform.parent.gameObject);
        }
    }
}
