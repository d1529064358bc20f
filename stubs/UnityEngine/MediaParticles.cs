// Stand-in for the Unity engine (UnityEngine): particle systems holding their particles.
using System.Collections.Generic;

namespace UnityEngine
{
    // Particles come from SetParticles (there is no emission over time); they move by their velocity and
    // die when their remaining lifetime runs out, measured in scaled time whenever the system is read or changed.
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position;
            public Vector3 velocity;
            public Color color;
            public float size;
            public float rotation;
            public float angularVelocity;
            public float remainingLifetime;
            public float startLifetime;
        }

        public Color startColor = Color.white;
        public bool playOnAwake = true;
        float clock = -1f;
        List<Particle> particles = new List<Particle>();

        public int particleCount { get { Advance(); return particles.Count; } }

        void Advance()
        {
            float now = Time.time;
            float dt = clock < 0 || now < clock ? 0f : now - clock;
            clock = now;
            if (dt <= 0f) return;
            var alive = new List<Particle>(particles.Count);
            foreach (var p in particles)
            {
                var q = p;
                q.remainingLifetime -= dt;
                if (q.remainingLifetime <= 0f) continue;
                q.position += q.velocity * dt;
                q.rotation += q.angularVelocity * dt;
                alive.Add(q);
            }
            particles = alive;
        }

        internal override void OnAttached()
        {
            clock = -1f;
        }

        public void Play() { Advance(); }

        public void Stop() { Advance(); }

        // Replaces the system's particles with the first `size` of the array; dead ones (lifetime <= 0) are dropped.
        public void SetParticles(Particle[] particles, int size)
        {
            Advance();
            this.particles.Clear();
            for (int i = 0; i < size && i < particles.Length; i++)
                if (particles[i].remainingLifetime > 0f) this.particles.Add(particles[i]);
        }

        public int GetParticles(Particle[] particles)
        {
            Advance();
            int n = System.Math.Min(particles.Length, this.particles.Count);
            for (int i = 0; i < n; i++) particles[i] = this.particles[i];
            return n;
        }
    }

    public class ParticleSystemRenderer : Renderer { }
}
