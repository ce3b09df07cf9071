// Stand-in for the Unity engine: the program; the host listens to quitting and ends.
namespace UnityEngine
{
    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }
}
