using UnityEngine;

public class ParticleTest : MonoBehaviour
{
    public PlayParticle playParticle;
    
    // Use this for initialization
    void Awake () {
        
        // Finds the first PlayParticle in the scene when this object wakes.
        playParticle = FindObjectOfType<PlayParticle>();
        
    }
	
    // Update is called once per frame
    void Update () {
        
        if (Input.GetMouseButtonUp(0) )
        
        {
            playParticle.Play(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        }
    }

}
