using DG.Tweening;
using mrUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game HUD: bullet counts, the skip panel and the chapter intro.
/// </summary>
public class MrGamePanel : MonoBehaviour
{
    /// <summary>
    /// Stars of the level just won, read by the result panel.
    /// </summary>
    public int resultStarNum;

    public MrSkipPanel skipPanel;

    /// <summary>
    /// 总子弹数
    /// </summary>
    public Text totalBulletTxt;

    /// <summary>
    /// 金色子弹数
    /// </summary>
    public Text goldBulletTxt;

    /// <summary>
    /// 章节动画: 章节号
    /// </summary>
    public Text chapterTxt;

    public void Display(DisplayByType type)
    {
        gameObject.SetActive(true);
        MrAdManager.Instance.ShowBanner();
    }

    public void InDisplay()
    {
        gameObject.SetActive(false);
        MrAdManager.Instance.CloseBanner();
    }

    public void InDisplaySkipPanel()
    {
        skipPanel.gameObject.SetActive(false);
    }

    public void UpdateBulletInfo(int totalBullets, int goldBullets)
    {
        totalBulletTxt.text = totalBullets.ToString();
        goldBulletTxt.text = goldBullets.ToString();
    }

    /// <summary>
    /// Plays the intro of the current level's chapter, then runs act and starts play.
    /// </summary>
    public void PlayComeChapterAnim(System.Action act)
    {
        int id = MrGameController.currentLevelId;
        int chapter = id % 16 > 0 ? id / 16 + 1 : id / 16;
        chapterTxt.text = "第" + chapter + "章";
        chapterTxt.color = new Color(1, 1, 1, 1);
        chapterTxt.transform.localScale = Vector3.zero;
        chapterTxt.gameObject.SetActive(true);
        Sequence sequence = DOTween.Sequence();
        sequence.Append(chapterTxt.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack));
        sequence.AppendInterval(1);
        sequence.Append(chapterTxt.DOFade(0, 0.5f));
        sequence.OnComplete(() =>
        {
            chapterTxt.gameObject.SetActive(false);
            if (act != null)
            {
                act();
            }
            MrGameController.isStart = true;
        });
    }
}
