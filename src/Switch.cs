/*
 * Activates the switchbricks object when a collider tagged Ball enters this trigger; nothing here
 * turns it off again.
 */
using UnityEngine;

public class Switch : MonoBehaviour
{
    public BoxCollider2D swtch;
    public GameObject switchbricks;

    void OnTriggerEnter2D(Collider2D trigger)
    {
        if(trigger.transform.gameObject.tag == "Ball")
        {
            switchbricks.SetActive(true);
            
        }
    }
}
