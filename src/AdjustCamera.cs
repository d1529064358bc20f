/*
 * Letterboxes or pillarboxes the attached camera so the view keeps a 423:752 portrait shape on any
 * screen. It also stores the measured screen aspect in windowaspect, which AdjustCanvas reads.
 */
using UnityEngine;

public class AdjustCamera : MonoBehaviour
{
    public float windowaspect;

    // Use this for initialization
    void Start()
    {
        float targetaspect = 423f / 752f;
        windowaspect = (float)Screen.width / (float)Screen.height;
        print("Window aspect: " + windowaspect);

        // Screen aspect divided by target aspect: a 1080x2340 screen gives 0.4615 / 0.5625 ≈ 0.82,
        // so the view uses 82% of the height.
        float scaleheight = windowaspect / targetaspect;
        print("Scaleheight: " + scaleheight);

        Camera camera = GetComponent<Camera>();

        if (scaleheight < 1.0f)
        {
            Rect rect = camera.rect;

            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            // Centres the band vertically; for 0.82 the bars above and below are each (1 - 0.82) /
            // 2 = 0.09 of the screen.
            rect.y = (1.0f - scaleheight) / 2.0f;

            camera.rect = rect;
        }
        else
        {
            float scalewidth = 1.0f / scaleheight;

            Rect rect = camera.rect;

            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;
            camera.rect = rect;
        }
    }
}
