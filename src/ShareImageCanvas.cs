/*
 * Takes a screenshot and hands it to the Android share sheet. ButtonShare hides AddRocketMenu and
 * starts ShareScreenshot, which waits for the frame to finish, saves the screen as a PNG under
 * persistentDataPath, sends it with an ACTION_SEND intent outside the editor, then shows the menu
 * again. isProcessing keeps a second share from starting while one runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;

public class ShareImageCanvas : MonoBehaviour
{
    bool isProcessing = false;
    public GameObject AddRocketMenu;
    public string mensaje;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void ButtonShare()
    {
        // Hidden before the capture so it stays out of the picture; this happens even while a
        // share is running, and that share's end shows the menu again.
        AddRocketMenu.SetActive(false);
        if (!isProcessing)
            StartCoroutine(ShareScreenshot());
    }

    public IEnumerator ShareScreenshot()
    {
        isProcessing = true;

        // ReadPixels copies what has been drawn, so waiting here means it reads a finished frame,
        // drawn after AddRocketMenu was hidden.
        yield return new WaitForEndOfFrame();

        Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
        screenTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        screenTexture.Apply();

        byte[] dataToSave = screenTexture.EncodeToPNG();
        Destroy(screenTexture);

        string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png");
        File.WriteAllBytes(destination, dataToSave);

        if (!Application.isEditor)
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + destination);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

            intentObject.Call<AndroidJavaObject>("setType", "text/plain");
            // Prefixing with string.Empty turns a null mensaje into an empty string.
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), string.Empty + mensaje);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "SUBJECT");

            // This second setType replaces the text/plain above, so the intent goes out as
            // image/png.
            intentObject.Call<AndroidJavaObject>("setType", "image/png");

            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            currentActivity.Call("startActivity", intentObject);
        }
        isProcessing = false;

        AddRocketMenu.SetActive(true);
    }
}
