/*
 * Each Brick in the scene gets 1 or 2 max hits and a starting sprite from 0 to 8 on Awake; the
 * loop turns sprite 8 into 7 when maxhits is 2.
 */
using UnityEngine;

public class Level52Manager : MonoBehaviour {
    public Brick[] bricks;
    private int maxhits;
    private int startingsprite;

    private void Awake()
    {
        Brick[] bricks = FindObjectsOfType<Brick>();
        foreach (var brick in bricks)
        {
            maxhits = Random.Range(1, 3);
            startingsprite = Random.Range(0, 9);
            while (maxhits + startingsprite > 9)
            {
                startingsprite = startingsprite - 1;
            }
            brick.maxHits = maxhits;
            brick.startingSprite = startingsprite;
        }
    }
}
