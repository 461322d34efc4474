/*
 * Keeps the last-woken instance in the static ins field and loads scenes by name through Unity's
 * SceneManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DALVANIX.MyBoyLogic
{
    /// <summary>
    /// Loads the other game mode's scenes.
    /// </summary>
    public class LoadingUIForm : MonoBehaviour
    {
        public static LoadingUIForm ins;

        private void Awake()
        {
            ins = this;
        }

        public void PlayLoadingSceneByName(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
