/*
 * Each time this component wakes, it raises the saved advertisement counter and shows an
 * interstitial ad on every third wake, saving the counter after each change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class AdLauncher : MonoBehaviour {

	private void Awake()
	{
		int newVal = GameControl.control.advertisementCounter +1;
		
		if(newVal >= 3){
			if (GoogleMobileAdsManager.Instance.isInterstitialReady)
			{
				GoogleMobileAdsManager.Instance.ShowInterstitial();
				GameControl.control.advertisementCounter = 0;
				GameControl.control.Save();
			}
			else 
			{
				// Holds the counter at 2 so the next wake tries the ad again.
				GameControl.control.advertisementCounter = 2;
				GameControl.control.Save();
			}

		}
		else
		{
			GameControl.control.advertisementCounter = newVal;
			GameControl.control.Save();
			
		}	
	}

}
