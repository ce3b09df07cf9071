// Stand-in for the Unity engine: the input, whose values the host sets. A mouse press lasts one
// frame.
namespace UnityEngine
{
    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly HashSet<int> pressed = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }

        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);

        public static bool GetMouseButtonDown(int button) => pressed.Contains(button);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static void PressMouseButton(int button) => pressed.Add(button);

        internal static void EndFrame() => pressed.Clear();
    }
}
