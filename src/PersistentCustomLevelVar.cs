/*
 * Keeps one shared holder of custom-level details alive across scene loads, reachable through the
 * static PersistentCLV, from which CustomLevelLoader reads levelName.
 */
using UnityEngine;
using UnityEngine.UI;

public class PersistentCustomLevelVar : MonoBehaviour
{
    public string levelName;
    public string levelAuthor;
    public int levelLikes;
    public bool isLoadingLevel;
    public Image levelImage;
    
    public static PersistentCustomLevelVar PersistentCLV;
    void Start()
    {
        DontDestroyOnLoad(this);
        //An instance of this script, attached to CLV already exists-> destroy this one!
        if (PersistentCLV == null)
            {
            DontDestroyOnLoad(gameObject);
            // The first instance to start becomes the shared one; a later copy destroys its whole
            // GameObject.
            PersistentCLV = this;
        }
        else if (PersistentCLV != this)
        {
            Destroy(gameObject);
        }
        }

    void Update()
    {
    }
}
