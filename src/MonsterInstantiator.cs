/*
 * Spawns monsters at the top of the field on a repeating timer while play is running, holding back
 * whenever six objects tagged Monster already exist. Update begins the InvokeRepeating schedule
 * when paddle.started turns true and cancels it when it turns false, with hasStarted keeping each
 * change from repeating every frame. Each tick, InstantiateMonster picks a kind from the mode
 * flags, and the three spawn methods copy this component's speed, drop and build settings onto the
 * new monster's own component.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class MonsterInstantiator : MonoBehaviour
{
    /// <summary>
    /// Prefabs by kind: index 0 is the moving monster, 1 the dropping one and 2 the building one;
    /// each kind that can be picked needs its entry.
    /// </summary>
    public GameObject[] monster;
    private Paddle paddle;
    private bool hasStarted;

    public bool onlyMove = true;
    /// <summary>
    /// Seconds before the first spawn after play starts, then seconds between spawns, as passed to
    /// InvokeRepeating.
    /// </summary>
    public float firstInstantiation;
    public float instantiationFrecuency;
    public float monsterSpeed = 1f;
    public bool onlyDrop;
    public bool onlyBuild;
    public bool moveAndDrop;
    public bool moveAndBuild;
    public bool dropAndBuild;
    public bool moveAndDropAndBuild;
    private int i;

    //Drop Variables
    public float secsUntilFirstDrop;
    public float secsBetweenDrops;
    public GameObject thingToDrop;
    private float monsterPositionZ;

    //Build Variables
    public float secUntilFirstBrick;
    public float secBetweenBricks;
    public GameObject brickType;

	// Use this for initialization
	void Start ()
	{
	    paddle = FindObjectOfType<Paddle>();
    }
	
	// Update is called once per frame
	void Update () {
	    if (paddle.started && !hasStarted)
	    {
	        InvokeRepeating("InstantiateMonster", firstInstantiation, instantiationFrecuency);
	        hasStarted = true;
	    }
        else if(!paddle.started && hasStarted)
        {
            CancelInvoke("InstantiateMonster");
            hasStarted = false;
        }
    }

    void InstantiateMonster()
    {
        // FindGameObjectsWithTag returns only active objects, so a destroyed or disabled monster
        // frees a slot; at six or more, this tick spawns nothing.
        int monsterCount = GameObject.FindGameObjectsWithTag("Monster").Length;

        if (monsterCount < 6)
        {
            // The integer overload excludes the upper bound, so random is 0 through 5, each value
            // equally likely.
            int random = Random.Range(0, 6);

            // The first set flag in this chain wins; onlyMove defaults to true, so the other modes
            // take effect only once it is cleared.
            if (onlyMove == true)
            {
                InstantiateMoveMonster();
            }
            else if (onlyDrop)
            {
                InstantiateDropMonster();
            }
            else if (onlyBuild)
            {
                InstantiateBuildMonster();
            }
            else if (moveAndDrop)
            {
                // Values 0 to 2 against 3 to 5 split the two kinds evenly.
                if (random < 3)
                {
                    InstantiateMoveMonster();
                }
                else
                {
                    InstantiateDropMonster();
                }
            }
            else if (moveAndBuild)
            {
                if (random < 3)
                {
                    InstantiateMoveMonster();
                }
                else
                {
                    InstantiateBuildMonster();
                }
            }
            else if (dropAndBuild)
            {
                if (random < 3)
                {
                    InstantiateDropMonster();
                }
                else
                {
                    InstantiateBuildMonster();
                }
            }
            else
            {
                // With none of the earlier flags set, 0 and 1 spawn a mover, 2 and 3 a dropper, 4
                // and 5 a builder, a third each.
                if (random < 2)
                {
                    InstantiateMoveMonster();
                }
                else if (random < 4)
                {
                    InstantiateDropMonster();
                }
                else
                {
                    InstantiateBuildMonster();
                }
            }
        }
    }

    Vector3 MonsterPosition()
    {
        Vector3 monsterPosition;
        // Yields 0 or 1, so a monster appears at x = -4 or x = 4 with even odds, always at height
        // 9.75.
        int whereToInstantiate = Random.Range(0,2);
        if (whereToInstantiate == 0)
        {
            monsterPosition = new Vector3(-4.0f, 9.75f, monsterPositionZ);

        }
        else
        {
            monsterPosition = new Vector3(4.0f, 9.75f, monsterPositionZ);
        }
        return monsterPosition;
    }

    void InstantiateMoveMonster()
    {    
        GameObject instantiatingMonster = Instantiate(monster[0], MonsterPosition(), Quaternion.identity);
        MonsterMovement3 monsterMovement3 = instantiatingMonster.GetComponent<MonsterMovement3>();
        monsterMovement3.speed = monsterSpeed;
    }
    
    void InstantiateDropMonster()
    {
        // Besides speed, this turns on dropping in the new monster's MonsterMovement3 and hands it
        // the first-drop delay, the drop interval and the object to drop.
        GameObject instantiatingMonster = Instantiate(monster[1], MonsterPosition(), Quaternion.identity);
        MonsterMovement3 monsterMovement3 = instantiatingMonster.GetComponent<MonsterMovement3>();
        monsterMovement3.speed = monsterSpeed;
        monsterMovement3.dropThings = true;
        monsterMovement3.timeForFirstDrop = secsUntilFirstDrop;
        monsterMovement3.dropRateSecs = secsBetweenDrops;
        monsterMovement3.thingDropped = thingToDrop;
    }
    
    void InstantiateBuildMonster()
    {
        // Build monsters take their settings on a BuildBricks component rather than
        // MonsterMovement3.
        GameObject instantiatingMonster = Instantiate(monster[2], MonsterPosition(), Quaternion.identity);
        var buildBricks = instantiatingMonster.GetComponent<BuildBricks>();
        buildBricks.speed = monsterSpeed;
        buildBricks.secsUntilFirstBrick = secUntilFirstBrick;
        buildBricks.secsBetweenBricks = secBetweenBricks;
    }

    Color RandomizeColor()
    {
        int randomColorIndex = Random.Range(1, 4);

        if (randomColorIndex == 1)
        {
            return Color.green;
        }
        if (randomColorIndex == 2)
        {
            return Color.red;
        }
        if (randomColorIndex == 3)
        {
            return Color.cyan;
        }
        return Color.blue;
    }
}
