// Stand-in for the Unity engine: game time, which moves on by deltaTime each frame; the host sets
// the step.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now;

        public static float time => (float)now;
        public static float deltaTime { get; set; }
    }
}
