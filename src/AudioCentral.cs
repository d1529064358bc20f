/*
 * Plays sounds and tracks brick-destruction chains. PlaySound maps fixed name strings to clips on
 * a single AudioSource and plays them only while GameControl.control.soundOn is set; unknown names
 * do nothing. Each "BrickDestroyed" request extends a chain that lights one rainbow bar image per
 * brick and, after twelve, turns on rainbow mode on the paddle and raises the music pitch. A
 * delayed RestartCounter ends the chain two seconds after the last destroyed brick. Start looks up
 * the Paddle and Music objects that the chain drives.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioCentral : MonoBehaviour
{
    /// <summary>
    /// Step in the current chain, from 0 to 12; it indexes both BrickDestroyed and rainbowBar.
    /// </summary>
    private int numberBrickDestroyed;
    /// <summary>
    /// Set once a chain passes twelve bricks; Brick reads it to give double experience.
    /// </summary>
    public bool rainbowMode;
    private Paddle paddle;
    public Image[] rainbowBar;
    private AudioSource aSource;
    private Music music;
    public AudioClip PowerUpPick, GunShot, RocketShot, RocketExplosion, WinLevel, LoseLevel, LoseLife, StartNewLevel, ButtonClick,
    PaddleBounce, BallHitWall, Star1, Star2, Star3, newHighScore, UnbreakableBrick, PowerUpDrop;


    /// <summary>
    /// Indexed by numberBrickDestroyed, which reaches 12, so the array needs at least 13 clips.
    /// </summary>
    public AudioClip[] BrickDestroyed;

    // Use this for initialization
    void Start()
    {
        aSource = GetComponent<AudioSource>();
        rainbowMode = false;
        paddle = FindObjectOfType<Paddle>();
        music = FindObjectOfType<Music>();
        PlaySound("StartNewLevel");
    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Matches names exactly and case-sensitively; the unbreakable-brick clip is keyed
    /// "UnbreakableBrickSound", not the field name.
    /// </summary>
    public void PlaySound(string name)
    {
        if (name == "NewHighScore")
        {
            if (GameControl.control.soundOn)
            {
                aSource.PlayOneShot(newHighScore);
            }
        }

        else if (name == "PowerUpPick")
        {
            if (GameControl.control.soundOn)
            {
                aSource.PlayOneShot(PowerUpPick, 0.5f);
            }
        }

        else if (name == "GunShot")
        {
            if (GameControl.control.soundOn)
            {
                aSource.PlayOneShot(GunShot, 0.4f);
            }
        }

        else if (name == "RocketShot")
        {
            if (GameControl.control.soundOn)
            {
                aSource.PlayOneShot(RocketShot);
            }
        }

        else if (name == "RocketExplosion")
        {
            if (GameControl.control.soundOn)
            {
                aSource.PlayOneShot(RocketExplosion);
            }
        }

        else if (name == "WinLevel")
        {
            if (GameControl.control.soundOn)
            {
                aSource.PlayOneShot(WinLevel);
            }
        }

        else if (name == "LoseLevel")
        {
            if (GameControl.control.soundOn)
            {
                aSource.PlayOneShot(LoseLevel);
            }
        }

        else if (name == "LoseLife")
        {
            if (GameControl.control.soundOn)
            {
                aSource.PlayOneShot(LoseLife, 0.4f);
            }
        }

        else if (name == "StartNewLevel")
        {
            if (GameControl.control.soundOn)
            {
                aSource.PlayOneShot(StartNewLevel);
            }
        }

        else if (name == "ButtonClick")
        {
            if (GameControl.control.soundOn)
            {
                aSource.PlayOneShot(ButtonClick);
            }
        }

        else if (name == "PaddleBounce")
        {
            if (GameControl.control.soundOn)
            {
                aSource.PlayOneShot(PaddleBounce, 0.4f);
            }
        }

        else if (name == "PowerUpDrop")
        {
            if (GameControl.control.soundOn)
            {
                aSource.PlayOneShot(PowerUpDrop);
            }
        }

        else if (name == "BallHitWall")
        {
            if (GameControl.control.soundOn)
            {
                aSource.PlayOneShot(BallHitWall);
            }
        }

        else if (name == "Star1")
        {
            if (GameControl.control.soundOn)
            {
                aSource.PlayOneShot(Star1);
            }
        }

        else if (name == "Star2")
        {
            if (GameControl.control.soundOn)
            {
                aSource.PlayOneShot(Star2);
            }
        }

        else if (name == "Star3")
        {
            if (GameControl.control.soundOn)
            {
                aSource.PlayOneShot(Star3);
            }
        }

        else if (name == "UnbreakableBrickSound")
        {
            if (GameControl.control.soundOn)
            {
                aSource.PlayOneShot(UnbreakableBrick);
            }
        }

        else if (name == "BrickDestroyed")
        {
            //Detiene el contador de destruccion
            CancelInvoke("RestartCounter");

            //Sonido de destruccion depende cual se ha destruido
            if (GameControl.control.soundOn)
            {
                // Plays the clip for the current step before advancing, so the first brick uses
                // clip 0 and every brick after the twelfth uses clip 12; muting skips the sound
                // but the chain still advances.
                aSource.PlayOneShot(BrickDestroyed[numberBrickDestroyed]);
            }


            //Activa barra de colores
            if (numberBrickDestroyed < 12)
            {
                // Bricks 1 to 12 of a chain light bar images 0 to 11, so rainbowBar needs at least
                // 12 images.
                rainbowBar[numberBrickDestroyed].enabled = true;
                numberBrickDestroyed++;
            }
            //Activa el modo arcoiris
            else
            {
                // Reached on the 13th and every later brick of a chain; the count stays at 12, and
                // RainbowModeOn and the 1.2 pitch are applied again each time.
                numberBrickDestroyed = 12;
                rainbowMode = true;
                paddle.RainbowModeOn();
                music.aSource.pitch = 1.2f;
            }
            //cuenta de 2 segundos del destructor
            Invoke("RestartCounter", 2.0f);
        }
    }

    /// <summary>
    /// Runs two seconds after the last "BrickDestroyed" request, because each request cancels the
    /// pending Invoke first. It clears the chain, hides all bars, turns paddle rainbow mode off and
    /// restores pitch 1.0, even if rainbow mode was never reached.
    /// </summary>
    public void RestartCounter()
    {
        numberBrickDestroyed = 0;
        rainbowMode = false;

        foreach (Image image in rainbowBar) { image.enabled = false; }
        paddle.RainbowModeOff();
        music.aSource.pitch = 1.0f;
    }
}
