// Stand-in for the Unity engine: the engine's own loop, which the host drives. The host registers
// its scenes in SceneManager.buildSettings, sets Time.deltaTime and the Input, and runs the frames.
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<GameObject> destroying = new List<GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> callbacks = new Dictionary<(Type, string), MethodInfo>();
        internal static bool loading;
        private static int frame;

        /// <summary>
        /// A pending scene load, Start for components not started yet, Update, the coroutines and
        /// invokes that are due, then the frame's destroys.
        /// </summary>
        public static void Frame()
        {
            SceneManager.LoadPending();
            Time.now += Time.deltaTime;
            frame++;
            List<MonoBehaviour> behaviours = Live<MonoBehaviour>().ToList();
            foreach (MonoBehaviour behaviour in behaviours)
                if (behaviour.awoken && !behaviour.started && behaviour.enabled && IsLive(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            // Frame sends no LateUpdate or FixedUpdate, which Unity calls after Update on each
            // frame and on each physics step.
            foreach (MonoBehaviour behaviour in behaviours)
                if (behaviour.started && behaviour.enabled && IsLive(behaviour))
                    Call(behaviour, "Update");
            foreach (Coroutine coroutine in coroutines.ToList())
                if (coroutines.Contains(coroutine) && frame >= coroutine.resumeFrame && Time.now >= coroutine.resumeAt - 1e-5)
                    Step(coroutine);
            foreach (GameObject gameObject in destroying)
                Remove(gameObject);
            destroying.Clear();
            coroutines.RemoveAll(x => x.owner.IsDestroyed);
            Input.EndFrame();
        }

        /// <summary>
        /// Keeps the object and its children out of the scene, as a prefab asset is.
        /// </summary>
        public static GameObject MakePrefab(GameObject root)
        {
            root.prefab = true;
            return root;
        }

        public static IEnumerable<GameObject> ActiveObjects() =>
            objects.ToList().Where(x => !x.destroyed && !x.IsPrefab && x.activeInHierarchy);

        public static IEnumerable<T> Live<T>() => ActiveObjects().SelectMany(x => x.components.OfType<T>());

        private static bool IsLive(Component component) => !component.IsDestroyed && component.gameObject.activeInHierarchy;

        internal static void Awaken(GameObject gameObject)
        {
            if (loading || gameObject.destroyed || gameObject.IsPrefab || !gameObject.activeInHierarchy)
                return;
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Call(behaviour, "Awake");
                }
            foreach (Transform child in gameObject.transform.children.ToList())
                Awaken(child.gameObject);
        }

        internal static void Call(MonoBehaviour behaviour, string method, params object[] args)
        {
            Type type = behaviour.GetType();
            if (!callbacks.TryGetValue((type, method), out MethodInfo info))
                callbacks[(type, method)] = info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                info?.Invoke(behaviour, args);
            }
            catch (Exception e)
            {
                // Unity logs the full exception with its stack trace and goes on; this prints only
                // the exception type and message.
                LogException(e);
            }
        }

        private static void LogException(Exception e)
        {
            e = (e as TargetInvocationException)?.InnerException ?? e;
            Debug.LogError(e.GetType().Name + ": " + e.Message);
        }

        internal static Coroutine StartCoroutine(Coroutine coroutine)
        {
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            try
            {
                if (coroutine.routine.MoveNext())
                {
                    coroutine.resumeFrame = frame + 1;
                    // Any yield other than WaitForSeconds resumes on the next frame, whereas Unity
                    // waits for a yielded IEnumerator or AsyncOperation to finish.
                    coroutine.resumeAt = Time.now + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0f);
                    return;
                }
            }
            catch (Exception e)
            {
                LogException(e);
            }
            coroutines.Remove(coroutine);
        }

        /// <summary>
        /// Deactivating an object stops the coroutines on it and below it.
        /// </summary>
        internal static void StopCoroutines() => coroutines.RemoveAll(x => !x.isInvoke && !x.owner.gameObject.activeInHierarchy);

        internal static void CancelInvokes(MonoBehaviour owner) => coroutines.RemoveAll(x => x.isInvoke && x.owner == owner);

        internal static void Destroy(Object obj) => destroying.Add((GameObject)obj);

        private static void Remove(GameObject gameObject)
        {
            foreach (Transform child in gameObject.transform.children.ToList())
                Remove(child.gameObject);
            gameObject.destroyed = true;
            gameObject.transform.Reparent(null);
            objects.Remove(gameObject);
        }

        internal static void ClearScene()
        {
            foreach (GameObject gameObject in objects)
                gameObject.destroyed |= !gameObject.IsPrefab;
            objects.Clear();
            coroutines.Clear();
            destroying.Clear();
        }

        internal static void AwakenScene()
        {
            foreach (GameObject gameObject in objects.ToList())
                if (gameObject.transform.parent == null)
                    Awaken(gameObject);
        }

        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component component)
                    CopyFields(component, (Component)pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.Reparent(parent);
            Awaken(copy);
            return (T)map[original];
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components.Skip(1))
                map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType()));
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.Reparent(copy.transform);
            return copy;
        }

        /// <summary>
        /// Copies the public and [SerializeField] fields; references into the copied hierarchy point
        /// at the copies, and lists and arrays are the copy's own.
        /// </summary>
        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            for (Type type = source.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        field.SetValue(copy, CopyValue(field.GetValue(source), map));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object obj)
                return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            // Other references, such as an instance of a plain serializable class or a dictionary,
            // end up shared between original and copy; Unity deep-copies serializable classes and
            // leaves unserialized fields at their initial values.
            return value;
        }
    }
}
