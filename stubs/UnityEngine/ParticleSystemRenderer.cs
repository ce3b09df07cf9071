// Stand-in for the Unity engine: a particle renderer; material is its own copy of sharedMaterial.
namespace UnityEngine
{
    public class ParticleSystemRenderer : Component
    {
        public Material sharedMaterial;
        private Material instance;

        public Material material => instance ??= new Material(sharedMaterial);
    }
}
