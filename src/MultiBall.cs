/*
 * A paddle-collected pickup that splits the ball into extra balls. When an object named "Paddle"
 * enters its trigger, it lowers the level manager's active power-up count, spawns two extra balls,
 * adds 50 to pUpExp unless tagged "NoExp", and destroys itself. MBall takes one scene ball's
 * velocity, rotates it about 30 degrees each way, and instantiates the multiBall prefab twice at
 * that ball's position with those velocities and its RainbowMode.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MultiBall : MonoBehaviour {

	public ColliderBall ball;
	public ColliderBall multiBall;
	private LevelManager levelManager;
	private AudioCentral AudioCentr;


	// Use this for initialization
	void Start () {
		AudioCentr = FindObjectOfType<AudioCentral> ();
		levelManager = FindObjectOfType<LevelManager> ();
	}


	void OnTriggerEnter2D(Collider2D col) {
		if (col.transform.gameObject.name == "Paddle") {
			levelManager.activePowerUps--;
			levelManager = FindObjectOfType<LevelManager> ();
			MBall ();
			if (gameObject.tag != "NoExp") {
				levelManager.pUpExp += 50;
			}
			Destroy (gameObject);
		}
	}

	void MBall(){
		AudioCentr.PlaySound ("PowerUpPick");
		// With several balls in play this picks whichever ColliderBall Unity finds first, so the
		// split comes from that ball only.
		ball = FindObjectOfType<ColliderBall> ();
		Vector2 ballVel = ball.GetComponent<Rigidbody2D> ().velocity;
		float x = ballVel.x;
		float y = ballVel.y;
		// 0.866 and 0.5 are cos and sin of 30 degrees, so speed is kept. Velocity (0,10) gives
		// (5,8.66) here and (-5,8.66) below.
		float x1 = (float) (x * 0.866 + y * 0.5);
		float y1 = (float) (y * 0.866 - x * 0.5);
		float x2 = (float) (x * 0.866 - y * 0.5);
		float y2 = (float) (y * 0.866 + x * 0.5);
		Vector2 vel1 = new Vector2 (x1, y1);
		Vector2 vel2 = new Vector2 (x2, y2);
		ColliderBall newBall1 = Instantiate (multiBall, ball.transform.position, Quaternion.identity);
		newBall1.transform.GetComponent<Rigidbody2D> ().velocity = vel1;
		newBall1.RainbowMode = ball.RainbowMode;
		ColliderBall newBall2 = Instantiate (multiBall, ball.transform.position, Quaternion.identity);
		newBall2.transform.GetComponent<Rigidbody2D> ().velocity = vel2;
		newBall2.RainbowMode = ball.RainbowMode;
	}
}
