using UnityEngine;

/// <summary>
/// Brick formation following moveUnits offsets in turn, then back to its start, then again.
/// </summary>
public class MoveBricks2 : MonoBehaviour
{
    Vector3 startingPosition;
    public Vector3[] moveUnits;
    public float speed;   //es la velocidad a la que se movera el cubo hacia una posicion.
    private int arrayLenght;
    public int i;
    private float step;
    private Vector3 currentPosition;
    private Vector3 firstPosition;
    private Vector3 nextPosition;

    // Use this for initialization
    void Start()
    {
        firstPosition = transform.position;
        currentPosition = transform.position;
        arrayLenght = moveUnits.Length;
        i = 0;
    }

    // Update is called once per frame
    void Update()
    {
        step = speed * Time.deltaTime;
        if (i >= arrayLenght)
        {
            nextPosition = firstPosition;
        }
        else
        {
            // Offsets add to the last point reached, so each entry is relative to the previous
            // one.
            nextPosition = currentPosition + moveUnits[i];
        }
        transform.position = Vector3.MoveTowards(transform.position, nextPosition, step);
        if (transform.position == nextPosition)
        {
            // Back at the start after the last entry, i becomes -1 so the increment below restarts
            // the path at entry 0; with an empty array it stays at the start.
            if (i >= arrayLenght)
            {
                i = -1;
            }
            currentPosition = transform.position;
            i++;
        }
    }
}
