using UnityEngine;

/// <summary>
/// Keeps a single instance alive across scene loads.
/// </summary>
public class MusicPlayer : MonoBehaviour {
    private static MusicPlayer instance = null;
	// Use this for initialization
	void Awake () {
        // Awake runs before Start, so a duplicate is removed before it can play.
        if (instance != null)
        {
            Destroy(gameObject);

        }
        else
        {
            instance = this;
            GameObject.DontDestroyOnLoad(gameObject);
        }
    }
	
	// Update is called once per frame
	void Update () {
		
	}
}
