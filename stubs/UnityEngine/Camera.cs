// Stand-in for the Unity engine: a camera with a plain orthographic view, one world unit to a
// screen unit, the screen's centre at the camera.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// The first active camera tagged "MainCamera".
        /// </summary>
        public static Camera main => Engine.Live<Camera>().FirstOrDefault(x => x.enabled && x.CompareTag("MainCamera"));

        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(transform.position + transform.rotation * new Vector3(position.x, position.y, 0f), transform.forward);

        public Vector3 WorldToScreenPoint(Vector3 position) => Quaternion.Inverse(transform.rotation) * (position - transform.position);
    }
}
