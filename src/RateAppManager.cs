/*
 * A star-rating panel. SetStars records a choice and enables the rate button. RateNow posts the
 * rating, then either closes the panel or opens the store page first. NoThanks and RateNow both
 * set hasDeclinedRating and save, so Start hides the panel on later runs. RemindLater only closes
 * it, so it can appear again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RateAppManager : MonoBehaviour {

	public GameObject[] starsGameobjects;
	public Sprite starsOnSprite;
	public Sprite starsOffSprite;

	/// <summary>
	/// 10 means no stars chosen yet; SetStars replaces it with the picked count.
	/// </summary>
	public int starsGiven = 10;
	public Button rateNow;
	private string UserID;
	private string db_url = "https://ratings.example/db/";


	// Use this for initialization
	void Start () {
		if (GameControl.control.hasDeclinedRating) {
			gameObject.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void NoThanks() {
		GameControl.control.hasDeclinedRating = true;
		GameControl.control.Save ();
		CloseRateAppManager ();
	}
	public void RemindLater() {
		
		CloseRateAppManager ();
	}

	public void RateNow(){
		if (starsGiven != 10) {
			StartCoroutine (RatePlayerDatabase ());
			// A rating of 1 to 3 closes at once. 4 or 5 opens the store listing first. Any other
			// chosen value leaves the panel open, though the flag below is still saved.
			if (starsGiven >=1 && starsGiven < 4) {
				CloseRateAppManager ();
			} else if (starsGiven == 4 || starsGiven == 5) {
				Application.OpenURL ("market://details?id=YOUR_APP_ID");
				// Closing is delayed one second, after the store link has been opened.
				Invoke ("CloseRateAppManager", 1f);
			}
		} else {
			CloseRateAppManager ();
		}
		GameControl.control.hasDeclinedRating = true;
		GameControl.control.Save ();
	}

	public void SetStars(int stars){
		// All stars are cleared first, so picking a lower rating turns off stars lit earlier.
		// stars must not exceed the array length, or the second loop indexes past it.
		for (int i = 0; i < starsGameobjects.Length; i++) {
			starsGameobjects [i].GetComponent<Image> ().sprite = starsOffSprite;
		}
		for (int i = 0; i < stars; i++) {
			starsGameobjects[i].GetComponent<Image> ().sprite = starsOnSprite;
		}
		starsGiven = stars;
		rateNow.GetComponent<Button> ().interactable = true;

	}

	IEnumerator RatePlayerDatabase(){
		WWWForm form = new WWWForm();
		// UserID is the Facebook user id only when logged in; otherwise the field keeps its
		// current value.
		if (FacebookManager.Instance.isLoggedIn) {
			UserID = Facebook.Unity.AccessToken.CurrentAccessToken.UserId;
		}
		form.AddField ("UserID", UserID);
		form.AddField ("Stars", starsGiven);
		WWW webRequest = new WWW (db_url + "SaveUserRating.php", form);
		yield return webRequest;
		
	}
	public void CloseRateAppManager(){
		gameObject.SetActive (false);
	}
}
