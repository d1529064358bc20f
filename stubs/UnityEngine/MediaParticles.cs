// Stand-in for the Unity engine (UnityEngine): particle systems holding their particles and play state.
using System.Collections.Generic;

namespace UnityEngine
{
    // Particles come from Emit and SetParticles (there is no emission over time); they move by their velocity and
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
        public float startLifetime = 5f;
        public float startSpeed = 5f;
        public float startSize = 1f;
        public bool playOnAwake = true;
        bool? playState;   // null: not played or stopped yet, follows playOnAwake
        float clock = -1f;
        List<Particle> particles = new List<Particle>();

        public bool isPlaying => playState ?? playOnAwake;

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
            playState = null;
        }

        public void Play() { Advance(); playState = true; }

        public void Stop() { Advance(); playState = false; }

        public void Clear() { Advance(); particles.Clear(); }

        public void Emit(int count)
        {
            Advance();
            for (int i = 0; i < count; i++)
            {
                Vector2 dir = Random.insideUnitCircle;
                dir = dir.sqrMagnitude > 0 ? dir.normalized : Vector2.up;
                particles.Add(new Particle
                {
                    position = transform.position,
                    velocity = (Vector3)dir * startSpeed,
                    color = startColor,
                    size = startSize,
                    remainingLifetime = startLifetime,
                    startLifetime = startLifetime
                });
            }
        }

        // Replaces the system's particles with the first `size` of the array; dead ones (lifetime <= 0) are dropped.
        public void SetParticles(Particle[] particles, int size)
        {
            Advance();
            this.particles.Clear();
            for (int i = 0; i < size && i < particles.Length; i++)
                if (particles[i].remainingLifetime > 0f) this.particles.Add(particles[i]);
        }

        public void SetParticles(Particle[] particles) => SetParticles(particles, particles.Length);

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
