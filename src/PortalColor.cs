/*
 * Holds the color that portals beneath it use for particles and gizmos.
 */
using UnityEngine;

public class PortalColor : MonoBehaviour
{
    public Color color;
}
