/*
 * Scales the particle material's _NoiseScale by a shared scene size factor. It re-applies only
 * when the factor changes and is at most 1.
 */
using UnityEngine;

public class ScaleFactorApplyToMaterial : MonoBehaviour
{
    private ParticleSystemRenderer ps;
    private float noiseScale;
    private float m_scaleFactor;
    private float m_changedFactor;

    private void Awake()
    {
        ps = GetComponent<ParticleSystemRenderer>();
        // The starting value is kept as the base, so repeated changes don't compound.
        noiseScale = ps.material.GetFloat("_NoiseScale");
        m_scaleFactor = 1f;
    }

    private void Update()
    {
        m_changedFactor = VariousEffectsScene.m_gaph_scenesizefactor;
        if (m_scaleFactor != m_changedFactor && m_changedFactor <= 1f)
        {
            m_scaleFactor = m_changedFactor;
            // Factors of 0.5 or less are clamped to a quarter of the base: 0.8 gives 0.8 times the
            // base, while 0.4 gives 0.25 times.
            if (m_scaleFactor <= 0.5f)
            {
                ps.material.SetFloat("_NoiseScale", noiseScale * 0.25f);
            }
            else
            {
                ps.material.SetFloat("_NoiseScale", noiseScale * m_scaleFactor);
            }
        }
    }
}
