/*
 * After m_delay seconds from Awake, spins the object every frame, easing the per-frame Euler step
 * from zero toward RotateOffset.
 */
using UnityEngine;

public class VariousRotateObject : MonoBehaviour
{
    public Vector3 RotateOffset;
    private Vector3 RotateMulti;
    public float m_delay;
    private float m_Time;

    private void Awake()
    {
        m_Time = Time.time;
    }

    private void Update()
    {
        if (Time.time >= m_Time + m_delay)
        {
            // Each frame closes a deltaTime fraction of the remaining gap.
            RotateMulti = Vector3.Lerp(RotateMulti, RotateOffset, Time.deltaTime);
            transform.rotation *= Quaternion.Euler(RotateMulti);
        }
    }
}
