// Stand-in for the Unity engine's UI: a slider's value from 0 to 1.
namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float normalizedValue;
    }
}
