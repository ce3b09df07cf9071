// Stand-in for the Unity engine: an event that a UI element fires.
namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> calls = new List<Action>();

        public void AddListener(Action call) => calls.Add(call);

        public void Invoke() => calls.ToList().ForEach(x => x());
    }
}
