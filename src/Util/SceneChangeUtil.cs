using UnityEngine.SceneManagement;

namespace Util
{
    /// <summary>
    /// 场景切换
    /// </summary>
    public class SceneChangeUtil : Singleton<SceneChangeUtil>
    {
        public void LoadScene(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }

        public void LoadSceneAsync(string sceneName)
        {
            SceneManager.LoadSceneAsync(sceneName);
        }
    }
}
