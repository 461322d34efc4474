using UnityEngine;

namespace DALVANIX.MyBoyLogic
{
    /// <summary>
    /// Stored progress of the other game mode.
    /// </summary>
    public static class GameConstant
    {
        /// <summary>
        /// The stars stored for that level, -1 when none.
        /// </summary>
        public static int getLevelStarsNumberStatus(int level)
        {
            return PlayerPrefs.GetInt("levelStarsNumber" + level, -1);
        }
    }
}
