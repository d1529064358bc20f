using UnityEngine;

public class Grid : MonoBehaviour
{
    /// <summary>
    /// Cell prefab reference. This class does nothing at start or per frame.
    /// </summary>
    public GameObject Cell;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
