/*
 * Handles a brick being hit. Bricks tagged Breakable add themselves to the static breakableCount
 * in Start and remove themselves when they break. OnTriggerEnter2D sends each hit to HandleHits,
 * which counts hits against hitSprites and swaps the sprite until the last one, or to
 * HandleMultiHits, which breaks the brick at once for a rainbow ball or a missile. Breaking plays
 * a sprite explosion, adds experience to LevelManager.brickExp and may drop a power-up through
 * PowerUP.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestBricks : MonoBehaviour
{
    /// <summary>
    /// Shared by every brick; this class raises it only in Start and lowers it only on a break, and
    /// never resets it.
    /// </summary>
    public static int breakableCount = 0;
    /// <summary>
    /// Power-ups fall straight down at 4 units per second.
    /// </summary>
    Vector2 PUpVelocity = new Vector2(0.0f, -4f);
    /// <summary>
    /// A brick takes hitSprites.Length + 1 hits: with two sprites, hits one and two show sprites 0
    /// and 1 and hit three breaks it.
    /// </summary>
    public Sprite[] hitSprites;
    public GameObject smoke;
    public GameObject bPaddle;
    public GameObject mField;
    public GameObject mBall;
    public GameObject gun;
    public GameObject fireball;
    public GameObject loseLife;
    public GameObject speed;
    public GameObject rocket;
    public bool randomBigPaddle;
    public bool randomMagneticField;
    public bool randomGun;
    public bool randomRocket;
    public bool randomMultiBall;
    public bool randomFireBall;
    public bool randomLose;
    public bool randomSpeed;
    public bool randomNoPup;
    ColliderBall ball;
    public bool noExp;
    private LevelManager levelManager;
    private int timesHit;
    private bool isBreakable;
    public SpriteExplodeRocket prefabrocket;
    public SpriteExplode prefab;
    public float ppu = 1.0f;
    private GameObject explosion;
    AudioCentral AudioCentr;
    // Use this for initialization
    void Start()
    {
        AudioCentr = FindObjectOfType<AudioCentral>();
        // Only Breakable-tagged bricks react to balls and other colliders; missiles still destroy
        // the rest.
        isBreakable = this.tag == "Breakable";
        timesHit = 0;
        levelManager = FindObjectOfType<LevelManager>();
        if (isBreakable)
        {
            breakableCount++;
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        // Power-ups and NoExp-tagged colliders pass through with no effect.
        if (collision.transform.gameObject.tag == "PUP" || collision.transform.gameObject.tag == "NoExp") return;
        
        if (collision.transform.gameObject.tag == "Ball")
        {
            ball = collision.gameObject.GetComponent<ColliderBall>();
            // A rainbow ball breaks a breakable brick in one touch; balls never affect bricks not
            // tagged Breakable.
            if (ball.RainbowMode == true)
            {
                if (isBreakable)
                {
                    AudioCentr.PlaySound("BrickDestroyed");
                    HandleMultiHits(collision);
                }
            }
            else if (isBreakable)
            {
                AudioCentr.PlaySound("BrickDestroyed");
                HandleHits(collision);
            }
        }
        else if (collision.transform.gameObject.name == "Missile(Clone)")
        {
            HandleMultiHits(collision);
        }
        else if (isBreakable)
        {
            HandleHits(collision);
        }
    }

    void HandleHits(Collider2D collision)
    {
        int maxHit = hitSprites.Length + 1;
        timesHit++;
        if (timesHit >= maxHit)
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
            if (!noExp)
            {
                // Experience per brick: 10 while AudioCentral's rainbowMode is on, 5 otherwise;
                // noExp bricks give none.
                if (AudioCentr.rainbowMode)
                {
                    levelManager.brickExp += 10;
                }
                else
                {
                    levelManager.brickExp += 5;
                }
            }
            // Destroy takes effect at the end of the frame, so the code after it still runs on
            // this brick.
            Destroy(gameObject);
            int count = GameObject.FindGameObjectsWithTag("PUP").Length;
            // The count is taken before the new drop spawns, so up to seven power-ups can be on
            // screen.
            if (count <= 6) PowerUP();
                                         
        }
        else
        {
            LoadSprites();
        }
    }

    void HandleMultiHits(Collider2D collision)
    {
        if (isBreakable)
        {
            // Missiles also destroy bricks that are not Breakable, so the counter only drops for
            // Breakable ones.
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
        int count = GameObject.FindGameObjectsWithTag("PUP").Length;
        if (count <= 6) PowerUP();

        if (!noExp)
        {
            if (AudioCentr.rainbowMode)
            {
                levelManager.brickExp += 10;
            }
            else
            {
                levelManager.brickExp += 5;
            }
        }
        Destroy(gameObject);
    }

    //Método para facilitar el uso de las partículas mediante encapsulamiento
    private void PuffSmoke()
    {
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();

        // No explosion when the sprite is already hidden.
        if (renderer.enabled)
        {
            var _explosion = Instantiate(prefab);
            explosion = _explosion.gameObject;
            _explosion.ppu = ppu;
            _explosion.Explode(renderer);
        }
    }

    private void PuffSmokeRocket()
    {
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();

        if (renderer.enabled)
        {
            var _explosion = Instantiate(prefabrocket);
            explosion = _explosion.gameObject;
            // With no parent, localPosition is the world position, so the rocket explosion starts
            // at (-1, -0.5).
            _explosion.transform.localPosition = new Vector2(-1.0f, -0.5f);
            _explosion.transform.localRotation = Quaternion.identity;
            _explosion.ppu = ppu;
            _explosion.Explode(renderer);
        }
    }

    void PowerUP()
    {
        // The first set flag wins, in this order: big paddle, fireball, gun, lose life, magnetic
        // field, multiball; randomNoPup only matters when none of these is set.
        if (randomBigPaddle)
        {
            // Each drop spawns at the brick's position and needs a Rigidbody2D on its prefab to
            // get the falling velocity.
            GameObject bPaddle1 = Instantiate<GameObject>(bPaddle, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            bPaddle1.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
        }
        else if (randomFireBall)
        {
            GameObject Fireball1 = Instantiate<GameObject>(fireball, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            Fireball1.GetComponent<Rigidbody2D>().velocity = PUpVelocity;

        }
        else if (randomGun)
        {
            GameObject gun1 = Instantiate<GameObject>(gun, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            gun1.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
        }
        else if (randomLose)
        {
            GameObject loselife1 = Instantiate<GameObject>(loseLife, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            loselife1.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
        }
        else if (randomMagneticField)
        {
            GameObject mfield1 = Instantiate<GameObject>(mField, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            mfield1.GetComponent<Rigidbody2D>().velocity = PUpVelocity;

        }
        else if (randomMultiBall)
        {
            GameObject mball1 = Instantiate<GameObject>(mBall, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            mball1.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
        }
        else
        {

            if (randomNoPup) return;
            if (randomRocket)
            {
                GameObject rocket1 = Instantiate<GameObject>(rocket, gameObject.transform.position, Quaternion.identity);
                AudioCentr.PlaySound("PowerUpDrop");
                rocket1.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            }
            else if (randomSpeed)
            {
                GameObject speedup1 = Instantiate<GameObject>(speed, gameObject.transform.position, Quaternion.identity);
                AudioCentr.PlaySound("PowerUpDrop");
                speedup1.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            }
            else
            {
                // Integer Random.Range excludes the upper bound, so this is 1 to 100 and the drop
                // chance is 14 in 100.
                int DropTheItem = Random.Range(1, 101);
                if (DropTheItem <= 14)
                {

                    // The drop sound plays before the kind is chosen, so it also plays when case 5
                    // spawns nothing.
                    AudioCentr.PlaySound("PowerUpDrop");
                    // 1 to 6, one sixth each: paddle, field, multiball, gun, lose life, rocket.
                    int SelectRandom = Random.Range(1, 7);

                    if (SelectRandom <= 1)
                    {
                        GameObject bPaddle1 = Instantiate<GameObject>(bPaddle, gameObject.transform.position, Quaternion.identity);
                        bPaddle1.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
                    }
                    else if (SelectRandom <= 2)
                    {
                        GameObject mfield1 = Instantiate<GameObject>(mField, gameObject.transform.position, Quaternion.identity);
                        mfield1.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
                    }
                    else if (SelectRandom <= 3)
                    {
                        GameObject mball1 = Instantiate<GameObject>(mBall, gameObject.transform.position, Quaternion.identity);
                        mball1.GetComponent<Rigidbody2D>().velocity = PUpVelocity;

                    }
                    else if (SelectRandom <= 4)
                    {
                        GameObject gun1 = Instantiate<GameObject>(gun, gameObject.transform.position, Quaternion.identity);
                        gun1.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
                    }
                    else if (SelectRandom <= 5)
                    {
                        // Lose-life drops only from build index 12 upward; below that this case
                        // drops nothing.
                        if ((SceneManager.GetActiveScene().buildIndex - 1) > 10)
                        {
                            GameObject loselife1 = Instantiate<GameObject>(loseLife, gameObject.transform.position, Quaternion.identity);
                            loselife1.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
                        }
                    }
                    else if (SelectRandom <= 6)
                    {
                        GameObject rocketz = Instantiate<GameObject>(rocket, gameObject.transform.position, Quaternion.identity);
                        rocketz.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
                    }
                }
            }
        }
    }
    void LoadSprites()
    {
        int spriteIndex = timesHit - 1;
        // After the first hit the index is 0; an empty slot leaves the current sprite in place.
        if (hitSprites[spriteIndex])
        {
            GetComponent<SpriteRenderer>().sprite = hitSprites[spriteIndex];
        }
    }

    void SimulateWin()
    {
        levelManager.LoadNextLevel();
    }
}
