/*
 * Handles a breakable brick: it counts hits, swaps damage sprites and, on destruction, gives
 * experience, releases a power-up and spawns a sprite-burst effect. Start counts bricks tagged
 * "Breakable" or "isMultiColorBrick" in the static breakableCount, works out maxHits and
 * pre-spawns at most one hidden power-up in PUPP. The three destroy paths share BrickGiveExp, the
 * count decrement and HandlePowerUpDrop. They differ only in sound and effect prefab.
 * LevelManager.activePowerUps caps how many power-ups fall at once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Brick : MonoBehaviour
{
    public Sprite[] hitSprites;
    public GameObject smoke, bPaddle, mField, mBall, gun, fireball, loseLife, speed, rocket;
    public bool randomBigPaddle, randomMagneticField, randomGun,
    randomRocket,randomMultiBall, randomFireBall, randomLose, randomSpeed, randomNoPup;
    private ColliderBall ball;
    public bool noExp;
    private LevelManager levelManager;
    //static to keep track of all the breakable bricks in the game
    public static int breakableCount = 0;
    public SpriteExplodeRocket prefabrocket;
    public SpriteExplode prefab;
    private GameObject explosion;
    private int timesHit;
    /// <summary>
    /// Hits needed to destroy the brick; Start sets it for normal bricks, while multi-colour bricks
    /// keep the inspector value.
    /// </summary>
    public int maxHits;
    private bool isBreakable;
    private AudioCentral AudioCentr;
    public bool isMultiColorBrick;
    public int startingSprite = 0;
    /// <summary>
    /// Power-up instance created in Start and kept inactive until the brick is destroyed; it stays
    /// null when the brick has none.
    /// </summary>
    GameObject PUPP;
    private Vector2 PUpVelocity = new Vector2(0, -4);
    public float ppu = 1f;

    void Start()
    {
        AudioCentr = FindObjectOfType<AudioCentral>();
        isBreakable = (this.tag == "Breakable");
        isMultiColorBrick = (this.tag == "isMultiColorBrick");
        //keeps track of how many times the block has been hit
        timesHit = 0;
        levelManager = FindObjectOfType<LevelManager>();

        //Keeps track of breakable bricks
        //si es breakable o isMultiColorBrick aumenta el contador de bricks en el nivel
        if (isBreakable || isMultiColorBrick)
        {
            breakableCount++;
        }
        // Multi-colour bricks show their starting sprite at once. Other bricks need one more hit
        // than they have damage sprites: with two sprites, hit 1 shows sprite 0, hit 2 shows
        // sprite 1 and hit 3 destroys the brick.
        if (isMultiColorBrick)
        {
            //Load sprites la primera vez
            LoadSprites();
        }
        else
        {
            // +1 es golpe intermedio entre brick entero y roto completamente
            maxHits = hitSprites.Length + 1;
        }

        InitializePowerUps();
    }

    /// <summary>
    /// Plays the chain sound on every hit, including hits that only crack the brick, so cracks also
    /// extend the rainbow chain.
    /// </summary>
    public void OnBrickHit()
    {
        timesHit++;
        AudioCentr.PlaySound("BrickDestroyed");
        //Si lo has pegado mas de maxhits
        if (timesHit >= maxHits)
        {
            OnBrickDestroy();
        }
        else
        {
            //Load sprites llama la funcion de cambiar el sprite
            LoadSprites();
        }
    }

    /// <summary>
    /// Counts hits the same way as OnBrickHit but plays no sound.
    /// </summary>
    public void OnBrickHitByBullet()
    {
        timesHit++;
        if (timesHit >= maxHits)
        {
            OnBrickDestroy();
        }
        else
        {
            LoadSprites();
        }
    }

    public void OnBrickDestroy()
    {
        BrickGiveExp();
        breakableCount--;
        HandlePowerUpDrop();
        //Efecto de humo
        PuffSmoke();
        Destroy(gameObject);
    }

    /// <summary>
    /// Rocket destruction uses the rocket effect and, unlike OnBrickFireball, plays no chain sound.
    /// </summary>
    public void OnBrickExplode()
    {
        BrickGiveExp();
        breakableCount--;
        HandlePowerUpDrop();
        //Efecto de humo
        PuffSmokeRocket();
        Destroy(gameObject);
    }

    /// <summary>
    /// Fireball destruction uses the rocket-style effect and also plays the chain sound, so
    /// fireball kills extend the rainbow chain.
    /// </summary>
    public void OnBrickFireball()
    {
        BrickGiveExp();
        breakableCount--;
        HandlePowerUpDrop();
        AudioCentr.PlaySound("BrickDestroyed");

        PuffSmokeRocket();
        Destroy(gameObject);
    }

    /// <summary>
    /// Adds 10 experience to LevelManager in rainbow mode and 5 otherwise; noExp bricks add
    /// nothing.
    /// </summary>
    private void BrickGiveExp()
    {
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
    }

    //Efecto de humo
    private void PuffSmoke()
    {   
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        
        // A disabled renderer means no burst, so hidden bricks disappear without an effect.
        if (sprite.enabled)
        {
            SpriteExplode spriteExplode = Instantiate<SpriteExplode>(prefab);
            explosion = spriteExplode.gameObject;
            spriteExplode.ppu = ppu;
            spriteExplode.Explode(sprite);
        }
    }

    //Efecto de humo rocket
    private void PuffSmokeRocket()
    {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();

        if (sprite.enabled)
        {
            // The effect is spawned at the scene root, so the localPosition set below is the world
            // point (-1, -0.5), not the brick's position; the brick's sprite is then handed to
            // Explode.
            SpriteExplodeRocket spriteExplode = Instantiate<SpriteExplodeRocket>(prefabrocket);
            explosion = spriteExplode.gameObject;
            spriteExplode.gameObject.transform.localPosition =new Vector2(-1,-.5f);
            spriteExplode.gameObject.transform.localRotation = Quaternion.identity;
            spriteExplode.ppu = ppu;
            spriteExplode.Explode(sprite);
        }
    }

    private void HandlePowerUpDrop()
    {
        // Releases the stored power-up only while fewer than 6 are active; otherwise it stays
        // inactive.
        if (levelManager.activePowerUps < 6)
        {
            DropPowerUp();
        }
    }

    private void DropPowerUp()
    {

        // Activates the stored instance, sends it down at (0, -4) from the brick's position and
        // counts it as active.
        if (PUPP != null)
        {


            PUPP.SetActive(true);
            AudioCentr.PlaySound("PowerUpDrop");
            PUPP.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            PUPP.transform.position = this.gameObject.transform.position;
            levelManager.activePowerUps++;
        }
    }

    /// <summary>
    /// Flags force a power-up in the fixed priority big paddle, gun, lose life, magnetic field,
    /// multi ball, rocket. With no flag set, and unless randomNoPup is set, a random roll decides.
    /// </summary>
    private void InitializePowerUps()
    {
        if (randomBigPaddle)
        {
             PUPP = Instantiate(bPaddle, this.gameObject.transform.position, Quaternion.identity);
        }
        else if (randomGun)
        {
             PUPP = Instantiate(gun, this.gameObject.transform.position, Quaternion.identity);
        }
        else if (randomLose)
        {
             PUPP = Instantiate(loseLife, this.gameObject.transform.position, Quaternion.identity);
        }
        else if (randomMagneticField)
        {
             PUPP = Instantiate(mField, this.gameObject.transform.position, Quaternion.identity);
        }
        else if (randomMultiBall)
        {
             PUPP = Instantiate(mBall, this.gameObject.transform.position, Quaternion.identity);
        }
        else if (randomRocket)
        {
            PUPP = Instantiate(rocket, this.gameObject.transform.position, Quaternion.identity);
        }
        else if (!randomNoPup)
        {
            // The integer Random.Range excludes its upper bound, so this yields 1 to 100, and 14
            // or less gives a 14% chance of any power-up.
            int randomChance = Random.Range(1, 101);

            if (randomChance <= 14)
            {
                // Yields 1 to 6 with equal odds, one value per power-up kind.
                int randomPup = Random.Range(1, 7);

                if (randomPup <= 1)
                {
                    PUPP = Instantiate(bPaddle, this.gameObject.transform.position, Quaternion.identity);
                }
                else if (randomPup <= 2)
                {
                    PUPP = Instantiate(mField, this.gameObject.transform.position, Quaternion.identity);
                }
                else if (randomPup <= 3)
                {
                    PUPP = Instantiate(mBall, this.gameObject.transform.position, Quaternion.identity);
                }
                else if (randomPup <= 4)
                {
                    PUPP = Instantiate(gun, this.gameObject.transform.position, Quaternion.identity);
                }
                else if (randomPup <= 5)
                {
                    // Lose-life appears only when the build index is 12 or higher. On earlier
                    // scenes a roll of 5 gives nothing, so the drop rate there is about 14% × 5/6
                    // ≈ 11.7%.
                    if (SceneManager.GetActiveScene().buildIndex - 1 > 10)
                    {
                        PUPP = Instantiate(loseLife, this.gameObject.transform.position, Quaternion.identity);
                    }
                }
                else if (randomPup <= 6)
                {
                    PUPP = Instantiate(rocket, this.gameObject.transform.position, Quaternion.identity);
                }
            }
        }

        if(PUPP!=null)
        {
            // Hidden until DropPowerUp; the "NoExp" tag marks power-ups from bricks that give no
            // experience.
            PUPP.SetActive(false);
            if (noExp) { PUPP.tag = "NoExp"; }
        }
        
    }


    //Se encarga de cargar los sprites
    private void LoadSprites()
    {
        //Si es isMultiColorBrick le suma startingSprite a timesHit
        if (isMultiColorBrick)
        {
            // Offsets the sprite by startingSprite: with startingSprite 2, Start shows sprite 2
            // and the first hit shows sprite 3. The array must reach index startingSprite +
            // maxHits - 1, and an empty slot logs instead of changing the sprite.
            int spriteIndex = timesHit + startingSprite;
            if (hitSprites[spriteIndex])
            {
                this.GetComponent<SpriteRenderer>().sprite = hitSprites[spriteIndex];
            }
            else
            {
                Debug.Log("Falta Sprite");
            }
        }
        else
        {
            // Hit n shows sprite n - 1, and the last sprite stays until the hit that destroys the
            // brick.
            int spriteIndex = timesHit - 1;
            if (hitSprites[spriteIndex])
            {
                this.GetComponent<SpriteRenderer>().sprite = hitSprites[spriteIndex];
            }
            else
            {
                
            }
        }
    }

    //In case I missed any bricks while building the game
    private void SimulateWin()
    {
        // Loads the next level through LevelManager whatever bricks remain.
        levelManager.LoadNextLevel();
    }
}
