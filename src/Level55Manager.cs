/*
 * Each frame eases the leftBricks and rightBricks groups toward fixed targets at x -10 and x 11.
 */
using UnityEngine;

public class Level55Manager : MonoBehaviour {

    public GameObject leftBricks;
    public GameObject rightBricks;
    private Vector3 leftTP = new Vector3(-10f, 0, 0);
    private Vector3 rightTP = new Vector3(11f, 0, 0);

    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update () {
        // Lerp with t = Time.deltaTime covers a fraction of the remaining gap each frame, so the
        // motion slows near the target and never quite lands on it.
        leftBricks.gameObject.transform.position = Vector3.Lerp(leftBricks.transform.position, leftTP, Time.deltaTime * 1);
        rightBricks.gameObject.transform.position = Vector3.Lerp(rightBricks.transform.position, rightTP, Time.deltaTime * 1);
    }
}
