using UnityEngine;

/// <summary>
/// One chapter of 16 level items in the level list.
/// </summary>
public class MrChapterPanel : MonoBehaviour
{
    /// <summary>
    /// 章节ID, from 1
    /// </summary>
    public int chapterId;

    public MrLevelItem[] mrLevelItems;

    private void Awake()
    {
        for (int i = 0; i < mrLevelItems.Length; i++)
        {
            mrLevelItems[i].Init((chapterId - 1) * 16 + i + 1, chapterId);
        }
    }
}
