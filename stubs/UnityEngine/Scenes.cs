// Stands in for UnityEngine.SceneManagement (SceneManager, Scene) and AsyncOperation: scenes are the
// builders registered with Engine.RegisterScene; a load switches at the next frame.
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>A scene load in progress: progress rises over a few frames, then the scene switches.</summary>
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly int index;
        readonly string sceneName;

        internal Scene(int index, string name)
        {
            this.index = index;
            sceneName = name;
        }

        public int buildIndex { get { return index; } }
        public string name { get { return sceneName; } }
    }

    public static class SceneManager
    {
        /// <summary>Raised after the new scene is built and woken, before its Starts.</summary>
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static Scene GetActiveScene()
        {
            return Engine.activeScene;
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Request(sceneBuildIndex, null);
        }

        public static void LoadScene(string sceneName)
        {
            Request(Engine.SceneIndex(sceneName), sceneName);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return Request(sceneBuildIndex, null) ? Engine.pendingAsync = new AsyncOperation() : null;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Request(Engine.SceneIndex(sceneName), sceneName) ? Engine.pendingAsync = new AsyncOperation() : null;
        }

        static bool Request(int index, string name)
        {
            if (index < 0 || index >= Engine.SceneCount)
            {
                Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings");
                return false;
            }
            Engine.pendingScene = index;
            Engine.pendingAsync = null;
            return true;
        }

        internal static void RaiseActiveSceneChanged(Scene previous, Scene current)
        {
            activeSceneChanged?.Invoke(previous, current);
        }

        internal static void ClearListeners()
        {
            activeSceneChanged = null;
        }
    }
}
