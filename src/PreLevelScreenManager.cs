/*
 * Shows the pre-level screen only the first time, tracked by
 * GameControl.control.hasWatchedPreLevelScreen, and swaps its Facebook panels by login state.
 */
using UnityEngine;

public class PreLevelScreenManager : MonoBehaviour
{
    public GameObject FBNotLogged;
    public GameObject FBLogged;
    private bool loggedIn;

    public GameObject FBFirstLogText;

    public GameObject FBSecondLogText;
    // Use this for initialization
    void Awake()
    {
        if (GameControl.control.hasWatchedPreLevelScreen == false)
        {
            GameControl.control.hasWatchedPreLevelScreen = true;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (FacebookManager.Instance.isLoggedIn)
        {
            loggedIn = true;
        }

        // loggedIn latches true once FacebookManager reports a login, after which this hides the
        // screen and shows the logged-in panel.
        if (loggedIn)
        {
            gameObject.SetActive(false);
            FBNotLogged.SetActive(false);
            FBLogged.SetActive(true);
        }
        else
        {
            FBNotLogged.SetActive(true);
            FBLogged.SetActive(false);

            // Until the player logs in, which text shows depends on GameControl.control.fbRockets.
            if (GameControl.control.fbRockets == false)
            {

                FBFirstLogText.SetActive(true);
            }
            else
            {
                FBSecondLogText.SetActive(true);
            }
        }
    }
}
