/*
 * On Awake, gives every Brick in the scene random max hits and a starting sprite, capped so that
 * the two sum to at most 9.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiColorBricksRandomizer : MonoBehaviour
{
    public Brick[] bricks;
    private int maxhits;
    private int startingsprite;
    public int randomMaxHits = 9;

    void Awake()
    {
        Brick[] bricks = FindObjectsOfType<Brick>();
        for (int i = 0; i < bricks.Length; i++)
        {
            // With the default randomMaxHits of 9, maxhits runs from 1 to 8; maxhits 5 and
            // startingsprite 7 sum to 12, so the loop lowers the sprite to 4.
            maxhits = RandomizeNumber(1, randomMaxHits);
            startingsprite = RandomizeNumber(0, 9);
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
