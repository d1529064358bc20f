/*
 * Shows an on-screen overlay with the number of particle systems in the scene, their total live
 * particles and the frame rate. Update counts frames, and every half second the Start coroutine
 * refreshes the counts and turns the frame count into frames per second.
 */
using UnityEngine;
using System.Collections;

public class ShowParticleStats : MonoBehaviour {

    private int m_SystemCount;
    private int m_ParticleCount;
    private float m_FPS;
    private float m_FrameCount;

    private void UpdateStats()
    {
        var systems = FindObjectsOfType<ParticleSystem>();
        m_SystemCount = systems.Length;
        m_ParticleCount = 0;
        foreach (var ps in systems)
            m_ParticleCount += ps.particleCount;
    }

    IEnumerator Start()
    {
        float updateRate = 0.5f;
        while (true)
        {
            UpdateStats();
            // Frames counted over the last 0.5 s divided by 0.5: 30 frames give 60 FPS; the first
            // pass shows 0.
            m_FPS = m_FrameCount / updateRate;
            m_FrameCount = 0;
            yield return new WaitForSeconds(updateRate);
        }
    }

    void Update()
    {
        m_FrameCount++;
    }

    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
        GUILayout.BeginHorizontal();
        GUILayout.Label("Number of particle systems: " + m_SystemCount);
        GUILayout.FlexibleSpace();
        GUILayout.Label("FPS: " + m_FPS.ToString("000.00"));
        GUILayout.Space(10);
        GUILayout.EndHorizontal();
        GUILayout.Label("Number of particles: " + m_ParticleCount);
        GUILayout.EndArea();
    }
}
