using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

/// <summary>
/// Keeps one sign-in object across scenes: starts the service, logs the player in and reads the player's name.
/// </summary>
public class FacebookManager : MonoBehaviour {

    public static FacebookManager Instance;

    public string FBName;

    // Rockets given once, on the first login ever.
    private const int firstLoginRockets = 5;

    public bool isLoggedIn
    {
        get { return FB.IsLoggedIn; }
    }

    void Awake()
    {
        if (Instance == null)
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        if (!FB.IsInitialized)
        {
            FB.Init(InitCallback);
        }
        else
        {
            InitCallback();
        }
    }

    void InitCallback()
    {
        FB.ActivateApp();
        // A session kept from before needs only the name again.
        if (FB.IsLoggedIn)
        {
            FB.API("/me?fields=first_name", HttpMethod.GET, NameCallback);
        }
    }

    public void FBLogin()
    {
        List<string> permissions = new List<string>() { "public_profile", "user_friends" };
        FB.LogInWithReadPermissions(permissions, LoginCallback);
    }

    void LoginCallback(ILoginResult result)
    {
        if (!FB.IsLoggedIn)
        {
            Debug.Log("Login cancelled or failed: " + result.Error);
            return;
        }
        if (GameControl.control.fbRockets == false)
        {
            GameControl.control.Rockets += firstLoginRockets;
            GameControl.control.fbRockets = true;
            GameControl.control.Save();
        }
        // Player data is saved once the name is known, since it is sent with it.
        FB.API("/me?fields=first_name", HttpMethod.GET, (IGraphResult nameResult) =>
        {
            NameCallback(nameResult);
            dbControl db = FindObjectOfType<dbControl>();
            if (db != null)
            {
                db.ShowLoadingMenu();
                db.SavePlayerData();
            }
        });
    }

    void NameCallback(IGraphResult result)
    {
        if (result.Error == null)
        {
            FBName = result.ResultDictionary["first_name"].ToString();
        }
    }
}
