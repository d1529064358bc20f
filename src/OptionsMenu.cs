using UnityEngine;

public class OptionsMenu : MonoBehaviour {
    // Steer the paddle by tilting the phone instead of by touch.
    public static bool tilt;
}
