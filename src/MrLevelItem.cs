/*
 * Drives one level button in a grid of 16-level chapters: Init maps the global level id to a slot
 * in its chapter, reads that slot's star count from the shared save data and picks one of three
 * looks from it. A click makes the level current in both controller and save, loads it, then after
 * half a second swaps the main panel for the game panel. Each click switches off the select frame
 * stored on MrNorListPanel and stores its own there, so only one frame stays lit across items.
 * UpdateItem replays Init with the stored ids, so Init must run first.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MrLevelItem : MonoBehaviour
{
    /// <summary>
    /// 未解开: bg
    /// </summary>
    public Image btnImg;

    /// <summary>
    /// 矩形: bg
    /// </summary>
    public Image rectImg;

    /// <summary>
    /// 未解开： lock
    /// </summary>
    public Image unableImg;

    /// <summary>
    /// 选中： selectImg
    /// </summary>
    public Image selectImg;

    /// <summary>
    /// 当前： comletev
    /// </summary>
    public Image currentImg;

    /// <summary>
    /// 星星： []
    /// </summary>
    public GameObject[] stars;

    /// <summary>
    /// 关卡ID： num
    /// </summary>
    public Text levelIdTxt;

    /// <summary>
    /// 按钮： btn
    /// </summary>
    public Button levelBtn;

    /// <summary>
    /// 当前关卡ID
    /// </summary>
    private int levelId;

    /// <summary>
    /// 当前章节ID
    /// </summary>
    private int chapterId;

    public bool is_mr_bullet = true;

    private void Awake()
    {
        levelBtn.onClick.AddListener(LevelBtnClick);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="levelId">关卡ID</param>
    /// <param name="chapterId">章节ID</param>
    public void Init(int levelId, int chapterId)
    {
        this.levelId = levelId;
        this.chapterId = chapterId;
        levelIdTxt.text = levelId.ToString();
        // Slot inside the chapter, 0 to 15: level 18 in chapter 2 gives 18 - 16 - 1 = 1, and level
        // 16 in chapter 1 gives 15. It indexes the chapter's row of the save data, so the level id
        // must belong to the given chapter.
        int tempNum = levelId - (chapterId - 1) * 16 - 1;
        int tempStarNum = MrGameController.mrSave.normalLevelData[chapterId][tempNum];
        // A count of -1 shows the lock and disables the button; 0 keeps the button usable and
        // shows the current marker with the frame; any other count shows the full button with its
        // star.
        if (tempStarNum == -1)
        {
            UpdateStar(tempStarNum);
            btnImg.enabled = false;
            rectImg.enabled = false;
            selectImg.enabled = false;
            currentImg.enabled = false;
            unableImg.enabled = true;
            levelBtn.interactable = false;
        }
        else if (tempStarNum == 0)
        {
            UpdateStar(tempStarNum);
            btnImg.enabled = false;
            rectImg.enabled = true;
            selectImg.enabled = false;
            currentImg.enabled = true;
            unableImg.enabled = true;
            levelBtn.interactable = true;
        }
        else
        {
            UpdateStar(tempStarNum);
            btnImg.enabled = true;
            rectImg.enabled = true;
            selectImg.enabled = false;
            currentImg.enabled = false;
            unableImg.enabled = false;
            levelBtn.interactable = true;
        }
    }

    /// <summary>
    /// 更新星星展示
    /// </summary>
    public void UpdateStar(int starNum)
    {
        // Only the one star object matching the whole count is active, not a running total, so
        // stars needs at least three entries; any value outside 1 to 3, including -1 and 0, hides
        // all three.
        switch (starNum)
        {
            case 1:
                stars[0].SetActive(true);
                stars[1].SetActive(false);
                stars[2].SetActive(false);
                break;
            case 2:
                stars[0].SetActive(false);
                stars[1].SetActive(true);
                stars[2].SetActive(false);
                break;
            case 3:
                stars[0].SetActive(false);
                stars[1].SetActive(false);
                stars[2].SetActive(true);
                break;
            default:
                stars[0].SetActive(false);
                stars[1].SetActive(false);
                stars[2].SetActive(false);
                break;
        }
    }

    /// <summary>
    /// 更新 item
    /// </summary>
    public void UpdateItem()
    {
        Init(levelId, chapterId);
    }

    /// <summary>
    /// 更新item 皮肤
    /// </summary>
    /// <param name="rectColor"></param>
    /// <param name="btnColor"></param>
    public void UpdateItemSkin( Color rectColor, Color btnColor)
    {
        rectImg.color = rectColor;
        btnImg.color = btnColor;
    }

    /// <summary>
    /// 关卡点击
    /// </summary>
    public void LevelBtnClick()
    {
        
        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/UI");
        // The list panel's selectImg holds the frame lit by the last click; it is switched off
        // unless it is this item's own frame, which is lit again just below.
        if (MrUIManager.Instance.mrMainPanel.mrNorListPanel.selectImg != null && MrUIManager.Instance.mrMainPanel.mrNorListPanel.selectImg != this.selectImg)
        {
            MrUIManager.Instance.mrMainPanel.mrNorListPanel.selectImg.enabled = false;
        }
        this.selectImg.enabled = true;
        MrGameController.currentLevelId = levelId;
        MrGameController.mrSave.currentLevelId = levelId;
        MrUIManager.Instance.mrMainPanel.mrNorListPanel.selectImg = this.selectImg;
        // isStart stays false while the level loads; CloseUIPanel sets it back to true only for
        // levels that do not open a chapter.
        MrGameController.isStart = false;
        MrGameController.Instance.LoadLevelById(levelId);
        StartCoroutine(CloseUIPanel());

        MrAdManager.Event("new_start_game", "listBtn", string.Empty);
    }

    IEnumerator CloseUIPanel()
    {
        yield return new WaitForSeconds(0.5f);
        MrUIManager.Instance.mrMainPanel.InDisplay();
        MrUIManager.Instance.mrGamePanel.Display(mrUI.DisplayByType.mainNorList);
        // Levels 1, 17, 33 and so on open a chapter; for those the chapter intro animation is
        // played instead of setting isStart here.
        if (MrGameController.currentLevelId % 16 == 1)
        {
            MrUIManager.Instance.mrGamePanel.PlayComeChapterAnim(null);
        }
        else
        {
            MrGameController.isStart=true;
        }
    }
}
