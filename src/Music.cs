/*
 * Keeps one music object alive across scene loads and holds the music and sound on/off switches.
 * Each change is mirrored into GameControl.control and saved. MusicOff and SoundOff toggle their
 * setting rather than only turning it off.
 */
using UnityEngine;

public class Music : MonoBehaviour {
    public bool MusicOn;
    public bool SoundOn;
    public AudioClip musicChange;
    public static Music instance;
    public AudioSource aSource;
    // Use this for initialization
    void Start()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        aSource = GetComponent<AudioSource>();
        // Each flag is set to the opposite of the saved value so that the toggles below flip it
        // back, restoring the saved state and applying the matching volume. Example: a saved
        // musicOn of true gives MusicOn false, and MusicOff then sets the volume to 0.2.
        MusicOn = !GameControl.control.musicOn;
        SoundOn = !GameControl.control.soundOn;
        MusicOff();
        SoundOff();
    }

    // Update is called once per frame
    void Update () {
		
	}
    public void MusicOff()
    {
        if(MusicOn)
        {
            aSource.volume = 0f;
            MusicOn = false;
            GameControl.control.musicOn = false;
            GameControl.control.Save();
        }
        else
        {
            aSource.volume = 0.2f;
            MusicOn = true;
            GameControl.control.musicOn = true;
            GameControl.control.Save();
        }
    }
    public void SoundOff()
    {
        if(SoundOn)
        {
            SoundOn = false;
            GameControl.control.soundOn = false;
            GameControl.control.Save();
        }
        else
        {
            SoundOn = true;
            GameControl.control.soundOn = true;
            GameControl.control.Save();
        }
    }

    public void FastMusic()
    {
        aSource.PlayOneShot(musicChange, 1f);
        aSource.pitch = 1.25f;
    }

    public void SlowMusic()
    {
        aSource.PlayOneShot(musicChange, 1f);
        aSource.pitch = 1f;
    }
}
