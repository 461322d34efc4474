/*
 * Runs the main menu: each time it is enabled it refreshes star and coin counts and picks the
 * background of the chapter holding the next unreached level. Its buttons open the level select,
 * settings, skin and shop panels, and the play path slides the panel up and hands over to the game
 * panel. Levels whose id leaves remainder 1 when divided by 16 open a chapter and are loaded only
 * after the chapter intro animation; other levels load at once. CoinAnim writes the new coin total
 * to the save first and only animates the label.
 */
using DG.Tweening;
using DALVANIX.MyBoyLogic;
using mrUI;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MrMainPanel : MonoBehaviour
{
    #region  01 Param
    /// <summary>
    /// Cached on first access through MrUIMng, so the singleton lookup happens once per panel;
    /// MrGameControl below works the same way.
    /// </summary>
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
            if (mrGameControl == null)
            {
                mrGameControl = MrGameController.Instance;
            }
            return mrGameControl;
        }
    }



    /// <summary>
    /// 开始游戏按钮
    /// </summary>
    public Transform mr_buttle_start_button;

    /// <summary>
    /// 主页面  
    /// </summary>
    public RectTransform mainRecttrans;

    /// <summary>
    /// 跳转页面：  普通战役列表
    /// </summary>
    public MrNorListPanel mrNorListPanel;

    /// <summary>
    /// 跳转页面： 设置面板
    /// </summary>
    public MrSettingPanel mrSettingPanel;

    /// <summary>
    /// 跳转页面： 皮肤选择面板
    /// </summary>
    public MrSkinPanel mrSkinPanel;
    public LevelSelectUIPanel levelSelectUIPanel;

    /// <summary>
    /// 页面按钮：设置
    /// </summary>
    public Button settingBtn;

    /// <summary>
    /// 页面按钮：皮肤
    /// </summary>
    public Button skinBtn;

    /// <summary>
    /// 页面数据展示：当前金币数量
    /// </summary>
    public Text coinTxt;

    /// <summary>
    /// 刺激战场页面数据：当前星星数量
    /// </summary>
    public Text mode_1_starNumber;

    /// <summary>
    /// 页面按钮：刺激战场按钮
    /// </summary>
    public Button norListBtn;

    /// <summary>
    /// 页面数据展示：当前总星星数量
    /// </summary>
    public Text starsTxt;

    /// <summary>
    /// 页面背景图片：图片Img控件
    /// </summary>
    public Image norImgBg;

    public MrShopPanel mrShopPanel;

    public GameObject[] channelPromos;

    public GameObject addCoinsBtn;

    #endregion

    #region 02 进入方法
    private void Awake()
    {
        // The star-list button opens levelSelectUIPanel rather than mrNorListPanel.
        norListBtn.onClick.AddListener(LoadLevelSelectUIPanel);
        settingBtn.onClick.AddListener(SettingBtnClick);
        skinBtn.onClick.AddListener(SkinBtnClick);
        // The add-coins button's visibility is set once TJCfg reports its data ready, shown only
        // when adOpen is set.
        TJCfg.WaitForData(() => 
        {
            addCoinsBtn.SetActive(TJCfg.adOpen);
        });
    }
    #endregion

    #region 03 进入
    private void OnEnable()
    {
        starsTxt.text = MrGameController.mrSave.totalStars.ToString();
        mode_1_starNumber.text = GetTotleStars().ToString();
        coinTxt.text = MrGameController.mrSave.coinNum.ToString();
        int temp = MrGameController.mrSave.arriveLevelNum + 1;
        // Ceiling division by 16 gives the chapter of the next level: arriveLevelNum 15 gives 16,
        // remainder 0, chapter 1; arriveLevelNum 16 gives 17, chapter 17 / 16 + 1 = 2. Past the
        // last chapter the background is left unchanged.
        int tempNum = temp % 16 > 0 ? temp / 16 + 1 : temp / 16;
        if (tempNum <= MrGameControl.totalChapterNum)
        {
            norImgBg.sprite = MrGameControl.bgSprites[tempNum - 1];
        }
    }

    int GetTotleStars()
    {
        int num = 0;
        // Sums the star statuses for indices 0 to 60 inclusive, 61 values in all; zero and
        // negative statuses add nothing.
        for (int i = 0; i <= 60; i++)
        {
            int starStatus = GameConstant.getLevelStarsNumberStatus(i);
            if (starStatus > 0)
                num += starStatus;
        }
        return num;
    }
    #endregion

    #region 04 UGUI
    private void Start()
    {
        mr_buttle_start_button.eulerAngles = new Vector3(0, 0, -5);
        // Swings the start button between -5 and 5 degrees forever; SetUpdate(true) runs the tween
        // on unscaled time, so it keeps moving while Time.timeScale is 0.
        mr_buttle_start_button.DORotate(new Vector3(0, 0, 5), 0.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).SetUpdate(true); 
    }

    public void Display()
    {
        this.gameObject.SetActive(true);
        // ClearAsset runs only after the 0.5 s slide back into view has finished.
        mainRecttrans.DOAnchorPosY(0, 0.5f).OnComplete(()=>
        {
          MrGameControl.ClearAsset();
        });
    }

    public void InDisplay()
    {
        mainRecttrans.DOAnchorPosY(3800, 0.5f).OnComplete(() =>
        {
            this.gameObject.SetActive(false);
        });
    }

    public void PlayBtnClick()
    {
        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/UI");
        StartCoroutine(LoadLevelWaite());

        MrAdManager.Event("new_start_game", "main", string.Empty);
    }
    #endregion

    #region  普通战役按钮

    public void LoadLevelSelectUIPanel()
    {
        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/UI");
        levelSelectUIPanel.Display();
    }
    public void NormalListBtnClick()
    {
        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/UI");
        mrNorListPanel.Display();
    }

    /// <summary>
    /// 设置按钮
    /// </summary>
    public void SettingBtnClick()
    {
        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/UI");
        mrSettingPanel.Display();
    }

    /// <summary>
    /// 皮肤按钮
    /// </summary>
    public void SkinBtnClick()
    {
        mrSkinPanel.Display();
    }
    #endregion

    #region 协程


    /// <summary>
    /// 关闭主界面
    /// </summary>
    /// <returns></returns>
    IEnumerator CloseUIPanel()
    {
        yield return new WaitForSeconds(0.5f);
        MrGameController.isStart = true;
    }

    /// <summary>
    /// 等待进度
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadLevelWaite()
    {
        MrUIMng.mrGamePanel.Display(mrUI.DisplayByType.mainStart);
        MrGameController.isStart = false;
        // Other levels start loading before the wait and slide; a chapter-opening level is loaded
        // later, in the intro animation's callback.
        if (MrGameController.currentLevelId % 16 != 1)
        {
            MrGameControl.LoadLevelById(MrGameController.currentLevelId);
        }
        yield return new WaitForSeconds(0.5f);
        mainRecttrans.DOAnchorPosY(3800, 0.5f).OnComplete(()=> 
        { 
            if (MrGameController.currentLevelId % 16 == 1)
            {
                MrUIMng.mrGamePanel.PlayComeChapterAnim(() =>
                {
                    MrGameControl.LoadLevelById(MrGameController.currentLevelId);
                });
            }
            else
            {
                // isStart returns to true here only for levels that do not open a chapter; the
                // chapter path leaves it false.
                MrGameController.isStart = true;
            }
            this.gameObject.SetActive(false);
        });
    }
    #endregion

    #region 金币表现

    public void CoinAnim(int addCoinNum)
    {
        // The save gets the new total at once while the label counts from old to new over 0.5 s,
        // e.g. 100 plus 50 counts up from 100 to 150; OnComplete rewrites the label from the save
        // so it ends on the stored value even if coins changed during the tween.
        int temp = MrGameController.mrSave.coinNum;
        int maxNum = temp + addCoinNum;
        MrGameController.mrSave.coinNum = maxNum;
        DOTween.To(() => { return temp; }, x => 
        {
            coinTxt.text = x.ToString();
        }, maxNum, 0.5f).OnComplete(() => 
        {
            coinTxt.text = MrGameController.mrSave.coinNum.ToString();
        });
    }

    public void UpdateCoin()
    {
        coinTxt.text = MrGameController.mrSave.coinNum.ToString();
    }


    public void PlayCoinEffect()
    {
        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/coin");
        coinTxt.transform.GetChild(0).GetComponent<ParticleSystem>().Play();

    }
    #endregion

    public void AddCoinBtnClick()
    {
        mrShopPanel.Display(0);
    }
}
