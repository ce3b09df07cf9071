// Stand-in for the Unity engine: a scene load in progress, done once the scene is loaded.
namespace UnityEngine
{
    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }
}
