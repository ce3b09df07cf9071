// Stand-in for the Unity engine: scene loading. The host registers a builder for each build index;
// a load replaces the current scene at the next frame.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly Dictionary<int, Action> buildSettings = new Dictionary<int, Action>();
        public static int loadedScene { get; private set; } = -1;
        private static int pending = -1;
        private static AsyncOperation operation;

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex);
            return operation = new AsyncOperation();
        }

        /// <summary>
        /// Destroys the scene's objects, builds the new scene, then runs Awake on it.
        /// </summary>
        internal static void LoadPending()
        {
            if (pending < 0)
                return;
            loadedScene = pending;
            pending = -1;
            Engine.ClearScene();
            Engine.loading = true;
            try
            {
                buildSettings[loadedScene]();
            }
            finally
            {
                Engine.loading = false;
            }
            Engine.AwakenScene();
            if (operation != null)
            {
                operation.progress = 1f;
                operation.isDone = true;
                operation = null;
            }
        }
    }
}
