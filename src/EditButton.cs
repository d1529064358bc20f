using UnityEngine;
using UnityEngine.SceneManagement;

public class EditButton : MonoBehaviour {
	GameObject Editor;
	GameObject Level;
	PlayTestLevel playTestLevel;
	// Use this for initialization
	void Start () {
		// A PlayTestLevel must be in the scene when this starts, or Edit fails.
		playTestLevel = FindObjectOfType<PlayTestLevel>();		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Edit()
	{
		playTestLevel.Edit();
	}
}
