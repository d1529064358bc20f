using System.Net.Mime;
using UnityEngine;

/// <summary>
/// One square of the editor grid. objectIndex holds what PlaceBrick returned, and erasing a brick
/// sets it to 0.
/// </summary>
public class Cell : MonoBehaviour
{
    public int objectIndex;
    public int powerUpIndex;
    public GameObject savePanel;
    LevelEditorManager levelEditorManager;

	// Use this for initialization
	void Start ()
	{
	    levelEditorManager = FindObjectOfType<LevelEditorManager>();
    }
	
	// Update is called once per frame
    void Update () {
    }

    void OnMouseOver()
    {
        // Holding the left button paints or erases while the mouse drags across cells. Input is
        // ignored while the save panel is open.
        if (!savePanel.activeSelf && Input.GetMouseButton(0))
        {
            if (!levelEditorManager.eraserSelected)
                objectIndex = levelEditorManager.PlaceBrick(transform.position, transform);
            else if (transform.childCount > 0)
            {
                Destroy(transform.GetChild(0).gameObject);
                objectIndex = 0;
            }
        }
    }
}
