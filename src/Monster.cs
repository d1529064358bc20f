/*
 * Removes its own game object when OnMonsterDestroy is called.
 */
using UnityEngine;

public class Monster : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }

    public void OnMonsterDestroy()
    {
        Destroy(gameObject);
    }
}
