/*
 * Spawns three falling rockets, each with smoke and a sound, once play starts, and cancels the
 * sequence when play stops. Update watches paddle.started and uses rocketsInstantiated as a latch
 * so the coroutine starts once per start of play.
 */
using System.Collections;
using System.CodeDom;
using UnityEngine;

public class Level73Manager : MonoBehaviour
{
    private Paddle paddle;
    private bool rocketsInstantiated;
    public GameObject rocket;
    public GameObject smoke;
    private AudioCentral audioCentral;

	// Use this for initialization
	void Start ()
	{
	    paddle = FindObjectOfType<Paddle>();

	    audioCentral = FindObjectOfType<AudioCentral>();
	}
	
	// Update is called once per frame
	void Update ()
    {
	    // The latch keeps this from restarting the coroutine every frame while play continues.
	    if (paddle.started && !rocketsInstantiated)
	    {
	        StartCoroutine("InstantiateRockets");
	        rocketsInstantiated = true;
        }
        
	    // Stopping by name only matches a coroutine started with the same name string, as above;
	    // clearing the latch lets the next start replay the sequence from the first rocket.
	    if(!paddle.started)
	    {
	        StopCoroutine("InstantiateRockets");
	        rocketsInstantiated = false;
        }
	}

    /// <summary>
    /// Rockets drop from x = -3, 0 and 3 at height 9, two seconds apart, each given a downward
    /// velocity of 4 units per second; each smoke sits one unit lower on z than its rocket.
    /// </summary>
    IEnumerator InstantiateRockets()
    {
        Instantiate(smoke, new Vector3(-3f, 9f, -1f), Quaternion.identity);
        GameObject Rocket1 = Instantiate(rocket, new Vector3(-3f, 9f, 0f), Quaternion.identity);
        audioCentral.PlaySound("BallHitWall");
        Rocket1.GetComponent<Rigidbody2D>().velocity = new Vector2(0f,-4f);
        
        yield return new WaitForSeconds(2);
        Instantiate(smoke, new Vector3(0f, 9f, -1f), Quaternion.identity);
        audioCentral.PlaySound("BallHitWall");
        GameObject Rocket2 = Instantiate(rocket, new Vector3(0f, 9f, 0f), Quaternion.identity);
        Rocket2.GetComponent<Rigidbody2D>().velocity = new Vector2(0f,-4f);
        
        yield return new WaitForSeconds(2);
        Instantiate(smoke, new Vector3(3f, 9f, -1f), Quaternion.identity);
        GameObject Rocket3 = Instantiate(rocket, new Vector3(3f, 9f, 0f), Quaternion.identity);
        audioCentral.PlaySound("BallHitWall");
        Rocket3.GetComponent<Rigidbody2D>().velocity = new Vector2(0f,-4f);

        yield return null;
    }
}
