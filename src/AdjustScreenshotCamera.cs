/*
 * Fits the attached camera to a square viewport centred on the screen, with bars on the long axis,
 * and keeps the resulting rect in a public field.
 */
using UnityEngine;

public class AdjustScreenshotCamera : MonoBehaviour
{
    public Rect rect;

    // Use this for initialization
    void Start()
    {
        float targetaspect = 1f;
        float windowaspect = (float)Screen.width / (float)Screen.height;
        float scaleheight = windowaspect / targetaspect;

        Camera camera = GetComponent<Camera>();

        if (scaleheight < 1.0f)
        {
            rect = camera.rect;

            // On portrait screens the view is a full-width band as tall as the aspect ratio, e.g.
            // aspect 0.5 gives height 0.5 at y 0.25; the camera is also raised 2.75 units.
            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;

            camera.rect = rect;

            //Adjust Camera for iPhone
            transform.position += new Vector3(0, 2.75f, 0);
        }
        else
        {
            float scalewidth = 1.0f / scaleheight;

            rect = camera.rect;

            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;
            camera.rect = rect;
        }
    }
}
