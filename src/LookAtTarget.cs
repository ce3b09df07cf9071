/*
 * Turns this object every frame so its forward axis points at Target.
 */
using UnityEngine;

public class LookAtTarget : MonoBehaviour
{
    public Transform Target;

    private void Update()
    {
        transform.LookAt(Target);
    }
}
