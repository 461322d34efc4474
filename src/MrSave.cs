/// <summary>
/// The save, serialized to gamesave.txt by MrGameController.
/// </summary>
public class MrSave
{
    public int totalLevelNum;//总关卡数
    public int arriveLevelNum;//已到达关卡数
    public int totalStars;//总星星数
    public int currentLevelId;//当前关卡
    public int coinNum;//金币数
    public int[] skinState;//皮肤状态
    public int currentSkinIndex;//当前皮肤

    /// <summary>
    /// Indexed [chapter][index in chapter], chapters 1..totalChapterNum of 16 levels (index 0 is
    /// unused). -1 locked, 0 reached, 1..3 stars, -10 cleared with no star.
    /// </summary>
    public int[][] normalLevelData;

    public void DefaultNormalLevelDataInit(int totalChapterNum)
    {
        normalLevelData = new int[totalChapterNum + 1][];
        for (int i = 0; i <= totalChapterNum; i++)
        {
            normalLevelData[i] = new int[16];
            for (int j = 0; j < 16; j++)
            {
                normalLevelData[i][j] = -1;
            }
        }
        normalLevelData[1][0] = 0;//第一关默认开启
    }
}
