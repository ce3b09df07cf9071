using UnityEngine;

public class VariousEffectsScene : MonoBehaviour
{
    /// <summary>
    /// Scene size factor that ScaleFactorApplyToMaterial scales its materials by.
    /// </summary>
    public static float m_gaph_scenesizefactor = 1f;
}
