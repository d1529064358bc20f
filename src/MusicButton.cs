using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the music and sound icons in step with the Music component's flags.
/// </summary>
public class MusicButton : MonoBehaviour
{
    private Music musicPlayer;
    
    public Sprite musicOnSprite;
    public Sprite musicOffSprite;
    public Sprite soundOnSprite;
    public Sprite soundOffSprite;
    
    public Image currentMusicSprite;
    public Image currentSoundSprite;
    
	void Start () {
	    musicPlayer = FindObjectOfType<Music>();
        
        StartCoroutine(CheckMusicAndSound());
	}
	
	// Update is called once per frame
    void Update () {
    }


    IEnumerator CheckMusicAndSound()
    {
        // Waiting for the frame's end lets other Start methods run first, so Music's state has
        // settled, and a scene's own copy has left the kept one, before the icons are picked.
        yield return new WaitForEndOfFrame();
        musicPlayer = Music.instance;

        if (musicPlayer.MusicOn)
        {
            currentMusicSprite.sprite = musicOnSprite;
        }
        else
        {
            currentMusicSprite.sprite = musicOffSprite;
        }

        if (musicPlayer.SoundOn)
        {
            currentSoundSprite.sprite = soundOnSprite;
        }
        else
        {
            currentSoundSprite.sprite = soundOffSprite;
        }
    }
    public void MusicOff()
    {
        // The icon follows the state read back after the call rather than an assumed toggle.
        musicPlayer.MusicOff();
        if (musicPlayer.MusicOn)
        {
            currentMusicSprite.sprite = musicOnSprite;
        }
        else
        {
            currentMusicSprite.sprite = musicOffSprite;
        }
    }

    public void SoundOff()
    {
        musicPlayer.SoundOff();
        if (musicPlayer.SoundOn)
        {
            currentSoundSprite.sprite = soundOnSprite;
        }
        else
        {
            currentSoundSprite.sprite = soundOffSprite;
        }
    }
}
