/*
 * Asks the shared ads manager for the level editor banner on start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AdmobLevelEditor : MonoBehaviour {

	void Start()
	{
		GoogleMobileAdsManager.Instance.RequestBannerLevelEditor();
	}
}
