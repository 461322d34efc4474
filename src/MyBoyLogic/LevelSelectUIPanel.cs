using UnityEngine;

namespace DALVANIX.MyBoyLogic
{
    /// <summary>
    /// The level-select panel of the other game mode.
    /// </summary>
    public class LevelSelectUIPanel : MonoBehaviour
    {
        public void Display()
        {
            gameObject.SetActive(true);
        }
    }
}
