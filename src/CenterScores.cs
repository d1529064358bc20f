using UnityEngine.UI;
using UnityEngine;

public class CenterScores : MonoBehaviour {
	ScrollRect scrollRect;
	public GameObject scrollView;
	public float moveScroll;
	// Use this for initialization
	void Start () {
		// Overrides any Inspector value for moveScroll at start.
		moveScroll = 0.5f;
		scrollRect = gameObject.GetComponent<ScrollRect>();

	}
	
	// Update is called once per frame
	void Update () {
	}
}
