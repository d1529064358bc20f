/*
 * Destroys its own object once a collider tagged Ball leaves its trigger area.
 */
using UnityEngine;

public class Field : MonoBehaviour {
    void OnTriggerExit2D(Collider2D trigger)
    {
        if (trigger.transform.gameObject.tag == "Ball")
        {
            Destroy(gameObject);
        }
    }

}
