/*
 * Scrolls the level-select grid in pages of 800 local units. It opens on the page that holds the
 * last played level, or on the page of the highest won level when none was recorded.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectManager : MonoBehaviour {

    public GameObject levels;
    private int currentLevel;
    private int currentMenu;
    private AudioCentral audioCentr;

    private float moveMultiplier;
    // Use this for initialization
    void Start ()
    {
        moveMultiplier = 800;
        audioCentr = FindObjectOfType<AudioCentral>();
        currentLevel = GameControl.control.wonLevelsSaved;
        int lastLvlPlayed = GameControl.control.lastLevelPlayed;

        if (lastLvlPlayed != 0 )
        {
            // There are ten levels per page: lastLevelPlayed 23 gives (23 - 1) / 10 = 2, so Start
            // shifts the grid left by 2 * 800 = 1600.
            currentMenu = (int)Mathf.Floor((lastLvlPlayed - 1) / 10);
        }
        else
        {
            currentMenu = (int)Mathf.Floor((currentLevel - 1) / 10);
        }

        float startMoveMultiplier = currentMenu * moveMultiplier;
        MoveRightOnStart(startMoveMultiplier);
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void MoveLeft()
    {
        // MoveLeft shifts the grid right by one page to show the previous ten levels, and
        // MoveRight does the reverse.
        levels.transform.localPosition = levels.transform.localPosition + Vector3.right * moveMultiplier;
        audioCentr.PlaySound("ButtonClick");
    }
    public void MoveRight()
    {
        levels.transform.localPosition = levels.transform.localPosition - Vector3.right * moveMultiplier;
        audioCentr.PlaySound("ButtonClick");
    }

    private void MoveRightOnStart(float startMoveMultiplier)
    {
        levels.transform.localPosition = levels.transform.localPosition - Vector3.right * startMoveMultiplier;
    }
}
