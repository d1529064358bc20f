/*
 * Turns ball, fireball, missile and other trigger contacts into brick damage, destruction, score
 * and power-up drops. OnTriggerEnter2D chooses between counting hits toward maxHits in HandleHits
 * and breaking at once in HandleMultiHits. Both paths spawn a sprite explosion, add to
 * LevelManager.brickExp, destroy the brick and may call PowerUP. Start must run first, since it
 * caches AudioCentral and LevelManager, reads the tag into isBreakable and shows the starting
 * sprite. The static breakableCount is shared by every brick in the scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MultipleColourBricks : MonoBehaviour
{

    /// <summary>
    /// Damage sprites indexed by timesHit plus startingSprite; see LoadSprites.
    /// </summary>
    public Sprite[] hitSprites;

    /// <summary>
    /// Shared by all bricks: rises once per brick tagged "Breakable" in Start and falls when one is
    /// destroyed.
    /// </summary>
    public static int breakableCount = 0;
    public AudioClip crack;
    public GameObject smoke;
    /// <summary>
    /// Power-up prefabs spawned by PowerUP at the brick's position.
    /// </summary>
    public GameObject bPaddle;
    public GameObject mField;
    public GameObject mBall;
    public GameObject gun;
    public GameObject fireball;
    public GameObject loseLife;
    public GameObject speed;
    public GameObject rocket;
    /// <summary>
    /// Forcing flags for PowerUP: the first true one in its fixed check order decides the drop, and
    /// the 20% random roll happens only when all of them are false.
    /// </summary>
    public bool randomBigPaddle;
    public bool randomMagneticField;
    public bool randomGun;
    public bool randomRocket;
    public bool randomMultiBall;
    public bool randomFireBall;
    public bool randomLose;
    public bool randomSpeed;
    public bool randomNoPup;
    RaycastBall ball;
    /// <summary>
    /// Fall velocity given to each spawned power-up: straight down at 4 units per second.
    /// </summary>
    private Vector2 PUpVelocity = new Vector2(0f,-4f);
    /// <summary>
    /// Hits HandleHits needs before the brick breaks; fireballs and missiles ignore it.
    /// </summary>
    public int maxHits;
    public int startingSprite;
    LevelManager levelManager;
    private int timesHit;
    private bool isBreakable;
    public SpriteExplodeRocket prefabrocket;
    public SpriteExplode prefab;
    /// <summary>
    /// Pixels-per-unit value handed to each explosion effect.
    /// </summary>
    public float ppu = 1f;

    GameObject explosion;
    AudioCentral AudioCentr;

    // Use this for initialization
    void Start()
    {
        AudioCentr = FindObjectOfType<AudioCentral>();
        // Bricks without the Breakable tag still react to missiles, which skip this check.
        isBreakable = (this.tag == "Breakable");
        timesHit = 0;
        levelManager = FindObjectOfType<LevelManager>();
        // With timesHit at 0 this shows hitSprites[startingSprite].
        LoadSprites();
        if (isBreakable)
        {
            breakableCount++;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Power-ups and objects tagged NoExp pass through without effect.
        if (collision.transform.gameObject.tag == "PUP" || collision.transform.gameObject.tag == "NoExp")
        {

        }

        else if (collision.transform.gameObject.tag == "Ball")
        {
            ball = collision.gameObject.GetComponent<RaycastBall>();
            // A fireball breaks a breakable brick in one contact; a plain ball only counts one
            // hit.
            if (ball.Fireball)
            {
                if (isBreakable)
                {
                    AudioCentr.PlaySound("BrickDestroyed");
                    HandleMultiHits(collision);
                }
            }

            else
            {
                if (isBreakable)
                {
                    AudioCentr.PlaySound("BrickDestroyed");
                    HandleHits(collision);
                }
            }

        }
        else if (collision.transform.gameObject.name == "Missile(Clone)")
        {
            // Missiles break the brick at once, even when it is not tagged Breakable.
            HandleMultiHits(collision);
        }
        else
        {
            // Any other trigger counts as an ordinary hit, without the destroy sound.
            if (isBreakable)
            {
                HandleHits(collision);
            }
        }
    }

    private void HandleHits(Collider2D collision)
    {
        timesHit++;
        // Example: with maxHits 3, the first two hits puff smoke and advance the sprite, and the
        // third destroys the brick. A maxHits of 1 or less breaks on the first hit.
        if (timesHit >= maxHits)
        {
            breakableCount--;
            if (collision.transform.gameObject.name == "Missile(Clone)")
            {
                PuffSmokeRocket();
            }
            else
            {
                PuffSmoke();
            }
            if (AudioCentr.rainbowMode)
            {
                // Rainbow mode doubles the experience per brick from 5 to 10.
                levelManager.brickExp += 10;
            }
            else
            {
                levelManager.brickExp += 5;
            }
            // Unity removes the object at the end of the frame, so the power-up spawn below still
            // runs and uses this brick's position.
            Destroy(gameObject);
            int count = GameObject.FindGameObjectsWithTag("PUP").Length;
            // A drop is considered only while six or fewer PUP-tagged objects exist, which caps
            // how many fall at once.
            if(count <= 6)
            {

                PowerUP();
            }

            

           
        }


        else
        {
            // A surviving brick shows the sprite for its new hit count.
            PuffSmoke();
            LoadSprites();
        }


    }

    /// <summary>
    /// One-hit destruction for fireballs and missiles; a breakable brick lowers breakableCount, as
    /// in HandleHits.
    /// </summary>
    private void HandleMultiHits(Collider2D collision)
    {
        if (isBreakable)
        {
            breakableCount--;
        }
        if (collision.transform.gameObject.name == "Missile(Clone)")
        {
            PuffSmokeRocket();
        }
        else
        {
            PuffSmoke();
        }
        // Same power-up cap as HandleHits, but here the drop is tried before the score is added
        // and the brick destroyed.
        int count = GameObject.FindGameObjectsWithTag("PUP").Length;
        if (count <= 6)
        {

            PowerUP();
        }
        if (AudioCentr.rainbowMode)
        {
            levelManager.brickExp += 10;
        }
        else
        {
            levelManager.brickExp += 5;
        }

        Destroy(gameObject);
        
    }

    private void PuffSmoke()
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        // A hidden brick produces no explosion.
        if (sprite.enabled)
        {
            // The explosion is built from the brick's current sprite and ppu, and explosion keeps
            // a reference to the spawned object.
            SpriteExplode exp = Instantiate(prefab);
            explosion = exp.gameObject;
            exp.ppu = ppu;
            exp.Explode(sprite);
        }
    }

    private void PuffSmokeRocket()
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (sprite.enabled)
        {
            SpriteExplodeRocket exp = Instantiate(prefabrocket);
            explosion = exp.gameObject;
            // The effect is instantiated without a parent, so this local position is a fixed world
            // position, not one relative to the brick.
            exp.transform.localPosition = new Vector2(-1f,-0.5f);
            exp.transform.localRotation = Quaternion.identity;
            exp.ppu = ppu;
            exp.Explode(sprite);
        }
    }

    private void PowerUP()
    {
        // Checks run in this order: big paddle, fireball, gun, lose life, magnetic field,
        // multiball, then randomNoPup, rocket and speed. randomNoPup cancels the drop only when
        // none of the six flags above it is set.
        if(randomBigPaddle)
        {
            GameObject powerUp = Instantiate(bPaddle, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            powerUp.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            return;
            
        }

        if(randomFireBall)
        {
            GameObject powerUp =  Instantiate(fireball, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            powerUp.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            return;
        }

        if(randomGun)
        {
            GameObject powerUp = Instantiate(gun, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            powerUp.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            return;
        }

        if(randomLose)
        {
            GameObject powerUp = Instantiate(loseLife, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            powerUp.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            return;
        }

        if (randomMagneticField)
        {
            GameObject powerUp = Instantiate(mField, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            powerUp.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            return;
        }

        if (randomMultiBall)
        {
            GameObject powerUp = Instantiate(mBall, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            powerUp.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            return;
        }

        if (randomNoPup)
        {
            return;
        }

        if (randomRocket)
        {
            GameObject powerUp = Instantiate(rocket, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            powerUp.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            return;
        }

        if (randomSpeed)
        {
            GameObject powerUp = Instantiate(speed, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            powerUp.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            return;
        }

        // Random.Range with ints excludes the upper bound, so this yields 1 to 100 and the test
        // below passes 20 times in 100.
        int dropRateOfPowerBrick = UnityEngine.Random.Range(1, 101);

        if(dropRateOfPowerBrick <= 20)
        {
            // Unlike the forced drops, the sound plays before a kind is picked.
            AudioCentr.PlaySound("PowerUpDrop");
            // Yields 1 to 6 with each kind equally likely: 1 big paddle, 2 magnetic field, 3
            // multiball, 4 gun, 5 lose life, 6 rocket. Fireball and speed never come from this
            // roll.
            int randomPower = UnityEngine.Random.Range(1, 7);
            if (randomPower <= 1)
            {

                GameObject powerUp = Instantiate(bPaddle, gameObject.transform.position, Quaternion.identity);
                powerUp.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
                return;
            }
            if (randomPower <= 2)
            {
                GameObject powerUp = Instantiate(mField, gameObject.transform.position, Quaternion.identity);
                powerUp.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
                return;
            }
            if (randomPower <= 3)
            {
                GameObject powerUp = Instantiate(mBall, gameObject.transform.position, Quaternion.identity);
                powerUp.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
                return;
            }
            if (randomPower <= 4)
            {
                GameObject powerUp = Instantiate(gun, gameObject.transform.position, Quaternion.identity);
                powerUp.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
                return;
            }
            if (randomPower <= 5)
            {
                GameObject powerUp = Instantiate(loseLife, gameObject.transform.position, Quaternion.identity);
                powerUp.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
                return;
            }
            if (randomPower <= 6)
            {
                GameObject powerUp = Instantiate(rocket, gameObject.transform.position, Quaternion.identity);
                powerUp.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
                return;
            }

        }

    }
    private void LoadSprites()
    {
        // Example: startingSprite 1 after two hits gives index 3.
        int spriteIndex = timesHit + startingSprite;
        // An out-of-range index or an empty slot leaves the current sprite in place.
        if (spriteIndex >= 0 && spriteIndex < hitSprites.Length && hitSprites[spriteIndex])
        {
            GetComponent<SpriteRenderer>().sprite = hitSprites[spriteIndex];
        }
    }

    private void SimulateWin()
    {
        // Advances straight to the next level through LevelManager.
        levelManager.LoadNextLevel();
    }

}
