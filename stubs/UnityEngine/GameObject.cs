// Stand-in for the Unity engine: an object of the scene with its components.
namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab;

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsPrefab => prefab || (transform.parent != null && transform.parent.gameObject.IsPrefab);

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.objects.Add(this);
        }

        internal T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            Engine.Awaken(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Ignores whether objects are active, unlike Unity, which by default skips inactive
        /// objects when searching.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            T component = GetComponent<T>();
            return component != null || transform.parent == null ? component : transform.parent.gameObject.GetComponentInParent<T>();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
                Engine.Awaken(this);
            else
                Engine.StopCoroutines();
        }
    }
}
