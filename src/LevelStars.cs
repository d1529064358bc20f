/*
 * Sets a level button's star image from the star count saved for its level, which it reads from
 * the LevelButtons component on the parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelStars : MonoBehaviour {

    private int levelNumber;
    private int levelStars;

    public Sprite noStars;
    public Sprite oneStar;
    public Sprite twoStars;
    public Sprite threeStars;

    private Image image;
    private LevelButtons levelbutton;

    // Use this for initialization
    void Start ()
    {
        image = GetComponent<Image>();
        levelbutton = transform.parent.GetComponent<LevelButtons>();
        levelNumber = levelbutton.level;

        // Converts the one-based button level to an array index, so level 1 and level 0 both read
        // index 0.
        if (levelNumber > 0)
        {
            levelNumber--;
        }
        levelStars = GameControl.control.levelsStarsSaved[levelNumber];

        // Counts outside 0 to 3 leave the sprite as it is.
        if (levelStars == 0)
        {
            image.sprite = noStars;
        }
        if (levelStars == 1)
        {
            image.sprite = oneStar;
        }
        if (levelStars == 2)
        {
            image.sprite = twoStars;
        }
        if (levelStars == 3)
        {
            image.sprite = threeStars;
        }
    }
}
