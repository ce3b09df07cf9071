// Stand-in for the Unity engine: a body that moves, never below the ground at y = 0, and enters
// trigger colliders.
namespace UnityEngine
{
    public class CharacterController : Collider
    {
        private readonly HashSet<Collider> inside = new HashSet<Collider>();

        /// <summary>
        /// Calls OnTriggerEnter, with this controller as the other collider, on the scripts of each
        /// active trigger that it comes to overlap.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 next = transform.position + motion;
            next.y = Math.Max(next.y, 0f);
            transform.position = next;
            foreach (Collider trigger in Engine.Live<Collider>().Where(x => x.isTrigger && x != this).ToList())
            {
                if (!Overlaps(trigger))
                    inside.Remove(trigger);
                else if (inside.Add(trigger))
                    foreach (MonoBehaviour behaviour in trigger.gameObject.components.OfType<MonoBehaviour>().ToList())
                        Engine.Call(behaviour, "OnTriggerEnter", this);
            }
        }
    }
}
