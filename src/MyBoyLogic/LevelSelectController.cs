namespace DALVANIX.MyBoyLogic
{
    /// <summary>
    /// Level selection of the other game mode.
    /// </summary>
    public class LevelSelectController
    {
        public static int selectedLevel;
    }
}
