using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LogData : MonoBehaviour {

	private string url = "http://localhost:2475/";

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Posts fixed UserID and Score fields to the log page. The response is awaited, but nothing is
	/// done with it.
	/// </summary>
	public void DoSomething() {
		string myLogURL = url + "LogUserScore.aspx";
		
		WWWForm form = new WWWForm();
		form.AddField("UserID", "47");
		form.AddField("Score", "100");
		
		WWW www = new WWW(myLogURL, form);

		StartCoroutine(WaitForRequest(www));
	}

	IEnumerator WaitForRequest(WWW www)
	{
		yield return www;
		// check for errors
		if (www.error == null)
		{
		}
	}
}
