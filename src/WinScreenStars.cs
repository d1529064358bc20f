/*
 * Sets the win screen's star image and congratulation sprite from LevelManager.levelStars when it
 * starts: 1 gives oneStar and good, 2 gives twoStars and great, 3 gives threeStars and excellent.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinScreenStars : MonoBehaviour
{
    public Sprite noStar;
    public Sprite oneStar;
    public Sprite twoStars;
    public Sprite threeStars;
    private Image image;
    private LevelManager levelManager;
    private int levelWinStars;
    public Image congratulations;
    public Sprite good;
    public Sprite great;
    public Sprite excellent;
    // Start is called before the first frame update
    void Start()
    {
        levelManager = FindObjectOfType<LevelManager>();
        levelWinStars = levelManager.levelStars;
        
        image = GetComponent<Image>();
        // Any other value, including 0, leaves both Images with the sprites they already had.
        if (levelWinStars == 1)
        {
            image.sprite = oneStar;
            congratulations.sprite = good;
        }
        else if (levelWinStars == 2)
        {
            image.sprite = twoStars;
            congratulations.sprite = great;
        }
        else if (levelWinStars == 3)
        {
            image.sprite = threeStars;
            congratulations.sprite = excellent;
        }
        

    }
}
