/*
 * Spends the rocket stock held in GameControl.control.Rockets and keeps the rocket button and its
 * count label in step with it.
 */
using UnityEngine;
using UnityEngine.UI;

public class RocketManager : MonoBehaviour {

    private Paddle paddle;
    private LevelManager levelManager;
    private GameControl control;
    public Text RocketsText;

    void Start () {
        paddle = FindObjectOfType<Paddle>();
        levelManager = FindObjectOfType<LevelManager>();
        RocketsText.text = GameControl.control.Rockets.ToString();
        CheckRocketsButton();
	}

    /// <summary>
    /// Acts only after the paddle has started and before the level finishes: it fires and spends a
    /// rocket when any are left, and otherwise opens the add-rocket menu.
    /// </summary>
    public void HandleRockets()
    {
        if (paddle.started == true && levelManager.levelFinished == false && GameControl.control.Rockets > 0)
        {
            paddle.FireMissile();
            GameControl.control.Rockets--;
            CheckRocketsButton();
        }
        else if (paddle.started == true && levelManager.levelFinished == false && GameControl.control.Rockets == 0)
        {
            levelManager.ShowAddRocketMenu();
        }
    }

    /// <summary>
    /// Hides the label at zero. The parent button stays clickable while rockets remain or a
    /// rewarded video is ready.
    /// </summary>
    public void CheckRocketsButton()
    {
        if (GameControl.control.Rockets != 0)
        {
            RocketsText.enabled = true;
            RocketsText.text = GameControl.control.Rockets.ToString();
        }
        else
        {
            RocketsText.enabled = false;
        }

        if (GameControl.control.Rockets == 0 && GoogleMobileAdsManager.Instance.isRewardBasedVideoReady == false)
        {
            GetComponentInParent<Button>().interactable = false;
        }
        else
        {
            GetComponentInParent<Button>().interactable = true;
        }
    }
}
