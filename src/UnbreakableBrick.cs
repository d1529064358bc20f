/*
 * A brick with no hit handling of its own; OnBrickExplode, its public entry, gives experience,
 * plays the rocket explosion from the sprite and destroys the brick.
 */
using UnityEngine;

public class UnbreakableBrick : MonoBehaviour
{
    AudioCentral AudioCentr;
    private LevelManager levelManager;
    public SpriteExplodeRocket prefabrocket;
    public float ppu = 1.0f;
    // Start is called before the first frame update
    void Start()
    {
        AudioCentr = FindObjectOfType<AudioCentral>();
        levelManager = FindObjectOfType<LevelManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnBrickExplode()
    {
        // The explosion starts before Destroy so it can still read this brick's SpriteRenderer;
        // Destroy itself waits until the end of the frame.
        BrickGiveExp();
        PuffSmokeRocket();
        Destroy(gameObject);
    }

    void BrickGiveExp()
    {
        // Same amounts as breakable bricks: 10 in rainbow mode, 5 otherwise, with no noExp check.
        if (AudioCentr.rainbowMode)
        {
            levelManager.brickExp += 10;
        }
        else
        {
            levelManager.brickExp += 5;
        }
    }

    private void PuffSmokeRocket()
    {
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();

        if (renderer.enabled)
        {
            var _explosion = Instantiate(prefabrocket);
            _explosion.transform.localPosition = new Vector2(-1.0f, -0.5f);
            _explosion.transform.localRotation = Quaternion.identity;
            _explosion.ppu = ppu;
            _explosion.Explode(renderer);
        }
    }
}
