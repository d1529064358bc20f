using UnityEngine;

public class LevelNameHolder : MonoBehaviour
{
    public string LevelName;

	// Use this for initialization
	void Start ()
	{
	    // Keeps this component's game object across scene loads, so LevelName survives.
	    DontDestroyOnLoad(this);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
