/*
 * Bursts a sprite into falling coloured particles. Explode takes the SpriteRenderer, and the
 * coroutine samples one texel every 10 pixels of the sprite's rectangle, turns each opaque sample
 * into a particle placed at its world point by GetWorldPos, and hands the whole array to this
 * object's ParticleSystem in one SetParticles call.
 */
using UnityEngine;

public class SpriteExplode : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    private Transform spriteTransform;
    public float ppu = 90;

    /// <summary>
    /// aX and aY run from 0 to 1 across the sprite; shifted by 0.5 they scale the bounds size
    /// around its centre, plus half a pixel (0.5 / ppu), and the point is moved from the sprite's
    /// local space to world space. With ppu 90, aX 0 lands about 0.0056 units inside the left edge.
    /// </summary>
    Vector3 GetWorldPos(float aX, float aY, Bounds aBounds)
    {
        aX -= 0.5f;
        aY -= 0.5f;
        return spriteTransform.TransformPoint( 
            new Vector3(
            aBounds.center.x + aX * aBounds.size.x + 0.5f / ppu,
            aBounds.center.y + aY * aBounds.size.y + 0.5f / ppu));
    }

    public void Explode(SpriteRenderer aSpriteRenderer)
    {
        spriteRenderer = aSpriteRenderer;
        StartCoroutine(Explode());
    }

    System.Collections.IEnumerator Explode()
    {
        spriteTransform = spriteRenderer.transform;
        float pixelScale = Mathf.Sqrt(spriteTransform.lossyScale.x * spriteTransform.lossyScale.y);

        Sprite sprite = spriteRenderer.sprite;
        ParticleSystem partSys = this.GetComponent<ParticleSystem>();

        int x = (int)sprite.rect.x;
        int y = (int)sprite.rect.y;
        // Integer division drops partial blocks: a 64 by 32 sprite gives w 6, h 3 and 18
        // particles.
        int w = (int)sprite.rect.width / 10;
        int h = (int)sprite.rect.height / 10;

        Bounds bounds = sprite.bounds;

        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[w * h];

        // One pixel every 10 across the sprite's own rectangle of its texture.
        Color[] colors = new Color[w * h];
        for (int k = 0; k < colors.Length; k++) colors[k] = sprite.texture.GetPixel(x + k % w * 10, y + k / w * 10);

        ParticleSystem.Particle p = new ParticleSystem.Particle();
        p.size = 0.1f;

        for (int j = 0; j < h; j++)
        {
            for (int i = 0; i < w; i++)
            {
                var idx = i + j * w;
                // Transparent samples get a negative lifetime so the system does not keep them; p
                // is reused, so their other fields hold the previous particle's values.
                if (colors[idx].a <= 0)
                {
                    float lifeTime = -1.0f;
                    p.remainingLifetime = lifeTime;
                    p.startLifetime = lifeTime;
                }
                else
                {
                    p.position = GetWorldPos(i / (float)w, j / (float)h, bounds);
                    p.color = colors[idx];
                    float lifeTime = Random.Range(0.25f, 1.0f);
                    p.remainingLifetime = lifeTime;
                    p.startLifetime = lifeTime;
                    Vector3 velocity = Random.onUnitSphere * 1f + Vector3.up * 1f;
                    velocity.y = Random.Range(-0.1f, -1f); // keep this going down...
                    velocity.z = 0;
                    // Only the random downward speed of 0.1 to 1 remains; x and z are zeroed.
                    velocity.x = 0;
                    p.velocity = velocity;
                    // Follows the sprite's own z rotation, negated.
                    p.rotation = -spriteTransform.eulerAngles.z ;
                    p.angularVelocity = Random.Range(-1.0f, 1.0f);
                }
                particles[idx] = p;
            }
        }
        partSys.SetParticles(particles, particles.Length);

        yield return new WaitForSeconds(1.0f);
    }
}
