/*
 * Sets the CanvasScaler from AdjustCamera's stored aspect: screens narrower than about 0.56 match
 * width (0), and all others match height (1).
 */
using UnityEngine;

public class AdjustCanvas : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (FindObjectOfType<AdjustCamera>().windowaspect < .56f)
        {
            gameObject.GetComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight = 0;
        }
        else
        {
            gameObject.GetComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight = 1;
        }
    }

    void Update()
    {

    }
}
