// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager: LoadScene asks the engine to swap
// scenes at the start of its next frame (Engine.Step builds the scene through Engine.SceneLoader).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.PendingScene = sceneName;
        }
    }
}
