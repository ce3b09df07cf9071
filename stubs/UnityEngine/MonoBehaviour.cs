// Stand-in for the Unity engine: a script. The loop calls its Awake, Start, Update and
// OnTriggerEnter by name, as the engine does.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// Runs to the first yield at once.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(new Coroutine(this, routine, false));

        public void Invoke(string methodName, float time) => Engine.StartCoroutine(new Coroutine(this, Delay(methodName, time), true));

        public void CancelInvoke() => Engine.CancelInvokes(this);

        private IEnumerator Delay(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null);
        }
    }
}
