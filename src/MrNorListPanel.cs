/*
 * Slides the chapter list panel in and out, shows reached over total levels each time it is
 * enabled, and holds the selectImg that level items share to keep one frame lit. After the current
 * level changes, UpdateItems refreshes only the current level's item and the one after it,
 * crossing into the next chapter when the current level is the last of its 16.
 */
using DG.Tweening;
using DALVANIX.MyBoyLogic;
using UnityEngine;
using UnityEngine.UI;

public class MrNorListPanel : MonoBehaviour
{
    #region 01 Param

    /// <summary>
    /// Indexed by chapterId - 1; each panel's mrLevelItems is indexed by slot 0 to 15 within that
    /// chapter.
    /// </summary>
    public MrChapterPanel[] chapterPanels;

    /// <summary>
    /// 章节挂载容器
    /// </summary>
    public RectTransform chapterPanel;

    /// <summary>
    /// 当前页面：本页面
    /// </summary>
    public RectTransform panel;

    /// <summary>
    /// 当前页面： 关闭按钮
    /// </summary>
    public Button closeBtn;

    /// <summary>
    /// 当前页面：当前关卡数量/总关卡数量
    /// </summary>
    public Text levelTxt;

    /// <summary>
    /// 当前关卡：选中显示框
    /// </summary>
    public Image selectImg;

    /// <summary>
    /// 挑战数
    /// </summary>
    private int arrivedNum;
    private MrUIManager mrUIMng;
    public MrUIManager MrUIMng
    {
        get
        {
            if (mrUIMng == null)
            {
                mrUIMng = MrUIManager.Instance;
            }
            return mrUIMng; 
        }
    }

    private MrGameController mrGameControl;
    public MrGameController MrGameControl
    {
        get
        {
            if (mrGameControl== null)
            {
                mrGameControl = MrGameController.Instance;
            }
            return mrGameControl;
        }
    }
    private int totalLevelNum;
    #endregion
    void Awake()
    {
        closeBtn.onClick.AddListener(CloseBtnClick);
    }

    void OnEnable()
    {
        levelTxt.text = MrGameController.mrSave.arriveLevelNum+"/"+ MrGameController.mrSave.totalLevelNum;
    }

    void Start()
    {

    }

    /// <summary>
    /// 初始化 共 80个关卡 每 16个关卡形成一个章节
    /// </summary>
    void Init()
    {
        totalLevelNum = 80;
        int tempNum = 1;
        if (totalLevelNum % 16 > 0)
        {
            tempNum = totalLevelNum / 16 + 1;
        }
        else
        {
            tempNum = totalLevelNum / 16;
        }
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void CloseBtnClick()
    {
        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/UI");
        InDisplay();
    }


    public void Display()
    {
        // The panel is put back at y -100 before activation, so each opening slides from the same
        // spot up to 1258 in 0.3 s.
        panel.anchoredPosition = new Vector2(panel.anchoredPosition.x, -100);
        this.gameObject.SetActive(true);
        panel.DOAnchorPosY(1258, 0.3f);
    }

    public void InDisplay()
    {
        panel.DOAnchorPosY(-100, 0.3f).OnComplete(()=> 
        {
            this.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// 更新关卡ITEMS
    /// </summary>
    public void UpdateItems()
    {
        int currentLevelId = MrGameController.currentLevelId;
        //1. 获取当前连接章节
        int chapterId = currentLevelId % 16 > 0 ? currentLevelId/16 + 1 : currentLevelId / 16;
        if (chapterId <= MrGameControl.totalChapterNum){
            //2. 获取当前连接关卡ID
            int missionId = currentLevelId - (chapterId - 1) * 16 - 1;
            Debug.Log((chapterId-1)+ "---------" + missionId);
            // Level 18 gives chapter 2 and slot 1, so items 1 and 2 of chapterPanels[1] are
            // refreshed; level 16 gives chapter 1 and slot 15, so the next item is slot 0 of
            // chapterPanels[1] if that chapter exists. currentLevelId is expected to be at least
            // 1.
            chapterPanels[chapterId-1].mrLevelItems[missionId].UpdateItem();
            //3. 获取下一关卡ID
            if (missionId + 1 < 16)
            {
                chapterPanels[chapterId-1].mrLevelItems[missionId + 1].UpdateItem();
            }
            else
            {
                if (chapterId + 1 <= MrGameControl.totalChapterNum)
                {
                   
                    chapterPanels[chapterId].mrLevelItems[0].UpdateItem();
                }
            }
            
        }
        else
        {
            Debug.Log("没有更多章节");
        }
    }
}
