// Stand-in for the Unity engine: a field that the editor does not show; it is still copied.
namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
