// Stand-in for the Unity engine: a private field that is saved and copied with its object.
namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
