// Stand-in for the Unity engine: the root of a screen of UI.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
