// Stand-in for UnityEngine.SceneManagement.SceneManager: scenes are the ones the start builds in
// code; see Engine for how a load progresses and activates.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.LoadSceneAsync(sceneName);
        }
    }
}
