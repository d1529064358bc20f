/*
 * Keeps an endless level going by spawning a new brick row under the Bricks object, each frame,
 * whenever the level manager counts fewer than two bricks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndlessLevel : MonoBehaviour
{
    public GameObject lvlmanager;
    public GameObject bluebrickrow;
    
    void Start()
    {
        
    }
    void Update()
    {
        int numbrick = lvlmanager.GetComponent<LevelManager>().brickNumber;
        if (numbrick < 2)
        {
            GameObject row = Instantiate(bluebrickrow, new Vector3(0, 0, 0), Quaternion.identity);
            row.transform.parent = GameObject.Find("Bricks").transform;
        }

    }

 }
