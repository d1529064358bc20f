using UnityEngine;
using UnityEngine.UI;

public class RewardedVideoManager : MonoBehaviour
{
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// This relies on the ad manager singleton already existing when the button is pressed.
    /// </summary>
    public void PlayRewardedVideo()
    {
        GoogleMobileAdsManager.Instance.ShowRewardBasedVideo();
    }
}
