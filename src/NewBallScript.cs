/*
 * Starts the ball moving diagonally up and to the right at (1, 1) through its Rigidbody2D; the
 * physics callbacks do nothing.
 */
using UnityEngine;

public class NewBallScript : MonoBehaviour {

    public Rigidbody2D rb;
	// Use this for initialization
	void Start () {
        rb = GetComponent<Rigidbody2D>();
        rb.velocity = new Vector3(1f, 1f, 0);
    }

   void FixedUpdate()
    {
        

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        
    }
}
