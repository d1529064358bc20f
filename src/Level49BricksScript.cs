/*
 * On Awake, gives every Brick in the scene 1 or 2 max hits and a starting sprite from 0 to 8,
 * lowered so that the two sum to at most 9.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level49BricksScript : MonoBehaviour {

    public Brick[] bricks;
    private int maxhits;
    private int startingsprite;

	void Awake () {
        Brick[] bricks = FindObjectsOfType<Brick>();
        for (int i = 0; i < bricks.Length; i++)
        {
            maxhits = RandomizeNumber(1, 3);
            startingsprite = RandomizeNumber(0, 9);
            // Only maxhits 2 with startingsprite 8 goes over 9, and the loop lowers the sprite to
            // 7.
            while (maxhits + startingsprite > 9)
            {
                startingsprite = startingsprite - 1;
            }
            bricks[i].maxHits = maxhits;
            bricks[i].startingSprite = startingsprite;
        }
    }
    private int RandomizeNumber(int min, int max)
    {
        return Random.Range(min, max);
    }
}
