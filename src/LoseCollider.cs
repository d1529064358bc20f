/*
 * Removes balls and power-ups that fall into this trigger and handles losing a life. A ball that
 * enters is destroyed, and Lose runs after a tiny delay so the destroy has taken effect before
 * Lose counts the remaining balls. Lose takes a life only when no ball is left or the paddle's
 * lLife flag is set. Taking a life hides a heart image and clears power-ups, "NoExp" objects and
 * monsters. It also cancels power-up and monster spawning, then either shows the lose screen or
 * has the paddle call NewLife after 0.75 s.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class LoseCollider : MonoBehaviour
{
    private LevelManager levelManager;
    private Paddle paddle;

    //adds ads
    public GameObject ads;
    public GameObject canvas;
    private GameObject adv;

    /// <summary>
    /// Counts down once per lost life. Starting at 2, the first loss leaves 1 and brings a new
    /// life; the second leaves 0 and shows the lose screen.
    /// </summary>
    public int lives = 2;
    public int extraBall = 1;

    public Image life1;
    public Image life2;
    public Image[] lifes;

    private AudioCentral AudioCentr;
    private MonsterInstantiator[] monsterInstantiator;

    private void Start()
    {
        levelManager = FindObjectOfType<LevelManager>();
        paddle = FindObjectOfType<Paddle>();
        AudioCentr = FindObjectOfType<AudioCentral>();
        // Found once here, so Lose only cancels spawning on instantiators that exist when this
        // starts.
        monsterInstantiator = FindObjectsOfType<MonsterInstantiator>();
    }

    void OnTriggerEnter2D(Collider2D trigger)
    {
        if (trigger.transform.gameObject.tag == "Ball")
        {
            Destroy(trigger.gameObject);
            // The near-zero delay puts Lose after this frame, when the destroyed ball no longer
            // shows up in the "Ball" tag search.
            Invoke("Lose", 0.0001f);
        }
        if (trigger.transform.gameObject.tag == "PUP")
        {
            Destroy(trigger.gameObject);
            // Keeps the level manager's count of active power-ups in step when one falls off
            // without being caught.
            levelManager.activePowerUps--;
        }
    }

    public void Lose()
    {
        int ballCount = GameObject.FindGameObjectsWithTag("Ball").Length;
        bool lLife = paddle.GetComponent<Paddle>().lLife;

        // If other balls remain and lLife is not set, only the sound plays and no life is taken.
        if (ballCount == 0 || lLife)
        {
            AudioCentr.RestartCounter();
            lives--;

            // The first loss hides life1 and any later loss hides life2.
            if (life1.enabled)
            {
                life1.enabled = false;
            }
            else
            {
                life2.enabled = false;
            }

            DestroyPups();
            DestroyMonsters();

            paddle.CancelPUps();
            levelManager.CancelInstatiatePUP();

            if (lives <= 0)
            {
                AudioCentr.PlaySound("LoseLevel");
                levelManager.ShowLoseScreen();
                levelManager.HideLevelScreen();
            }
            else
            {
                AudioCentr.PlaySound("LoseLife");
                paddle.Invoke("NewLife", 0.75f);
            }
            // Cleared after use so the next lost ball goes through the ball count check again.
            paddle.GetComponent<Paddle>().lLife = false;
        }
        else
        {
            AudioCentr.PlaySound("LoseLife");
        }
    }

    private void DestroyPups()
    {
        GameObject[] pups = GameObject.FindGameObjectsWithTag("PUP");
        foreach (GameObject pup in pups)
        {
            Destroy(pup);
        }
        GameObject[] pupsWithoutEffect = GameObject.FindGameObjectsWithTag("NoExp");
        foreach (GameObject pupWithoutEffect in pupsWithoutEffect)
        {
            Destroy(pupWithoutEffect);
        }
    }
    public void DestroyMonsters()
    {
        GameObject[] monster = GameObject.FindGameObjectsWithTag("Monster");
        foreach (GameObject oneMonster in monster)
        {
            Destroy(oneMonster);
        }

        if (monsterInstantiator.Length > 0)
        {
            foreach (MonsterInstantiator monsterInst in monsterInstantiator)
            {
                monsterInst.CancelInvoke("InstantiateMonster");
            }
        }

    }
}
