using UnityEngine.UI;
using UnityEngine;

public class CenterUserAvatar : MonoBehaviour {
	private ScrollRect scroll;
	public float scrollValue = 0.75f;

	// Use this for initialization
	void Start () {
		scroll = GetComponent<ScrollRect>();
	}
	
	// Update is called once per frame
	void Update () {
		// Set every frame, so any drag is undone on the next frame.
		scroll.horizontalNormalizedPosition = scrollValue;
	}
}
