/*
 * Drives the review prompt, three one-time redeem codes and the ad calls (interstitial, rewarded,
 * a repeating banner and a cross-promotion icon), plus thin wrappers for level analytics and a
 * fading tip label. Its state lives in PlayerPrefs: "REDEEM" holds one "n"/"y" character per code
 * type, "Comment" marks that a review was given, and "CommentTime" with "TodayIsComment" limit the
 * review panel to one showing per day. Awake loads those keys into redeemType and commentTime and
 * publishes Instance, so the other members depend on it having run. Rewards go through
 * MrUIManager's coin animation together with the coin sound and particle effect.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

using BelviNia.TJAndroid.TJMiniAd;

public class MrAdManager : MonoBehaviour
{
    /// <summary>
    /// Label that ShowTips fills, fades out and then hides.
    /// </summary>
    public Text tipsTxt;

    /// <summary>
    /// Set in Awake; the most recently awakened manager is the one other classes reach.
    /// </summary>
    public static MrAdManager Instance;
    public RectTransform commitPanel;
    public RectTransform commitBg;

    /// <summary>
    /// When false, EnableCommentPanel neither counts rounds nor opens the review panel.
    /// </summary>
    public bool isOpenComment = true;

    /// <summary>
    /// Switch read by the ad and review methods; with the default false they return at once unless
    /// it is set in the Inspector.
    /// </summary>
    public bool isOpenAd = false;

    public RectTransform redeemPanel;
    public RectTransform redeemBg;
    public InputField redeemInput;

    /// <summary>
    /// One single-character string per character of redeemFile; indices 0, 1 and 2 belong to the
    /// AHCRYY, BHCRYY and CHCRYY prefixes, and "n" means not yet redeemed.
    /// </summary>
    private string[] redeemType;
    /// <summary>
    /// Raw persisted flags; "nnn" on a first run gives three unredeemed codes.
    /// </summary>
    private string redeemFile = string.Empty;

    /// <summary>
    /// Last review-panel close as "year,month,day" numbers; "-" means none has been recorded.
    /// </summary>
    private string commentTime = "-";

    /// <summary>
    /// Becomes 1 once CommentToChannel runs and is saved under "Comment", which stops further
    /// review prompts.
    /// </summary>
    private int isCommented = 0;

    /// <summary>
    /// Counts EnableCommentPanel calls that pass every check; it is not persisted, so it restarts
    /// at 0 on each launch.
    /// </summary>
    private int gameTimes = 0;

    private int insertGameTimes = 0;

    private void Awake()
    {
        Instance = this;

        // A missing key falls back to "nnn"; each character then becomes one element, so a stored
        // "ynn" marks only the first code as used.
        if (PlayerPrefs.HasKey("REDEEM"))
        {
            redeemFile = PlayerPrefs.GetString("REDEEM");
        }
        else
        {
            redeemFile = "nnn";
        }

        redeemType = new string[redeemFile.Length];
        for (int i = 0; i < redeemType.Length; i++)
        {
            redeemType[i] = redeemFile.Substring(i, 1);
        }

        // Without the key isCommented stays 0.
        if (PlayerPrefs.HasKey("Comment"))
        {
            isCommented = PlayerPrefs.GetInt("Comment");
        }

        // Loads commentTime and resets the TodayIsComment flag for the current day before
        // IsCanComment ever reads it.
        SetHadActiveComment();

        if (isOpenAd)
        {
            Debug.Log(TJSDKBase.Instance);
            Debug.Log(TJ.DevKit.TJDK.GO);
        }
    }

    void Start()
    {

    }

    void Update()
    {
        // Unity reports the Android back key as Escape, so back quits the app through TJApp.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TJApp.Quit();
        }
    }

    /// <summary>
    /// 在主界面进入过关动画时调用这个方法
    /// </summary>
    public void EnableCommentPanel()
    {
        // Checks run in order: the excluded channel value, the comment switch, then the ad switch;
        // any of them ends the call without touching gameTimes.
        if (TJApp.channel == "4399")
        {
            return;
        }


        if (!isOpenComment)
        {
            return;
        }

        if (!isOpenAd)
        {
            return;
        }

        // Counting happens only while no review has been given and IsCanComment allows today.
        // Example: four qualifying calls take gameTimes to 1, 2, 3, 4; the fourth opens the panel
        // and resets it to 0.
        if (isCommented == 0 && IsCanComment())
        {
            gameTimes++;
            if (gameTimes >= 4)
            {
                CommitMainBtnClick();
                gameTimes = 0;
            }
        }
    }

    #region 好评
    /// <summary>
    /// 进入上个场景的动画时调用
    /// </summary>
    private void CommitMainBtnClick()
    {
        // Starting at zero scale lets the OutBack tween pop the panel in over 0.3 seconds; the
        // OnComplete body is empty.
        commitBg.localScale = Vector3.zero;
        commitPanel.gameObject.SetActive(true);
        commitBg.DOScale(1, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
        {
        });
    }


    /// <summary>
    /// Review button: after the click sound, CommentToChannel both opens the rating screen and
    /// grants the reward.
    /// </summary>
    public void CommitBtnClick()
    {
        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/UI");
        CommentToChannel();
    }

    public void CommitPanelCloseClick()
    {
        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/UI");
        // The panel is deactivated only after the shrink tween finishes.
        commitBg.DOScale(0, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            commitPanel.gameObject.SetActive(false);
        });

        // Recording the close blocks IsCanComment for the rest of this session and for the rest of
        // the day.
        RecordCommentTime();
    }

    /// <summary>
    /// 调用对应平台的好评系统
    /// </summary>
    public void CommentToChannel()
    {
        if (!isOpenAd)
        {
            return;
        }

        // Maps the channel string to the SDK's rating enum; a channel not listed opens nothing but
        // still reaches the reward below.
        switch (TJApp.channel)
        {
            case "oppo":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.oppo);
                break;
            case "xiaomi":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.xiaomi);
                break;
            case "lenovo":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.lenovo);
                break;
            case "baidu":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.baidu);
                break;
            case "4399":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.m4399);
                break;
            case "vivo":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.vivo);
                break;
            case "qihoo360":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.qihoo);
                break;
            case "jiuyou":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.jiuyou);
                break;
            case "haoyou":
                TJSDKBase.Instance.RateGame(BelviNia.Rate.RateApp.Channel.haoyou);
                break;
        }

        // Saved before the reward is granted, so the review prompt stays off on later launches
        // too.
        isCommented = 1;

        PlayerPrefs.SetInt("Comment", isCommented);

        Debug.Log("好评奖励 200金币 10生命");
        ShowTips("恭喜获得500镑");
        // The coin amount comes from this CoinAnim argument; the log and tip strings do not affect
        // it.
        MrUIManager.Instance.mrMainPanel.CoinAnim(500);
        PlayerCoinEffect();


        commitBg.DOScale(0, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
        {
            commitPanel.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// 记录今日评论
    /// </summary>
    public void RecordCommentTime()
    {
        // Stored without zero padding as three comma-separated numbers, the format that
        // IsCanComment and SetHadActiveComment split on commas.
        commentTime = System.DateTime.Now.Year.ToString() + ","
                      + System.DateTime.Now.Month.ToString() + ","
                      + System.DateTime.Now.Day.ToString();
        PlayerPrefs.SetString("CommentTime", commentTime);
        // With the flag at 1, IsCanComment refuses until SetHadActiveComment sets it back to 0 on
        // a later launch.
        PlayerPrefs.SetInt("TodayIsComment", 1);//今日设置评论
    }

    /// <summary>
    /// 每天只弹出一次评论面板
    /// </summary>
    bool IsCanComment()
    {
        // With no recorded close the prompt is allowed at once.
        if (commentTime == "-")
        {
            return true;
        }

        // A stored value that does not split into three integers makes int.Parse throw here.
        string[] str = commentTime.Split(',');

        int year = int.Parse(str[0]);
        int month = int.Parse(str[1]);
        int day = int.Parse(str[2]);

        // With the flag at 0, the year, month and day numbers are each compared on their own, and
        // any that is larger now allows the prompt; for example, the same year and month with a
        // day number one higher passes the third test. With the flag at 1 the method always
        // refuses.
        if (PlayerPrefs.GetInt("TodayIsComment") == 0)
        {
            if (System.DateTime.Now.Year > year)
            {
                return true;
            }

            if (System.DateTime.Now.Month > month)
            {
                return true;
            }

            if (System.DateTime.Now.Day > day)
            {
                return true;
            }
        }

        Debug.Log("今天已弹出过评论");
        return false;

    }


    /// <summary>
    /// Runs once from Awake. It copies CommentTime into commentTime and sets TodayIsComment to 0
    /// when no time is stored or when the current year, month or day number (checked in that order)
    /// exceeds the stored one; otherwise it sets the flag to 1.
    /// </summary>
    void SetHadActiveComment()
    {
        if (PlayerPrefs.HasKey("CommentTime"))
        {
            commentTime = PlayerPrefs.GetString("CommentTime");
        }
        else
        {
            commentTime = "-";
        }

        if (commentTime == "-")
        {
            PlayerPrefs.SetInt("TodayIsComment", 0);//今日未设置评论
            return;
        }

        string[] str = commentTime.Split(',');
        int year = int.Parse(str[0]);
        int month = int.Parse(str[1]);
        int day = int.Parse(str[2]);
        if (System.DateTime.Now.Year > year)
        {
            PlayerPrefs.SetInt("TodayIsComment", 0);//今日未设置评论
            return;
        }

        if (System.DateTime.Now.Month > month)
        {
            PlayerPrefs.SetInt("TodayIsComment", 0);//今日未设置评论
            return;
        }

        if (System.DateTime.Now.Day > day)
        {
            PlayerPrefs.SetInt("TodayIsComment", 0);//今日未设置评论
            return;
        }

        PlayerPrefs.SetInt("TodayIsComment", 1);//今日设置评论
        return;
    }
    #endregion


    #region 兑换码
    /// <summary>
    /// Takes a 12-character code. The first six characters pick the type, the last six must parse
    /// to an int from 1 to 999999, and that type's flag must still be "n". Success adds 200, 400 or
    /// 600 coins by type, sets the flag to "y", saves all three flags and returns true; every other
    /// path shows the invalid-code tip and returns false. Example: "BHCRYY000042" gives num 42,
    /// uses index 1 and adds 400.
    /// </summary>
    public bool RedeemCode(string codeStr)
    {
        //把兑换码分成两部分 
        //AHCRYY   个人合作 
        //BHCRYY   新闻合作 
        //CHCRYY   办公合作

        if (codeStr.Length != 12)
        {
            ShowTips("无效的兑换码");
            return false;
        }

        string typeStr = codeStr.Substring(0, 6);
        string numStr = codeStr.Substring(6, 6);


        int num;
        if (!int.TryParse(numStr, out num))
        {
            ShowTips("无效的兑换码");
            return false;
        }

        num = int.Parse(numStr);

        if (typeStr == "AHCRYY")
        {
            if (num >= 1 && num <= 999999 && redeemType[0] == "n")
            {
                ShowTips("恭喜获得500镑");
                MrUIManager.Instance.mrMainPanel.CoinAnim(200);
                PlayerCoinEffect();
                redeemType[0] = "y";
                // Rebuilds the saved string from indices 0 to 2, so redeemType needs at least
                // three elements.
                PlayerPrefs.SetString("REDEEM", redeemType[0] + redeemType[1] + redeemType[2]);
                return true;
            }
            else
            {
                ShowTips("无效的兑换码");
            }
        }
        else if (typeStr == "BHCRYY")
        {
            if (num >= 1 && num <= 999999 && redeemType[1] == "n")
            {
                ShowTips("恭喜获得500镑");
                MrUIManager.Instance.mrMainPanel.CoinAnim(400);
                PlayerCoinEffect();
                redeemType[1] = "y";
                PlayerPrefs.SetString("REDEEM", redeemType[0] + redeemType[1] + redeemType[2]);
                return true;
            }
            else
            {
                ShowTips("无效的兑换码");
            }
        }
        else if (typeStr == "CHCRYY")
        {
            if (num >= 1 && num <= 999999 && redeemType[2] == "n")
            {
                ShowTips("恭喜获得500镑");
                MrUIManager.Instance.mrMainPanel.CoinAnim(600);
                PlayerCoinEffect();
                redeemType[2] = "y";
                PlayerPrefs.SetString("REDEEM", redeemType[0] + redeemType[1] + redeemType[2]);
                return true;
            }
            else
            {
                ShowTips("无效的兑换码");
            }
        }
        else
        {
            ShowTips("无效的兑换码");
            return false;
        }

        return false;
    }


    public void RedeemOpenBtnClick()
    {
        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/UI");
        // Clears earlier input and starts from zero scale so the panel pops in over 0.5 seconds.
        redeemInput.text = string.Empty;
        redeemBg.localScale = Vector3.zero;
        redeemPanel.gameObject.SetActive(true);
        redeemBg.DOScale(1, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
        {
        });
    }

    public void RedeemBtnClick()
    {
        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/UI");
        // The result is only logged; the tip shown inside RedeemCode is the player's feedback, and
        // the panel stays open.
        Debug.Log(RedeemCode(redeemInput.text));
    }

    public void RedeemPanelCloseClick()
    {
        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/UI");
        // The panel is deactivated only after the shrink tween finishes.
        redeemBg.DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            redeemPanel.gameObject.SetActive(false);
        });
    }
    #endregion

    #region 插屏
    /// <summary>
    /// 展示插屏
    /// </summary>
    public void ShowInsert()
    {
        if (!isOpenAd)
        {
            return;
        }

        Debug.Log("打开插屏");
        TJAds.ShowNormal(new TJAds.Param());
    }

    #endregion

    #region 激励
    /// <summary>
    /// Shows a rewarded ad. act runs only from the reward-granted callback, and a no-ad event shows
    /// a toast instead; when isOpenAd is false nothing runs and act is never called.
    /// </summary>
    public void ShowIncent(System.Action act = null)
    {
        if (!isOpenAd)
        {
            return;
        }

        var param = new TJAds.Param();
        param.cbi.Add(TJ.DevKit.EventType.发放奖励, () => {
            if (act != null)
            {
                act();
            }
        });
        param.cbi.Add(TJ.DevKit.EventType.没有广告, () => {
            TJSDKBase.Instance.ShowToast("暂无广告，请稍后尝试");
        });
        TJAds.ShowReward(param);
    }
    #endregion


    #region Banner广告

    /// <summary>
    /// Handle to the running banner loop, kept so that CloseBanner can stop it.
    /// </summary>
    Coroutine bannerCoroutine;

    /// <summary>
    /// 进入游戏界面 打开横幅广告
    /// </summary>
    public void ShowBanner()
    {
        if (!isOpenAd)
        {
            return;
        }

        // Stops any earlier loop first, so repeated calls leave a single loop running.
        CloseBanner();
        bannerCoroutine = StartCoroutine(IeShowBanner());
    }

    /// <summary>
    /// 退出游戏界面 关闭横幅广告
    /// </summary>
    public void CloseBanner()
    {
        // Only stops the coroutine; no SDK call is made here.
        if (bannerCoroutine != null)
        {
            StopCoroutine(bannerCoroutine);
        }
    }

    /// <summary>
    /// Loops until stopped: it waits 3 seconds, requests a game-screen banner, then waits 60
    /// seconds, so banners are requested at 3, 66, 129 seconds and so on.
    /// </summary>
    IEnumerator IeShowBanner()
    {
        while (true)
        {
            Debug.Log("打开横幅广告");
            yield return new WaitForSeconds(3f);
            TJAds.ShowBanner(new TJAds.Param()
            {
                place = TJAds.Place.游戏界面
            });
            yield return new WaitForSeconds(60f);
        }
    }

    #endregion

    #region 互推广告
    /// <summary>
    /// Shows the icon sprite from the ad data; ActiveHuTui turns it on and CloseHuTui turns it off.
    /// </summary>
    public Image hutuiImg;
    /// <summary>
    /// Icon entry last fetched by ActiveHuTui and later passed to OpenIconUrl by ShowHuTui; it
    /// stays null until an icon has been shown.
    /// </summary>
    TJDataItem iconDataItem;

    public void WaitTimeToActiveHuTui()
    {
        // Calls ActiveHuTui after a 3-second delay.
        StartCoroutine(HuTuiWaitTime());
    }

    IEnumerator HuTuiWaitTime()
    {
        yield return new WaitForSeconds(3f);
        ActiveHuTui();
    }

    public void ActiveHuTui()
    {
        Debug.Log("展示互推广告");
        // Three channel values never show the icon, and this check comes before the ad switch.
        switch (TJApp.channel)
        {
            case "oppo":
            case "vivo":
            case "4399":
                return;
        }

        if (!isOpenAd)
        {
            return;
        }

        // With the config ad flag on, the icon appears only once the SDK reports it ready; with
        // the flag off, any visible icon is closed.
        if (TJCfg.adOpen)
        {
            Debug.Log("展示互推广告" + TJMain.Instance.isIconReady());
            if (TJMain.Instance.isIconReady())
            {
                iconDataItem = TJMain.Instance.GetIconData();

                hutuiImg.sprite = iconDataItem.iconSprite;
                hutuiImg.gameObject.SetActive(true);
                TJMain.Instance.ShowIconEvent();
            }
        }
        else
        {
            if (hutuiImg.gameObject.activeInHierarchy)
            {
                CloseHuTui();
            }
        }
    }

    /// <summary>
    /// 外链互推广告
    /// </summary>
    public void ShowHuTui()
    {
        if (!isOpenAd)
        {
            return;
        }

        TJMain.Instance.OpenIconUrl(this.iconDataItem);
    }

    public void CloseHuTui()
    {
        if (!isOpenAd)
        {
            return;
        }

        hutuiImg.gameObject.SetActive(false);
        // After hiding, asks the SDK to refresh the icon data so the next ActiveHuTui can pick up
        // a new icon.
        TJMain.Instance.FreshAdData(ADTYPE.icon);
        TJMain.Instance.FreshIcon();
    }
    #endregion


    #region 通用方法
    /// <summary>
    /// 表示开始关卡
    /// </summary>
    public static void LevelStart(string level_id)
    {
        // Level analytics wrappers send only the level id.
        TJGsa.LevelStart(new TJGsa.Param()
        {
            id = level_id
        });
    }

    /// <summary>
    /// 表示结束关卡
    /// </summary>
    public static void LevelFinish(string level_id)
    {
        TJGsa.LevelFinish(new TJGsa.Param()
        {
            id = level_id
        });
    }

    /// <summary>
    /// 表示失败关卡
    /// </summary>
    public static void LevelFail(string level_id)
    {
        TJGsa.LevelFail(new TJGsa.Param()
        {
            id = level_id
        });
    }

    /// <summary>
    /// 运营事件
    /// </summary>
    public static void Event(string id, string dic = "", string value = "")
    {
        var param = new TJGsa.Param();
        param.id = id;
        // Adds one dic entry only when dic is non-empty; with the defaults, only the id is sent.
        if (dic != string.Empty)
        {
            param.dic[dic] = value;
        }
        TJGsa.Event(param);
    }


    /// <summary>
    /// Built once and reused; auto-kill is off so that Restart can replay it.
    /// </summary>
    Sequence tipsSequence;
    public void ShowTips(string content)
    {
        // A tip that arrives while another is still playing is dropped, not queued.
        if (tipsSequence != null && tipsSequence.IsPlaying())
        {
            return;
        }

        tipsTxt.text = content;
        tipsTxt.gameObject.SetActive(true);
        // Opaque white is restored on each call because the fade leaves alpha at 0.
        tipsTxt.color = new Color32(255, 255, 255, 255);
        if (tipsSequence == null)
        {
            // 创建Sequence和Tween
            tipsSequence = DOTween.Sequence();

            // 我们希望动画结束后让Sequence停在最后一帧，而不是直接关闭，故让Sequence本身不自行销毁。
            tipsSequence.SetAutoKill(false);

            // Timeline: the tip stays fully visible for 1 second, then fades over 1 second and
            // hides, 2 seconds in total.
            tipsSequence.AppendInterval(1);

            // Append追加类型的Tween队列动画
            tipsSequence.Append(tipsTxt.DOFade(0, 1).OnComplete(() =>
            {
                tipsTxt.gameObject.SetActive(false);
            }));
        }
        // Replays from the start, including on the first call right after the sequence is built.
        tipsSequence.Restart();

    }

    public void PlayerCoinEffect()
    {
        // Plays the coin sound and the coinEffect particles; coinEffect has to be assigned in the
        // Inspector.
        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/coin");
        coinEffect.Play();
    }
    #endregion

    public ParticleSystem coinEffect;
}
