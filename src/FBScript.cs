using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Reads the player's friends from the sign-in service and has dbControl list their scores.
/// </summary>
public class FBScript : MonoBehaviour {

    public bool setScoreOK;

    public void GetUserFriends()
    {
        setScoreOK = false;
        FB.API("/me/friends", HttpMethod.GET, FriendsCallback);
    }

    void FriendsCallback(IGraphResult result)
    {
        dbControl db = FindObjectOfType<dbControl>();
        if (result.Error != null || db == null)
        {
            Debug.Log("Friends not read: " + result.Error);
            return;
        }
        // HandleScoreList posts every id that is not empty: the player first, then the friends.
        for (int i = 0; i < db.userids.Length; i++)
        {
            db.userids[i] = string.Empty;
        }
        db.userids[0] = AccessToken.CurrentAccessToken.UserId;
        int n = 1;
        List<object> friends = result.ResultDictionary["data"] as List<object>;
        foreach (object f in friends)
        {
            Dictionary<string, object> friend = f as Dictionary<string, object>;
            if (n < db.userids.Length)
            {
                db.userids[n] = friend["id"].ToString();
                n++;
            }
        }
        db.StartCoroutine("HandleScoreList");
        setScoreOK = true;
    }
}
