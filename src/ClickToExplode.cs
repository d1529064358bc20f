/*
 * Clicking the sprite toggles an explosion: while its SpriteRenderer is enabled, a click spawns a
 * SpriteExplode that bursts the sprite into particles; once it is disabled, a click removes the
 * last explosion and shows the sprite again.
 */
using UnityEngine;

public class ClickToExplode : MonoBehaviour
{
    public SpriteExplode prefab;
    private GameObject explosion;
    public float ppu = 1.0f;

    void OnMouseDown()
    {
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();

        if (renderer.enabled)
        {
            var _explosion = Instantiate(prefab);
            explosion = _explosion.gameObject;
            _explosion.transform.localPosition = Vector3.zero;
            _explosion.transform.localRotation = Quaternion.identity;
            // Copied before Explode, which uses ppu for the half-pixel offset of each particle.
            _explosion.ppu = ppu;
            _explosion.Explode(renderer);
        }
        else
        {
            if (explosion != null)
            {
                Destroy(explosion);
            }

            renderer.enabled = true;
        }
    }
}
