using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A brick that counts hits, swaps sprites per hit, bursts into pieces when destroyed, adds
/// experience and may drop a power-up.
/// </summary>
public class MultipleColourBricks : MonoBehaviour
{

    public Sprite[] hitSprites;

    /// <summary>
    /// Shared by all bricks: rises once per brick tagged "Breakable" in Start and falls when one is
    /// destroyed.
    /// </summary>
    public static int breakableCount = 0;
    public AudioClip crack;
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
    RaycastBall ball;
    private Vector2 PUpVelocity = new Vector2(0f,-4f);
    public int maxHits;
    public int startingSprite;
    LevelManager levelManager;
    private int timesHit;
    private bool isBreakable;
    public SpriteExplodeRocket prefabrocket;
    public SpriteExplode prefab;
    public float ppu = 1f;

    GameObject explosion;
    AudioCentral AudioCentr;

    // Use this for initialization
    void Start()
    {
        AudioCentr = FindObjectOfType<AudioCentral>();
        // Only bricks tagged exactly "Breakable" take damage from normal balls or other objects;
        // other tags ignore those hits.
        isBreakable = (this.tag == "Breakable");
        timesHit = 0;
        levelManager = FindObjectOfType<LevelManager>();
        LoadSprites();
        if (isBreakable)
        {
            breakableCount++;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Power-up and "NoExp" objects pass through without any effect.
        if (collision.transform.gameObject.tag == "PUP" || collision.transform.gameObject.tag == "NoExp")
        {

        }

        else if (collision.transform.gameObject.tag == "Ball")
        {
            ball = collision.gameObject.GetComponent<RaycastBall>();
            // A fireball destroys a breakable brick in one hit, ignoring maxHits.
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
            HandleMultiHits(collision);
        }
        else
        {
            if (isBreakable)
            {
                HandleHits(collision);
            }
        }
    }

    /// <summary>
    /// Counts a hit; on reaching maxHits the brick is destroyed, otherwise it puffs and shows the
    /// next sprite.
    /// </summary>
    private void HandleHits(Collider2D co1)
    {
        timesHit++;
        // With maxHits of 3, the first two hits only change the sprite and the third destroys the
        // brick; a maxHits of 0 or 1 destroys it on the first hit.
        if (timesHit >= maxHits)
        {
            breakableCount--;
            if (co1.transform.gameObject.name == "Missile(Clone)")
            {
                PuffSmokeRocket();
            }
            else
            {
                PuffSmoke();
            }
            // Rainbow mode doubles the reward: 10 experience instead of 5.
            if (AudioCentr.rainbowMode)
            {
                levelManager.brickExp += 10;
            }
            else
            {
                levelManager.brickExp += 5;
            }
            // Destroy takes effect at the end of the frame, so PowerUP below still runs on this
            // object and uses its position.
            Destroy(gameObject);
            // Caps drops: a new power-up spawns only while 6 or fewer are tagged "PUP" in the
            // scene.
            int count = GameObject.FindGameObjectsWithTag("PUP").Length;
            if(count <= 6)
            {

                PowerUP();
            }

            

           
        }


        else
        {
            PuffSmoke();
            LoadSprites();
        }


    }

    /// <summary>
    /// One-hit destruction for fireballs and missiles; a breakable brick lowers breakableCount, as
    /// in HandleHits.
    /// </summary>
    private void HandleMultiHits(Collider2D co2)
    {
        if (isBreakable)
        {
            breakableCount--;
        }
        if (co2.transform.gameObject.name == "Missile(Clone)")
        {
            PuffSmokeRocket();
        }
        else
        {
            PuffSmoke();
        }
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
        // A hidden sprite produces no burst.
        if (sprite.enabled)
        {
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
            // Placed with a fixed offset rather than at the brick's position.
            exp.transform.localPosition = new Vector2(-1f,-0.5f);
            exp.transform.localRotation = Quaternion.identity;
            exp.ppu = ppu;
            exp.Explode(sprite);
        }
    }

    /// <summary>
    /// The first set "random" flag decides the drop in this fixed order, so with several flags set
    /// only the earliest applies; randomNoPup stops only the flags checked after it.
    /// </summary>
    private void PowerUP()
    {
        if(randomBigPaddle)
        {
            GameObject spawnedBrick = Instantiate(bPaddle, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            spawnedBrick.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            return;
            
        }

        if(randomFireBall)
        {
            GameObject spawnedBrick3 =  Instantiate(fireball, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            spawnedBrick3.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            return;
        }

        if(randomGun)
        {
            GameObject spawnedBrick1 = Instantiate(gun, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            spawnedBrick1.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            return;
        }

        if(randomLose)
        {
            GameObject spawnedBrick7 = Instantiate(loseLife, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            spawnedBrick7.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            return;
        }

        if (randomMagneticField)
        {
            GameObject spawnedBrick2 = Instantiate(mField, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            spawnedBrick2.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            return;
        }

        if (randomMultiBall)
        {
            GameObject spawnedBrick4 = Instantiate(mBall, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            spawnedBrick4.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            return;
        }

        if (randomNoPup)
        {
            return;
        }

        if (randomRocket)
        {
            GameObject spawnedBrick8 = Instantiate(rocket, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            spawnedBrick8.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            return;
        }

        if (randomSpeed)
        {
            GameObject spawnedBrick9 = Instantiate(speed, gameObject.transform.position, Quaternion.identity);
            AudioCentr.PlaySound("PowerUpDrop");
            spawnedBrick9.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            return;
        }

        // Range with int bounds excludes the maximum, so this yields 1 to 100 and values up to 20
        // give a 20% drop chance.
        int dropRateOfPowerBrick = UnityEngine.Random.Range(1, 101);

        if(dropRateOfPowerBrick <= 20)
        {
            AudioCentr.PlaySound("PowerUpDrop");
            // Yields 1 to 6, each picking one of six power-ups with equal chance; fireball and
            // speed are never chosen here.
            int randomPower = UnityEngine.Random.Range(1, 7);
            if (randomPower <= 1)
            {

                GameObject spawnedBrick = Instantiate(bPaddle, gameObject.transform.position, Quaternion.identity);
                spawnedBrick.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
                return;
            }
            if (randomPower <= 2)
            {
                GameObject spawnedBrick2 = Instantiate(mField, gameObject.transform.position, Quaternion.identity);
                spawnedBrick2.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
                return;
            }
            if (randomPower <= 3)
            {
                GameObject spawnedBrick4 = Instantiate(mBall, gameObject.transform.position, Quaternion.identity);
                spawnedBrick4.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
                return;
            }
            if (randomPower <= 4)
            {
                GameObject spawnedBrick1 = Instantiate(gun, gameObject.transform.position, Quaternion.identity);
                spawnedBrick1.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
                return;
            }
            if (randomPower <= 5)
            {
                GameObject spawnedBrick7 = Instantiate(loseLife, gameObject.transform.position, Quaternion.identity);
                spawnedBrick7.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
                return;
            }
            if (randomPower <= 6)
            {
                GameObject spawnedBrick8 = Instantiate(rocket, gameObject.transform.position, Quaternion.identity);
                spawnedBrick8.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
                return;
            }

        }

    }
    private void LoadSprites()
    {
        // With startingSprite 1 and two hits taken, sprite 3 is shown.
        int spriteIndex = timesHit + startingSprite;
        // Out-of-range or empty slots keep the current sprite instead of failing.
        if (spriteIndex >= 0 && spriteIndex < hitSprites.Length && hitSprites[spriteIndex])
        {
            GetComponent<SpriteRenderer>().sprite = hitSprites[spriteIndex];
        }
    }

    private void SimulateWin()
    {
        levelManager.LoadNextLevel();
    }

}
