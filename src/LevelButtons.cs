/*
 * Labels a level-select button with its level number, showing 1 for level 0. The button is enabled
 * only when its level is at most the won-level count saved in GameControl.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelButtons : MonoBehaviour
{

    private Button button;
    public int level;
    private int wonLevel;
    Text LevelNumberText;

    void Start()
    {
        LevelNumberText = GetComponentInChildren<Text>();
        button = GetComponent<Button>();
        button.interactable = false;
        LevelNumberText.text = level.ToString();
        if (level == 0)
        {
            LevelNumberText.text = "1";
        }
        wonLevel = GameControl.control.wonLevelsSaved;
        if (level <= wonLevel)
        {
            button.interactable = true;
        }
    }


}
