// Stand-in for the Unity engine: a collider of one plain shape, a sphere around center.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        public float radius = 0.5f;

        internal Vector3 WorldCenter => transform.position + transform.rotation * center;

        internal bool Overlaps(Collider other) => (WorldCenter - other.WorldCenter).magnitude < radius + other.radius;
    }
}
