/*
 * Drives one level scene from its start to a win or a loss. Start counts the bricks tagged
 * Breakable and derives a reference score for stars. Update recounts the remaining bricks each
 * frame, calls Win at zero, and starts a repeating power-up spawner once five or fewer bricks
 * remain. Win scores the run, stores best values in GameControl.control, then chains PreWinScreen,
 * StarManager and ShowWinScreen through coroutines and Invoke. The scene loaders share an ad
 * counter that shows an interstitial at 5, and Pause and Unpause pair Time.timeScale with the
 * Paddle's paused flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {

    public int activePowerUps;
    public GameObject preLevelScreen;
    public GameObject optionsPanel;
    public GameObject optionsTint;
    public GameObject menuPanel;
    public GameObject levelSelect;
    public GameObject winScreen;
    public GameObject loseScreen;
    public GameObject levelScreen;
    public GameObject pauseMenu;
    public GameObject adMenu;
    public GameObject addRocketMenu;
    public GameObject acceptRewardMenu;

    private FBScript fbScript;

    // Win Screen
    public Image PWSStars;
    public Text PWSExp;
    public Sprite oneStar;
    public Sprite twoStars;
    public Sprite threeStars;

    public RocketManager rocketManager;

    public string loadSceneName;
    public int loadSceneNumber;
    public Image loadingScreen;

    private Paddle paddle;

    /// <summary>
    /// Counted once in Start from objects tagged Breakable; Update's per-frame brickNumber is
    /// measured against it.
    /// </summary>
    private int totalNumberBricks;
    private int bricksDestroyed;

    public int levelExp;
    public int brickExp;
    public int pUpExp;
    public int finalLevelExp;
    public int extraLevelExp;
    private LoseCollider loseCollider;

    public int brickNumber;
    /// <summary>
    /// Reference score for stars: reaching it earns 3 stars, and reaching 80% of it earns 2.
    /// </summary>
    private float expPromedio;
    /// <summary>
    /// Downward velocity given to every power-up that InstantiatePUP spawns.
    /// </summary>
    private Vector2 PUpVelocity = new Vector2(0, -4);
    public int levelStars;
    private bool winSound;
    private int levelNumber;
    private AudioCentral AudioCentr;
    private int advLevel10 = 0;
    /// <summary>
    /// Set when the power-up spawner is scheduled, so that Update schedules it only once;
    /// CancelInstatiatePUP clears it.
    /// </summary>
    private bool PUPActive = false;
    private Vector3 pUPPos;
    private Vector3 pUPPos1;

    /// <summary>
    /// Lets the body of Win run once, since Update keeps calling Win every frame while no bricks
    /// remain.
    /// </summary>
    private bool levelWin;

    public bool isLevelLoaded = true;

    private int extraLevelExpCounter;
    private int levelExpCounter;

    /// <summary>
    /// Running total shown in levelScoreText while PreWinScreen adds the bonus for each life.
    /// </summary>
    private int displayedLevelExp;

    /// <summary>
    /// Set by Win when this run beats the stored level score; it gates the new high score effects
    /// in PreWinScreen.
    /// </summary>
    private bool highScore;
    private dbControl dbControl;

    /// <summary>
    /// Once true, Update stops rewriting levelExp and levelScoreText and leaves them to the win
    /// sequence.
    /// </summary>
    public bool levelFinished;

    // Power-Ups
    public GameObject bPaddle;
    public GameObject mField;
    public GameObject mBall;
    public GameObject gun;
    public GameObject fireball;
    public GameObject loseLife;
    public GameObject speed;
    public GameObject rocket;

    // IN GAME UI
    public Text levelScoreText;
    public Text highLevelScoreText;
    public Text highScoreText;
    public Text levelNumberText;
    public Text newHighScore;
    private PlayParticle playParticle;

    // Win Screen
    public Text wlevelScoreText;
    public Text whighLevelScoreText;
    public Text whighScoreText;
    public Text wextraLevelExp;
    public Text wfinalLevelExp;

    private bool star1 = false;
    private bool star2 = false;
    private bool star3 = false;

    // Use this for initialization
    void Start () {

        // Only scenes whose names start with Level_ record themselves here; LevelSelectManager
        // uses the value to open on the page of the last played level.
        if (SceneManager.GetActiveScene().name.StartsWith("Level_"))
        {
            GameControl.control.lastLevelPlayed = SceneManager.GetActiveScene().buildIndex - 1;
        }

        loadSceneNumber = 0;

        dbControl = FindObjectOfType<dbControl>();
        playParticle = FindObjectOfType<PlayParticle>();


        totalNumberBricks = GameObject.FindGameObjectsWithTag("Breakable").Length;
        paddle = FindObjectOfType<Paddle>();
        loseCollider = FindObjectOfType<LoseCollider>();
        // The reference score scales with the brick count: 40 bricks give 40*5 + 40*0.14*50 + 600
        // = 200 + 280 + 600 = 1080.
        expPromedio = totalNumberBricks * 5 + totalNumberBricks * 0.14f * 50 + 600;
        // Zero-based index into GameControl's per-level arrays, so the first level sits at build
        // index 2; scenes at index 0 or 1 get a negative value, and Update skips them.
        levelNumber = SceneManager.GetActiveScene().buildIndex - 2;
        int levelNumber1 = levelNumber + 1;
        AudioCentr = FindObjectOfType<AudioCentral>();
        advLevel10 = 0;
        PUPActive = false;

        fbScript = FindObjectOfType<FBScript>();

        if (GoogleMobileAdsManager.Instance != null)
        {
            GoogleMobileAdsManager.Instance.HideBanner();
        }

        // Time.timeScale is global and survives scene loads, so a scene left paused would start
        // frozen without this reset.
        Unpause();

        // Each scene start past build index 1 counts toward the ad threshold, capped at 5; the
        // loaders show an interstitial and reset the counter to 0 once it reaches 5.
        if (SceneManager.GetActiveScene().buildIndex > 1)
        { 
            if (GameControl.control.advertisementCounter < 5)
            {
                GameControl.control.advertisementCounter++;
            }
            else if (GameControl.control.advertisementCounter >= 5)
            {
                GameControl.control.advertisementCounter = 5;
            }
        }

        // Only regular levels fill the HUD, and levelsExp[levelNumber] requires levelNumber to lie
        // inside the array.
        if (SceneManager.GetActiveScene().buildIndex > 1)
        {
            if (SceneManager.GetActiveScene().name != "LevelEditor")
            {
                if (SceneManager.GetActiveScene().name != "CustomLevel")
                {
                    highScoreText.text = GameControl.control.accumulatedExperience.ToString();
                    levelNumberText.text = levelNumber1.ToString();
                    highLevelScoreText.text = GameControl.control.levelsExp[levelNumber].ToString();
                }
            }
        }
        rocketManager = FindObjectOfType<RocketManager>();
    }

    // Update is called once per frame
    void Update () {
        // A negative levelNumber means a menu scene, so no brick tracking happens.
        if (levelNumber >= 0)
        {
            // The remaining count includes bricks tagged isMultiColorBrick, which the Start count
            // leaves out.
            brickNumber = GameObject.FindGameObjectsWithTag("Breakable").Length + GameObject.FindGameObjectsWithTag("isMultiColorBrick").Length;
            bricksDestroyed = (totalNumberBricks - brickNumber);
            if (levelFinished != true)
            {
                // Recomputed every frame until the level is finished, so PreWinScreen starts its
                // display from the final brick and power-up total.
                levelExp = brickExp + pUpExp;
                levelScoreText.text = levelExp.ToString();
            }
            // A win needs zero bricks, a loaded level and a scene other than LevelEditor or
            // CustomLevel; returning skips the spawner check for that frame.
            if (brickNumber == 0 && (isLevelLoaded == true))
            {
                if (SceneManager.GetActiveScene().name != "LevelEditor")
                {
                    if (SceneManager.GetActiveScene().name != "CustomLevel")
                    {
                        Win();
                        return;
                    }
                }
            }
            // With five or fewer bricks left and paddle.started true, power-ups drop 2 s later and
            // every 10 s after that; the flag keeps InvokeRepeating from stacking a new schedule
            // each frame.
            if ((brickNumber <= 5) && (PUPActive == false) && (paddle.started == true))
            {
                InvokeRepeating("InstantiatePUP", 2f, 10f);
                PUPActive = true;
            }
        }
    }

    /// <summary>
    /// The LevelSelect scene always loads at once and leaves the ad counter alone. Other scenes,
    /// once the counter is 5, load asynchronously behind an interstitial and reset the counter to
    /// 0. If no interstitial is ready, the counter stays at 5 and is saved, so the next load tries
    /// again.
    /// </summary>
    public void LoadLevel(string name){
        AudioCentr.PlaySound("ButtonClick");
        if (name == "LevelSelect")
        {
            SceneManager.LoadScene(name);
        }
        else if (GameControl.control.advertisementCounter >= 5)
        {
            if (GoogleMobileAdsManager.Instance.isInterstitialReady)
            {
                loadSceneName = name;
                SceneManager.LoadSceneAsync(name);
                GoogleMobileAdsManager.Instance.ShowInterstitial();
                GameControl.control.advertisementCounter = 0;
                GameControl.control.Save();
            }
            else
            {
                GameControl.control.advertisementCounter = 5;
                GameControl.control.Save();
                SceneManager.LoadScene(name);
            }
        }
        else
        {
            SceneManager.LoadScene(name);
        }
    }
    public void QuitRequest()
    {
        AudioCentr.PlaySound("ButtonClick");
        Application.Quit();
    }
    /// <summary>
    /// Loads the next build index under the same ad rule as LoadLevel.
    /// </summary>
    public void LoadNextLevel()
    {
        AudioCentr.PlaySound("ButtonClick");
        loadSceneNumber = SceneManager.GetActiveScene().buildIndex + 1;
        if (GameControl.control.advertisementCounter >= 5)
        {
            if (GoogleMobileAdsManager.Instance.isInterstitialReady)
            {
                SceneManager.LoadSceneAsync(loadSceneNumber);
                GoogleMobileAdsManager.Instance.ShowInterstitial();
                GameControl.control.advertisementCounter = 0;
                GameControl.control.Save();
            }
            else
            {
                GameControl.control.advertisementCounter = 5;
                GameControl.control.Save();
                SceneManager.LoadScene(loadSceneNumber);
            }
        }
        else
        {
            SceneManager.LoadScene(loadSceneNumber);
        }
    }
    public void ReplayLevel()
    {
        // The static brick count outlives the scene, so it is set to zero before the same scene
        // loads again.
        Brick.breakableCount = 0;

        AudioCentr.PlaySound("ButtonClick");
        loadSceneNumber = SceneManager.GetActiveScene().buildIndex;
        if (GameControl.control.advertisementCounter >= 5)
        {
            if (GoogleMobileAdsManager.Instance.isInterstitialReady)
            {
                SceneManager.LoadSceneAsync(loadSceneNumber);
                GoogleMobileAdsManager.Instance.ShowInterstitial();
                GameControl.control.advertisementCounter = 0;
                GameControl.control.Save();
            }
            else
            {
                GameControl.control.advertisementCounter = 5;
                GameControl.control.Save();
                // On this path, with the counter at 5 and no ad ready, a LevelEditor scene is not
                // reloaded.
                if (SceneManager.GetActiveScene().name != "LevelEditor")
                {
                    SceneManager.LoadScene(loadSceneNumber);
                }
            }
        }
        else
        {
            SceneManager.LoadScene(loadSceneNumber);
        }
    }
    public void ShowOptionsPanel()
    {
        AudioCentr.PlaySound("ButtonClick");
        optionsPanel.SetActive(true);
    }
    public void HideOptionsPanel()
    {
        AudioCentr.PlaySound("ButtonClick");
        optionsPanel.SetActive(false);
    }
    public void ShowMenu()
    {
        menuPanel.SetActive(true);
    }
    public void HideMenu()
    {
        menuPanel.SetActive(false);
    }
    public void ShowLevelSelect()
    {
        levelSelect.SetActive(true);
    }
    public void HideLevelSelect()
    {
        levelSelect.SetActive(false);
    }
    public void ShowWinScreen()
    {
        // The total shown is the brick and power-up score plus the life bonus that Win set.
        wfinalLevelExp.text = (levelExp + extraLevelExp).ToString();
        winScreen.SetActive(true);
        // dbControl.CenterScores runs 0.05 s after the panel is activated, not within the same
        // call.
        Invoke("CenterSc", 0.05f);
    }
    public void HideWinScreen()
    {
        winScreen.SetActive(false);
    }
    public void ShowLoseScreen()
    {
        GoogleMobileAdsManager.Instance.RequestBanner();
        loseScreen.SetActive(true);
        AudioCentr.PlaySound("LoseLevel");
        Pause();
    }
    public void HideLoseScreen()
    {
        loseScreen.SetActive(false);
    }
    public void ShowLevelScreen()
    {
        levelScreen.SetActive(true);
    }
    public void HideLevelScreen()
    {
        levelScreen.SetActive(false);
    }
    public void ShowPauseMenu()
    {
        AudioCentr.PlaySound("ButtonClick");
        Pause();
        pauseMenu.SetActive(true);
        GoogleMobileAdsManager.Instance.RequestBanner();
    }
    public void HidePauseMenu()
    {
        AudioCentr.PlaySound("ButtonClick");
        pauseMenu.SetActive(false);
        GoogleMobileAdsManager.Instance.HideBanner();
        Unpause();
    }
    public void HidePreLevelScreen()
    {
        AudioCentr.PlaySound("ButtonClick");
        preLevelScreen.SetActive(false);
        Unpause();
    }
    public void ShowAddRocketMenu()
    {
        AudioCentr.PlaySound("ButtonClick");
        Pause();
        GoogleMobileAdsManager.Instance.RequestBanner();
        addRocketMenu.SetActive(true);
    }
    public void HideAddRocketMenu()
    {
        AudioCentr.PlaySound("ButtonClick");
        addRocketMenu.SetActive(false);
        GoogleMobileAdsManager.Instance.HideBanner();
        Unpause();
        // Refreshes the rocket counter from GameControl when the menu closes.
        rocketManager.RocketsText.text = GameControl.control.Rockets.ToString();
    }
    public void ShowAcceptRewardMenu()
    {
        acceptRewardMenu.SetActive(true);
        Pause();
    }
    public void HideAcceptRewardMenu()
    {
        AudioCentr.PlaySound("ButtonClick");
        acceptRewardMenu.SetActive(false);
        Unpause();
    }
    /// <summary>
    /// A timeScale of 0 also freezes physics and the WaitForSeconds waits; Pause needs a Paddle in
    /// the scene, while Unpause checks for one first.
    /// </summary>
    public void Pause()
    {
        Time.timeScale = 0f;
        FindObjectOfType<Paddle>().paused = true;
    }
    public void Unpause()
    {
        if (FindObjectOfType<Paddle>() != null)
        {
            FindObjectOfType<Paddle>().paused = false;
        }
        Time.timeScale = 1f;
    }

    public void ShowAd()
    {
    }

    void InstantiatePUP()
    {
        // Integer Random.Range excludes its upper bound, so the spawn x runs from -4 to 4 at
        // height 12, or from -7 to 7 at height 15 when paddle.level16 is set.
        if (paddle.level16 == false)
        {
            int i = Random.Range(-4, 5);
            pUPPos1 = new Vector3(i, 12f, 0);
        }
        else
        {
            int j = Random.Range(-7, 8);
            pUPPos1 = new Vector3(j, 15f, 0);
        }
        pUPPos = pUPPos1;
        AudioCentr.PlaySound("PowerUpDrop");
        // k runs from 1 to 6 with equal odds, and each value picks exactly one prefab in the
        // chain: 1 bPaddle, 2 mField, 3 mBall, 4 gun, 5 loseLife, 6 rocket.
        int k = Random.Range(1, 7);
        
        if (k <= 1)
        {
            GameObject bpaddleUP = Object.Instantiate(bPaddle, pUPPos, Quaternion.identity);
            bpaddleUP.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            // Spawned power-ups are tagged NoExp, one of the tags that DestroyBallsAndPUps clears
            // on a win.
            bpaddleUP.tag = "NoExp";
        }
        else if (k <= 2)
        {
            GameObject magnetField = Object.Instantiate(mField, pUPPos, Quaternion.identity);
            magnetField.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            magnetField.tag = "NoExp";
        }
        else if (k <= 3)
        {
            GameObject magnetBall = Object.Instantiate(mBall, pUPPos, Quaternion.identity);
            magnetBall.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            magnetBall.tag = "NoExp";
        }
        else if (k <= 4)
        {
            GameObject pPGun = Object.Instantiate(gun, pUPPos, Quaternion.identity);
            pPGun.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            pPGun.tag = "NoExp";
        }
        else if (k <= 5)
        {
            GameObject loseL = Object.Instantiate(loseLife, pUPPos, Quaternion.identity);
            loseL.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            loseL.tag = "NoExp";
        }
        else if(k <= 6)
        {
            GameObject roc = Object.Instantiate(rocket, pUPPos, Quaternion.identity);
            roc.GetComponent<Rigidbody2D>().velocity = PUpVelocity;
            roc.tag = "NoExp";
        }
    }
    public void CancelInstatiatePUP()
    {
        // Clearing the flag lets Update schedule the spawner again if its conditions still hold.
        CancelInvoke("InstantiatePUP");
        PUPActive = false;
    }

    IEnumerator WaitForSetScore()
    {
        // Yields one frame at a time until fbScript reports setScoreOK.
        while (fbScript.setScoreOK == false)
        {
            yield return null;
        }
    }
    private void Win()
    {
        if (levelWin == false)
        {
            if (winSound == false)
            {
                AudioCentr.PlaySound("WinLevel");
                winSound = true;
            }

            // Each remaining life is worth 300: levelExp 900 with 2 lives gives extraLevelExp 600
            // and finalLevelExp 1500.
            extraLevelExp = loseCollider.lives * 300;
            finalLevelExp = levelExp + extraLevelExp;

            // After a win, wonLevelsSaved equals this scene's build index, and it only ever grows,
            // so replaying an earlier level never lowers it.
            if (GameControl.control.wonLevelsSaved < levelNumber + 2)
            {
                GameControl.control.wonLevelsSaved = levelNumber + 2;
                GameControl.control.Save();
            }
            // The stored score only rises, and highScore records that this run replaced it.
            if (GameControl.control.levelsExp[levelNumber] < finalLevelExp)
            {
                GameControl.control.levelsExp[levelNumber] = finalLevelExp;
                GameControl.control.Save();
                highScore = true;
            }
            // With expPromedio 1080, a score of 1500 gives 3 stars, 900 gives 2 because it is at
            // least 864, and 800 gives 1.
            if (finalLevelExp >= expPromedio * 1f)
            {
                levelStars = 3;
            }
            else if (finalLevelExp >= expPromedio * 0.8f)
            {
                levelStars = 2;
            }
            else
            {
                levelStars = 1;
            }
            // Stars are saved only when they beat the stored count.
            if (GameControl.control.levelsStarsSaved[levelNumber] < levelStars)
            {
                GameControl.control.levelsStarsSaved[levelNumber] = levelStars;
                GameControl.control.Save();
            }
            loseCollider.DestroyMonsters();
            paddle.CancelPUps();
            DestroyBallsAndPUps();
            CancelInstatiatePUP();

            // Set before PreWinScreen starts, so that Update no longer overwrites levelScoreText
            // during the animated bonus.
            levelFinished = true;
            StartCoroutine("PreWinScreen");
            GoogleMobileAdsManager.Instance.RequestBanner();
            levelWin = true;

            if (FacebookManager.Instance.isLoggedIn)
            {
                // Equality means this run's score is the one now stored, whether as a new best or
                // a tie; otherwise the friends list is fetched instead.
                if (GameControl.control.levelsExp[levelNumber] == finalLevelExp)
                {
                    dbControl.SaveAfterWin();
                }
                else
                {
                    fbScript.GetUserFriends();
                }
            }

        }
    }
    IEnumerator PreWinScreen()
    {
        yield return new WaitForSeconds(1f);
        float duration = 3.5f;
        displayedLevelExp = levelExp;
        // Each remaining life, taken from lifes[1] and then lifes[0], is hidden behind a particle
        // and adds 300 to the displayed score.
        for (int i = 0; i < loseCollider.lives; i++)
        {
            yield return new WaitForSeconds(0.25f);
            playParticle.Play(loseCollider.lifes[1 - i].transform.position);
            loseCollider.lifes[1 - i].enabled = false;
            AudioCentr.PlaySound("PowerUpPick");
            displayedLevelExp += 300;
            levelScoreText.text = displayedLevelExp.ToString();
            yield return new WaitForSeconds(0.75f);
            yield return null;
        }
        yield return new WaitForSeconds(0.25f);

        // StarManager runs alongside the score count-up that follows.
        StartCoroutine("StarManager");

        PWSExp.gameObject.SetActive(true);
        float timer = 0f;
        // PWSExp counts from 0 toward finalLevelExp over 3.5 s; progress stays below 1, so the
        // exact final value is set after the loop.
        while (timer < duration)
        {
            float progress = timer / duration;
            levelExpCounter = (int)Mathf.Lerp(0, finalLevelExp, progress);
            AudioCentr.PlaySound("ButtonClick");
            PWSExp.text = levelExpCounter.ToString();
            yield return null;
            timer += Time.deltaTime;
        }
        PWSExp.text = finalLevelExp.ToString();
        playParticle.PlayBelow(PWSExp.transform.position);
        // On a new best, the high score texts update, and GameControl.AccumulateExperience runs
        // before the accumulated total is read for display.
        if (highScore == true)
        {
            AudioCentr.PlaySound("NewHighScore");
            newHighScore.gameObject.SetActive(true);
            playParticle.PlayBelow(newHighScore.transform.position);
            highLevelScoreText.text = finalLevelExp.ToString();
            playParticle.PlayBelow(highLevelScoreText.transform.position);
            GameControl.control.AccumulateExperience();
            highScoreText.text = GameControl.control.accumulatedExperience.ToString();
            yield return new WaitForSeconds(1f);
        }

        // The win panel appears 1.5 s after the count-up and any high score effects finish.
        Invoke("ShowWinScreen", 1.5f);
    }

    IEnumerator StarManager()
    {
        yield return new WaitForSeconds(1f);
        PWSStars.gameObject.SetActive(true);
        // Uses the same thresholds as Win, written as strict less-than: below 80% of expPromedio
        // shows one star, below 100% reveals two a second apart, and otherwise three.
        if (finalLevelExp < expPromedio * 0.8f)
        {
            PWSStars.sprite = oneStar;
            playParticle.PlayBelow(new Vector3(-3f, 3.2f, -1f));
            AudioCentr.PlaySound("Star1");
        }
        else if(finalLevelExp < expPromedio * 1f)
        {
            PWSStars.sprite = oneStar;
            playParticle.PlayBelow(new Vector3(-3f, 3.2f, -1f));
            AudioCentr.PlaySound("Star1");
            yield return new WaitForSeconds(1f);
            PWSStars.sprite = twoStars;
            playParticle.PlayBelow(PWSStars.transform.position);
            AudioCentr.PlaySound("Star2");
        }
        else
        {
            PWSStars.sprite = oneStar;
            AudioCentr.PlaySound("Star1");
            playParticle.PlayBelow(new Vector3(-3f, 3.2f, -1f));
            yield return new WaitForSeconds(1f);
            PWSStars.sprite = twoStars;
            AudioCentr.PlaySound("Star2");
            playParticle.PlayBelow(PWSStars.transform.position);
            yield return new WaitForSeconds(1f);
            playParticle.PlayBelow(new Vector3(3f, 3.2f, -1f));
            PWSStars.sprite = threeStars;
            AudioCentr.PlaySound("Star3");
        }
    }

    /// <summary>
    /// Removes every object tagged Ball, PUP or NoExp, so no ball or falling power-up is left after
    /// a win.
    /// </summary>
    public void DestroyBallsAndPUps()
    {
        GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
        foreach (GameObject b in balls)
        {
            Destroy(b);
        }
        GameObject[] pups = GameObject.FindGameObjectsWithTag("PUP");
        foreach (GameObject p in pups)
        {
            Destroy(p);
        }
        GameObject[] normP = GameObject.FindGameObjectsWithTag("NoExp");
        foreach (GameObject n in normP)
        {
            Destroy(n);
        }
    }
    void CenterSc()
    {
        dbControl.CenterScores();
    }
    public void LoadingScreen()
    {
        loadingScreen.gameObject.SetActive(true);
        loadingScreen.enabled = true;
    }
}
