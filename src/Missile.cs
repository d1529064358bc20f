/*
 * Explodes on trigger contact with anything not tagged Ball, PUP or NoExp. The explosion calls
 * each brick, unbreakable brick or monster owning a collider within 3 units, plays the explosion
 * sound, shakes the main camera for 0.2 seconds and destroys the missile. Start must have cached
 * the audio component and the camera named Main Camera before any contact, since the explosion
 * uses both.
 */
using UnityEngine;
using System.Linq;

public class Missile : MonoBehaviour {
    Collider2D myCollider;
    AudioCentral AudioCentr;
    Camera mainCamera;

    // Use this for initialization
    void Start () {
        myCollider = GetComponents<Collider2D>().FirstOrDefault();
        AudioCentr = FindObjectOfType<AudioCentral> ();
        Camera[] cameras = FindObjectsOfType<Camera>();
        foreach(Camera cam in cameras){
            if(cam.name == "Main Camera"){
                mainCamera = cam;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.transform.tag != "Ball" && coll.gameObject.transform.tag != "PUP" && coll.gameObject.transform.tag != "NoExp")
        {
            //hit & explode
            Vector2 missilePos = (Vector2)transform.position;
            Collider2D[] colls = Physics2D.OverlapCircleAll(missilePos, 3f);
            for (int i = 0; i < colls.Length; i++)
            {
                // The checks run in order, so an object with both a Brick and a Monster parent
                // gets only the brick call, and an object with several colliders in range is
                // called once per collider.
                if (colls[i].GetComponentInParent<Brick>())
                    colls[i].GetComponentInParent<Brick>().OnBrickExplode();
                else if (colls[i].GetComponentInParent<UnbreakableBrick>())
                    colls[i].GetComponentInParent<UnbreakableBrick>().OnBrickExplode();
                else if(colls[i].GetComponentInParent<Monster>())
                    colls[i].GetComponentInParent<Monster>().OnMonsterDestroy();
            }
            AudioCentr.PlaySound("RocketExplosion");
            mainCamera.GetComponent<ScreenShake>().shakeDuration = 0.2f;
            Destroy(gameObject);
        }
            
    }

}
