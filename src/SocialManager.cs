/*
 * Opens a Twitter tweet-intent page with one of two preset messages, alternating between them on
 * each share, and adds one rocket to GameControl.control for every share.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialManager : MonoBehaviour {

	private const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
	private const string TWEET_LANGUAGE = "en";
	private string textToDisplay;
    private int selectText;

	// Use this for initialization
	void Start ()
    {


        // selectText starts at 0, so the first share uses the first message.
        if (selectText == 0)
        {
            textToDisplay = "I'm playing Wobbly Brick Breaker! Awesome! #wobbly https://play.google.com/store/apps/details?id=YOUR_APP_ID";
        }
        else if (selectText == 1)
        {
            textToDisplay = "Fun! Brick Breaker Saga! #brickbreakersaga";
        }
    }

	public void ShareToTwitter()
	{
        if (selectText == 0)
        {
            selectText = 1;
        }
        else if (selectText == 1)
        {
            selectText = 0;
        }
        // Both the text and the language are URL-escaped into the query string.
        Application.OpenURL(TWITTER_ADDRESS + "?text=" + WWW.EscapeURL(textToDisplay) + "&lang=" + WWW.EscapeURL(TWEET_LANGUAGE));
        Start();   // picks the text of the next share from the flipped selectText
        GameControl.control.Rockets++;
    }

}
