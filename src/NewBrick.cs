using UnityEngine;

/// <summary>
/// A component with no behaviour yet.
/// </summary>
public class NewBrick : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
