/*
 * On Awake, every Brick in the scene is set to 9 max hits with starting sprite 0.
 */
using UnityEngine;

public class Level54Manager : MonoBehaviour {
    public Brick[] bricks;

    private void Awake()
    {
        Brick[] bricks = FindObjectsOfType<Brick>();
        foreach (var brick in bricks)
        {
            brick.maxHits = 9;
            brick.startingSprite = 0;
        }
    }
}
