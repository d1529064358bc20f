/*
 * Keeps the player's progress in step with a remote score service through form posts, and builds a
 * friends leaderboard from its replies. SavePlayerData and SaveAfterWin copy the user ID, name,
 * score, rockets and levels won from GameControl into fields, and the coroutines they start read
 * those fields. The save chain runs SavePlayerD, LoadPlayerD and LevelsW in turn, each starting
 * the next once its reply arrives. Server values are merged into GameControl only where they are
 * higher. HandleScoreList turns a reply into sorted score entries with avatars and a scroll
 * position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;

public class dbControl : MonoBehaviour
{
	private FBScript fbScript;
	private float horizontalPosition;
	private bool moreThanThreeScores;

	public Sprite smileyFace;

	private int previousPlayerPosition;

	private string UserID;
	private string Name;
	private int LevelsWon;
	private int TotalScore;
	private int Rockets;
	private int UserPosition;

	public GameObject scoreEntryPanel;
	public GameObject scoreScrollList;
	public ScrollRect scrollRect;
	public bool loadingMenuIsActive;
	public GameObject loadingMenu;

	private string db_url = "https://scores-host.example/gamedb/";

	/// <summary>
	/// HandleScoreList posts each entry that is not the empty string, and loads an avatar only for
	/// friends whose ID is listed here.
	/// </summary>
	public string[] userids = new string[500];
	public Image[] userpics = new Image[500];
	List<FbFriend> fbFriends = new List<FbFriend>();

	private void Awake()
	{
		fbScript = FindObjectOfType<FBScript>();
	}

	/// <summary>
	/// Refreshes experience and fills the fields that the coroutine chain posts, so it must run
	/// before SavePlayerD.
	/// </summary>
	public void SavePlayerData()
	{
		GameControl.control.AccumulateExperience();

		UserID = Facebook.Unity.AccessToken.CurrentAccessToken.UserId;
		Name = FacebookManager.Instance.FBName;
		LevelsWon = GameControl.control.wonLevelsSaved;
		TotalScore = GameControl.control.accumulatedExperience;
		Rockets = GameControl.control.Rockets;

		StartCoroutine(SavePlayerD());
	}

	IEnumerator SavePlayerD()
	{
		WWWForm form = new WWWForm();

		form.AddField("UserID", UserID);
		form.AddField("Name", Name);
		form.AddField("TotalScore", TotalScore);
		form.AddField("Rockets", Rockets);		
		form.AddField("LevelsWon", LevelsWon);
		// Only levels with a value above zero are appended to the array fields, so the server
		// receives the values without their level indexes.
		for (int i = 0; i < GameControl.control.levelsStarsSaved.Length; i++)
		{
			if (GameControl.control.levelsStarsSaved[i] > 0)
			{
				form.AddField("LevelsStars[]", GameControl.control.levelsStarsSaved[i]);
			}
		}
		for (int i = 0; i < GameControl.control.levelsExp.Length; i++)
		{
			if (GameControl.control.levelsExp[i] > 0)
			{
				form.AddField("LevelsExp[]", GameControl.control.levelsExp[i]);
			}
		}

		WWW webRequest = new WWW(db_url + "SavePlayerData.php", form);
		yield return webRequest;

		// The load step starts whether or not the save request succeeded.
		StartCoroutine(LoadPlayerD());
	}

	IEnumerator LoadPlayerD()
	{
		WWWForm form = new WWWForm();
		form.AddField("UserID", UserID);
		form.AddField("TotalScore", TotalScore);

		WWW webRequest = new WWW(db_url + "LoadPlayerData.php", form);

		yield return webRequest;

		// The reply is read as three dot-separated parts: the total score after one leading
		// character, then comma-separated level experience, then comma-separated level stars.
		string[] dividoEcho = webRequest.text.Split('.');
		// A failed request or a reply without its three parts merges nothing; the levels won are checked all the same.
		if (webRequest.error != null || dividoEcho.Length < 3 || dividoEcho[0].Length < 2)
		{
			StartCoroutine("LevelsW");
			yield break;
		}
		string temporal = dividoEcho[0];
		// The leading character is skipped; a failed parse leaves TotalScore at 0.
		System.Int32.TryParse(temporal.Substring(1), out TotalScore);
		string[] tempLevelsExp = dividoEcho[1].Split(',');
		int value;
		// Server values only raise local ones: local experience {7, 2, 4} and the reply 5,0,9 give
		// {7, 2, 9}, and entries that do not parse are ignored.
		for (int i = 0; i < tempLevelsExp.Length; i++)
		{
			if (System.Int32.TryParse(tempLevelsExp[i], out value) && value > GameControl.control.levelsExp[i])
			{
				GameControl.control.levelsExp[i] = value;
			}
		}
		string[] tempLevelsStars = dividoEcho[2].Split(',');
		for (int i = 0; i < tempLevelsStars.Length; i++)
		{
			if (System.Int32.TryParse(tempLevelsStars[i], out value) && value > GameControl.control.levelsStarsSaved[i])
			{
				GameControl.control.levelsStarsSaved[i] = value;
			}
		}

		// LevelsW runs on success as well as on the early exit above, so in scene 0 the loading
		// menu is hidden either way.
		StartCoroutine("LevelsW");
	}

	IEnumerator LevelsW()
	{
		WWWForm form = new WWWForm();
		form.AddField("UserID", UserID);

		WWW webRequest = new WWW(db_url + "CheckLevelsWon.php", form);

		yield return webRequest;

		string temporal = webRequest.text;
		int DBLevelsWon;
		// A failed request or a reply without its number changes nothing; the loading menu is hidden all the same.
		if (webRequest.error == null && temporal.Length > 1 && System.Int32.TryParse(temporal.Substring(1), out DBLevelsWon) && DBLevelsWon > GameControl.control.wonLevelsSaved)
		{
			// Only a higher server count is taken, and Save writes it to storage.
			GameControl.control.wonLevelsSaved = DBLevelsWon;
			GameControl.control.Save();
		}

		if (SceneManager.GetActiveScene().buildIndex == 0)
		{
			HideLoadingMenu();
		}
	}

	/// <summary>
	/// Posts the level number, build index minus 1, and the friend IDs. It then reads dot-separated
	/// records with five comma fields: name, total score, level score, user ID and server position.
	/// Scene index 1 ranks by total score; other scenes drop records with an empty level score and
	/// rank by it. Each record becomes a UI entry, and the player's rank in the sorted list sets
	/// the scroll target.
	/// </summary>
	IEnumerator HandleScoreList()
	{
		WWWForm form = new WWWForm();

		int currentLevelNumber = SceneManager.GetActiveScene().buildIndex - 1;
		form.AddField("CurrentLevel", currentLevelNumber);

		for (int i = 0; i < userids.Length; i++)
		{
			if (userids[i] != string.Empty)
			{
				form.AddField("UserID[]", userids[i]);
			}
		}
		WWW webRequest = new WWW(db_url + "HandleScoresList2.php", form);

		yield return webRequest;
		print(webRequest.text);
		string[] divideEcho = webRequest.text.Split('.');
		foreach (string echo in divideEcho)
		{
			if (echo != string.Empty)
			{
				string[] fields = echo.Split(',');

				if (fields[2] == string.Empty && SceneManager.GetActiveScene().buildIndex != 1)
				{
					continue;
				}
				FbFriend newFriend = new FbFriend();
				newFriend.Name = fields[0];
				newFriend.UserID = fields[3];
				// These use Parse, so a malformed number throws and ends the coroutine.
				newFriend.TotalScore = System.Int32.Parse(fields[1]);
				if (SceneManager.GetActiveScene().buildIndex > 1)
                {
					// Level scores are read only outside scene index 1, where the list is ranked
					// by total score.
					newFriend.LevelScore = System.Int32.Parse(fields[2]);
				}
				newFriend.UserPosition = System.Int32.Parse(fields[4]);

				fbFriends.Add(newFriend);
			}
		}
        if (SceneManager.GetActiveScene().buildIndex == 1)
        {
			fbFriends = fbFriends.OrderByDescending(f => f.TotalScore).ToList();
		}
        else
        {
			fbFriends = fbFriends.OrderByDescending(f => f.LevelScore).ToList();
		}

		UserID = Facebook.Unity.AccessToken.CurrentAccessToken.UserId;
		// Rank counts from 1 in sorted order; UserPosition ends as the player's rank, or keeps its
		// earlier value if the player is not in the list.
		int position = 1;
		foreach (var friend in fbFriends)
        {
            if (friend.UserID == UserID)
            {
				UserPosition = position;
            }

			GameObject scoreEntry = Instantiate(scoreEntryPanel);

			// The scroll content grows 240 units wider for each entry.
			scoreScrollList.GetComponent<RectTransform>().sizeDelta += new Vector2(240, 0);

			scoreEntry.transform.parent = scoreScrollList.transform;
			scoreEntry.transform.localScale = new Vector3(1f, 1f, 1f);

			Transform friendNameT = scoreEntry.transform.Find("FriendName");
			Text friendNameTxt = friendNameT.GetComponent<Text>();
			friendNameTxt.text = friend.Name.ToString().ToLower();

			Transform scoreT = scoreEntry.transform.Find("FriendScore");
			Text scoreN = scoreT.GetComponent<Text>();
			if (SceneManager.GetActiveScene().buildIndex != 1)
			{
				scoreN.text = friend.LevelScore.ToString();
			}
			else
			{
				scoreN.text = friend.TotalScore.ToString();
			}

			Transform playerPositionT = scoreEntry.transform.Find("PlayerPosition");
			Text playerPositionN = playerPositionT.GetComponent<Text>();
			// The shown position is the server position plus 1, raised where needed to one above
			// the previous entry, so positions strictly increase down the list: server positions
			// 0, 0, 3 show as 1, 2, 4.
			if (previousPlayerPosition != 0)
            {
				while(friend.UserPosition + 1 <= previousPlayerPosition)
                {
					friend.UserPosition++;
                }
            }
			playerPositionN.text = (friend.UserPosition + 1).ToString();
			previousPlayerPosition = friend.UserPosition + 1;

			if (userids.Contains(friend.UserID))
			{
				Transform friendImageT = scoreEntry.transform.Find("FriendAvatar");
				Image userImg = friendImageT.GetComponent<Image>();

				StartCoroutine(FriendImage(friend.UserID.ToString(), userImg));
			}
			else
			{
				Transform friendImageT = scoreEntry.transform.Find("FriendAvatar");
				Image userImg = friendImageT.GetComponent<Image>();
				userImg.sprite = smileyFace;
			}
            position++;
		}

		if (scoreScrollList.transform.childCount > 3)
		{
			// Maps the player's rank to a 0 to 1 scroll value: with 10 entries and rank 6, (6 - 2)
			// / 7 is about 0.57, and ranks 1 and 2 clamp to 0.
			horizontalPosition = Mathf.Clamp((UserPosition - 2) / (scoreScrollList.transform.childCount - 3f), 0f, 1f);
			moreThanThreeScores = true;
		}

		if (SceneManager.GetActiveScene().buildIndex == 1)
		{
			// Only the total-score scene scrolls, after a 0.05 second delay.
			Invoke("CenterScores", 0.05f);
		}
	}

	/// <summary>
	/// Asks the Facebook API for a 128 by 128 picture and sets the sprite in the callback; on error
	/// the entry keeps its current image. The coroutine ends after one frame without waiting for
	/// the picture.
	/// </summary>
	IEnumerator FriendImage(string userid, Image userAv)
	{ 		
		Facebook.Unity.FB.API("/" + userid + "/picture?type=square&height=128&width=128", Facebook.Unity.HttpMethod.GET, (pictureResult) =>
		{
			if (pictureResult.Error != null)
			{ }
			else
			{
				userAv.sprite = Sprite.Create(pictureResult.Texture, new Rect(0, 0, 128, 128), new Vector2(0, 0));
			}
		});
		yield return null;
	}

	public void CenterScores()
	{
		if (moreThanThreeScores)
		{
			scrollRect.horizontalNormalizedPosition = horizontalPosition;
		}
	}

	public void ShowLoadingMenu()
	{
		// Shown only in scene 0 and not while already up; the 8 second Invoke hides it even if
		// LevelsW never does.
		if (SceneManager.GetActiveScene().buildIndex == 0 && !loadingMenuIsActive) // Corrección tiempo de espera para evitar problem con New User
		{
			loadingMenu.SetActive(true);
			loadingMenuIsActive = true;
			Invoke("HideLoadingMenu", 8f);
		}
	}

	public void HideLoadingMenu()
	{
		loadingMenu.SetActive(false);
		loadingMenuIsActive = false;
	}

	public void SaveAfterWin()
	{
		GameControl.control.AccumulateExperience();

		UserID = Facebook.Unity.AccessToken.CurrentAccessToken.UserId;
		Name = FacebookManager.Instance.FBName;
		LevelsWon = GameControl.control.wonLevelsSaved;
		TotalScore = GameControl.control.accumulatedExperience;
		Rockets = GameControl.control.Rockets;
		StartCoroutine(SaveAfterW());
	}

	IEnumerator SaveAfterW()
	{
		WWWForm form = new WWWForm();

		// The level number is build index minus 1 and the array index is build index minus 2, so
		// build index 5 posts level 4 with the values at index 3; a negative index is replaced by
		// 1.
		int levelNumber = SceneManager.GetActiveScene().buildIndex - 1;
		int levelIndex = SceneManager.GetActiveScene().buildIndex - 2; 
		if (levelIndex < 0) // para evitar IndexOutOfRange al pasar bola de prueba
		{
			levelIndex = 1;
		}

		form.AddField("UserID", UserID);
		form.AddField("Name", Name);
		form.AddField("TotalScore", TotalScore);
		form.AddField("Rockets", Rockets);
		form.AddField("LevelsWon", LevelsWon);
		form.AddField("LevelNumber", levelNumber);
		form.AddField("LevelsStars", GameControl.control.levelsStarsSaved[levelIndex]);
		form.AddField("LevelsExp", GameControl.control.levelsExp[levelIndex]);

		WWW webRequest = new WWW(db_url + "SaveAfterWin.php", form);

		yield return webRequest;

		// The friends list is requested once the reply comes back, whatever it holds.
		fbScript.GetUserFriends();
	}
}
