using UnityEngine;

public class Level50Manager : MonoBehaviour {

    public Brick blackBrick;
    public GameObject bricks;
    private Vector3 targetPosition = new Vector3(14f, 0, 0);

	// Use this for initialization
	void Start ()
    {
    }

    // Update is called once per frame
    void Update () {
        if (blackBrick == null)
        {
            // Once the black brick is destroyed, the brick group eases toward x = 14, covering a
            // fraction of the remaining distance each frame.
            bricks.gameObject.transform.position = Vector3.Lerp(bricks.transform.position, targetPosition, Time.deltaTime * 2);
        }
	}
}
