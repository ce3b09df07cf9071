// Stand-in for the Unity engine: a running coroutine or a pending Invoke.
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly bool isInvoke;
        internal double resumeAt;
        internal int resumeFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, bool isInvoke)
        {
            this.owner = owner;
            this.routine = routine;
            this.isInvoke = isInvoke;
        }
    }
}
