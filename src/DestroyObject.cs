/*
 * Destroys its own GameObject once more than m_DestroytTime seconds have passed since Start.
 */
using UnityEngine;

public class DestroyObject : MonoBehaviour
{
    public float m_DestroytTime;
    private float m_Time;

    private void Start()
    {
        m_Time = Time.time;
    }

    private void Update()
    {
        if (Time.time > m_Time + m_DestroytTime)
        {
            Destroy(gameObject);
        }
    }
}
