// Stand-in for the Unity engine: a material's float properties.
namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, float> floats;

        /// <summary>
        /// Unity's Material needs a shader or another material.
        /// </summary>
        public Material() => floats = new Dictionary<string, float>();

        public Material(Material source) => floats = new Dictionary<string, float>(source.floats);

        public float GetFloat(string name) => floats.GetValueOrDefault(name);

        public void SetFloat(string name, float value) => floats[name] = value;
    }
}
