/*
 * Finds the Paddle in Start; its click handler is empty, so clicks do nothing here.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RocketButton : MonoBehaviour, IPointerClickHandler
{
    public Paddle paddle;

    void Start()
    {
        paddle = FindObjectOfType<Paddle>();
	}

    public void OnPointerClick(PointerEventData eventData)
    {
        
    }
}
