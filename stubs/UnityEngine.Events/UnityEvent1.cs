// Stand-in for the Unity engine: an event with a value that a UI element fires.
namespace UnityEngine.Events
{
    public class UnityEvent<T>
    {
        private readonly List<Action<T>> calls = new List<Action<T>>();

        public void AddListener(Action<T> call) => calls.Add(call);

        public void Invoke(T arg) => calls.ToList().ForEach(x => x(arg));
    }
}
