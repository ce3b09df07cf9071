// Stand-in for the Unity engine: ray casts against the colliders of the scene.
namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>
        /// The nearest active collider that the ray crosses.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            foreach (Collider collider in Engine.Live<Collider>())
            {
                Vector3 toCenter = collider.WorldCenter - ray.origin;
                float along = Vector3.Dot(toCenter, ray.direction);
                float across = Vector3.Dot(toCenter, toCenter) - along * along;
                if (across > collider.radius * collider.radius)
                    continue;
                float half = MathF.Sqrt(collider.radius * collider.radius - across);
                float distance = along - half >= 0f ? along - half : along + half;
                if (distance >= 0f && distance <= hitInfo.distance)
                    hitInfo = new RaycastHit { collider = collider, distance = distance };
            }
            return hitInfo.collider != null;
        }
    }
}
