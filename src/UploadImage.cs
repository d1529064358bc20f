/*
 * Captures what screenCamera renders, shrinks it to a 128 by 128 PNG and posts it as a level
 * thumbnail. The camera stays disabled except during a capture: uploadPhoto enables it, waits for
 * the frame to finish rendering, reads the screen area it covers, then disables it again once the
 * request completes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UploadImage : MonoBehaviour
{
    public Image foto;
    public Camera screenCamera;
    private string screenShotURL = "https://levels.example/UploadImage.php";
    void Start()
    {
        screenCamera.gameObject.SetActive(false);
    }

    public void UploadPicture(string levelname)
    {
        StartCoroutine(uploadPhoto(levelname));
    }
    
	IEnumerator uploadPhoto(string levelname)
	{
        screenCamera.gameObject.SetActive(true);
		yield return new WaitForEndOfFrame ();
		Texture2D snap = new Texture2D(screenCamera.pixelWidth, screenCamera.pixelHeight, TextureFormat.RGB24, true);
        // ReadPixels copies from the current render target; the y offset turns the camera's
        // viewport rect into pixels, so a camera drawing into the upper half of the screen is read
        // from there.
        snap.ReadPixels(new Rect(0, Screen.height * screenCamera.rect.y, screenCamera.pixelWidth, screenCamera.pixelHeight), 0, 0);
        snap.Apply();

		Texture2D newScreenshot = ScaleTexture(snap, 128, 128);
		var bytes = newScreenshot.EncodeToPNG();
		Destroy(snap);
		Destroy(newScreenshot);
        
		WWWForm form = new WWWForm ();
		// The request carries the username saved in PlayerPrefs and the PNG named after the level,
		// so a level called Castle sends Castle.png.
		form.AddField ("username", PlayerPrefs.GetString("username"));
        //Se envia el nombre del nivel
        form.AddBinaryData ("form_file", bytes, levelname + ".png", "image/png");
        WWW connection = new WWW (screenShotURL, form);
        yield return connection;
        // A failed upload is only logged; the camera is disabled either way.
        if (connection.error != null)
			{ Debug.Log("The thumbnail of " + levelname + " was not uploaded: " + connection.error); }
		
		screenCamera.gameObject.SetActive(false);
	}
    // bilinear scale texture to new size
    Texture2D ScaleTexture(Texture2D source,int targetWidth,int targetHeight) {
        Texture2D result = new Texture2D(targetWidth,targetHeight,source.format,true);
        Color[] rpixels = result.GetPixels(0);
        // The source size cancels out, so incX is 1/targetWidth and incY is 1/targetHeight.
        float incX = (1.0f / (float)source.width) * ((float)source.width / (float)targetWidth);
        float incY = (1.0f / ((float)source.height)) * ((float)source.height / (float)targetHeight);
        for(int px = 0; px < rpixels.Length; px++) {
            // Each output index px maps to column px % targetWidth and row px / targetWidth; for a
            // 128 wide target, px = 130 samples at u = 2/128, v = 1/128, blending neighboring
            // source pixels.
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px%targetWidth), incY * (Mathf.Floor((float)(px/targetWidth))));
        }
        result.SetPixels(rpixels,0);
        result.Apply();
        return result;
    }
}
