/*
 * On Awake, gives every Brick found in the scene one hit and a random starting sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lvl58manager : MonoBehaviour {

    public Brick[] bricks;
    private int maxhits;
    private int startingsprite;

    void Awake()
    {
        Brick[] bricks = FindObjectsOfType<Brick>();
        for (int i = 0; i < bricks.Length; i++)
        {
            // Integer Random.Range excludes its max, so maxhits is always 1; startingsprite runs
            // from 0 to 8, so the sum never exceeds 9 and the loop never runs.
            maxhits = RandomizeNumber(1, 2);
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
