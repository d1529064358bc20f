/*
 * On Awake, every Brick in the scene takes one hit and gets a random starting sprite from 0 to 8.
 */
using UnityEngine;

public class Level53Manager : MonoBehaviour {
    public Brick[] bricks;

    private void Awake()
    {
        Brick[] bricks = FindObjectsOfType<Brick>();
        foreach (var brick in bricks)
        {
            brick.maxHits = 1;
            brick.startingSprite = Random.Range(0, 9);
        }
    }
}
