// Stand-in for the Unity engine's SceneManager: scenes are the ones the start registered with
// EnginePlayer.RegisterScene; a load happens at the end of the current frame, as in Unity.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            EnginePlayer.RequestScene(sceneName, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            EnginePlayer.RequestScene(sceneName, op);
            return op;
        }
    }
}
