using UnityEngine.SceneManagement;

namespace ZendaRa
{
    /// <summary>
    /// The game's scenes; each is named after its type.
    /// </summary>
    public enum SceneType
    {
        STARTSCENE,
        HOMESCENE,
    }

    public class SMSceneManager
    {
        public static readonly SMSceneManager Instance = new SMSceneManager();

        public void LoadScreen(SceneType sceneType)
        {
            SceneManager.LoadScene(sceneType.ToString());
        }
    }
}
