/*
 * Shows the end-of-level result screen: it reads the star count from the game panel, writes stars,
 * coins, unlocks and level progress into the shared save, and animates the stars and coin text.
 * Several buttons then either move to the next level, go back to the main panel, or replay the
 * same level, optionally with one extra bullet paid for by a rewarded ad or 200 coins. Display or
 * SkipLevel advances MrGameController.currentLevelId and sets isNormalLevelClear. The replay and
 * next-level handlers rely on that, so a result must be recorded before any button is used. The
 * shop can also send coins back here through CoinAnim.
 */
using DG.Tweening;
using mrUI;

using System.Collections;

using UnityEngine;

using UnityEngine.UI;

public class MrResultPanel : MonoBehaviour
{
    private MrUIManager mrUIMng;

    private MrGameController mrGameControl;

    /// <summary>
    /// Fetched from the singleton on first use and cached. A destroyed manager compares equal to
    /// null under Unity's overloaded operator, so it is fetched again.
    /// </summary>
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

    /// <summary>
    /// Cached the same way as MrUIMng.
    /// </summary>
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

    public RectTransform recttrans;

    /// <summary>
    /// Indexed by starNum in Display, so it needs an entry for every star count from 0 to 3.
    /// </summary>
    public Sprite[] commentSprites;

    /// <summary>
    /// DisplayStar enables these in order, one per star, so there must be at least as many as the
    /// highest star count.
    /// </summary>
    public Image[] starImgs;

    public Text coinTxt;

    public Text coinTxtTitle;

    public RectTransform bottomPanel;

    public RectTransform topPanel;

    public Button videoBtn;
    public Button videoBtn2;

    public Image title;

    public Button addCoinsBtn;

    /// <summary>
    /// True when the level just scored was the last one, so currentLevelId was not advanced. The
    /// replay paths then skip their decrement, and the next-level button acts as a close.
    /// </summary>
    [HideInInspector]

    public bool isNormalLevelClear;

    /// <summary>
    /// Counts result screens from both Display and SkipLevel; every third one shows an interstitial
    /// and resets to zero.
    /// </summary>
    private int arriveTimes;

    /// <summary>
    /// Stars for the current result. The button and reward logic treat 3 as the maximum.
    /// </summary>
    private int starNum;

    /// <summary>
    /// Set by the paid replay paths and consumed once, after the level loads, to add one bullet.
    /// </summary>
    private bool isVideoAddBullet;

    public GameObject[] channelPromos;

    void Awake()
    {
        // videoBtn is wired to the ad replay, not to VideoBtnClick, and videoBtn2 to the coin-paid
        // replay.
        videoBtn.onClick.AddListener(VideoBtnClickTwo);
        videoBtn2.onClick.AddListener(VideoBtn2ClickTwo);
        // The add-coins button's visibility is decided only once the config data is ready, since
        // it depends on TJCfg.adOpen.
        TJCfg.WaitForData(() => {
            addCoinsBtn.gameObject.SetActive(TJCfg.adOpen);
        });
    }

    void Start()
    {
        // The first promo object is shown for a fixed set of channel names, or on any channel when
        // ads are switched off.
        if (TJApp.channel == "4399" || TJApp.channel == "oppo" || TJApp.channel == "vivo")
        {
            channelPromos[0].SetActive(true);
        }
        else if (!TJCfg.adOpen)
        {
            channelPromos[0].SetActive(true);
        }
    }

    void OnEnable()
    {
        // Runs each time the panel is activated. Because Display activates the panel only after
        // updating the save, the coin title already includes this result's reward.
        MrUIMng.mrGamePanel.InDisplaySkipPanel();
        UpdateCoin();
    }

    void VideoBtnActive()
    {
        Debug.Log("屏蔽系统状态：" + TJCfg.adOpen);
        // Below three stars, videoBtn appears when ads are on or on the listed channels, and
        // videoBtn2 always appears. At three stars there is nothing to improve, so both are
        // hidden.
        if (starNum < 3)
        {
            if (TJCfg.adOpen)
            {
                videoBtn.gameObject.SetActive(true);
            }
            else
            {
                switch (TJApp.channel)
                {
                    case "oppo":
                    case "vivo":
                    case "meizu":
                        videoBtn.gameObject.SetActive(true);
                        break;
                    default:
                        videoBtn.gameObject.SetActive(false);
                        break;
                }
            }
            videoBtn2.gameObject.SetActive(true);
        }
        else
        {
            videoBtn.gameObject.SetActive(false);
            videoBtn2.gameObject.SetActive(false);
        }

    }

    public void VideoBtnClick()
    {
        var ap = new TJAds.Param();
        // The rewarded ad raises the result to three stars and credits only the difference against
        // the saved value. For example, a saved 1 gives +2 stars and +20 coins, and a saved -10
        // gives +3 stars and +30 coins.
        ap.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
        {
            Debug.Log("双倍签到奖励");
            if (starNum < 3)
            {
                starNum = 3;
                StartCoroutine(DisplayStar(starNum));

                Debug.Log("当前关卡：" + MrGameController.currentLevelId);
                // Display has already moved currentLevelId to the next level unless this was the
                // last level; the stars belong to the level just played.
                int level = isNormalLevelClear ? MrGameController.currentLevelId : MrGameController.currentLevelId - 1;
                int chapter = ((level % 16) > 0) ? (level / 16 + 1) : (level / 16);
                if (chapter <= MrGameControl.totalChapterNum)
                {
                    int normalChapterLevel = level - (chapter - 1) * 16 - 1;
                    int temp = MrGameController.mrSave.normalLevelData[chapter][normalChapterLevel];

                    Debug.Log("数据：" + temp + "关卡：" + level + "星星：" + starNum);
                    if (starNum > temp)
                    {
                        int increaseStar;
                        if (temp == -10)
                        {
                            increaseStar = starNum;
                        }
                        else
                        {
                            increaseStar = starNum - temp;
                        }
                        MrGameController.mrSave.totalStars += increaseStar;
                        if (starNum == 0)
                        {
                            MrGameController.mrSave.normalLevelData[chapter][normalChapterLevel] = -10;
                        }
                        else
                        {
                            MrGameController.mrSave.normalLevelData[chapter][normalChapterLevel] = starNum;
                        }

                        MrGameController.mrSave.coinNum += (increaseStar * 10);
                        Debug.Log("获取金币：" + MrGameController.mrSave.coinNum);

                        coinTxt.gameObject.SetActive(true);
                        coinTxt.text = "+" + (increaseStar * 10).ToString();
                    }
                    else
                    {
                        coinTxt.gameObject.SetActive(false);
                    }


                    MrGameControl.SaveGameData();
                    MrUIMng.mrMainPanel.mrNorListPanel.UpdateItems();
                    MrUIMng.mrMainPanel.mrNorListPanel.chapterPanels[chapter - 1].mrLevelItems[normalChapterLevel].UpdateItem();
                }
                else
                {
                    Debug.Log("没有更多章节");
                }
            }
        });
        // When no ad is available, only a toast is shown and no reward is given.
        ap.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
        {
            TJSDKBase.Instance.ShowToast("暂无广告，请稍后尝试");
        });
        TJAds.ShowReward(ap);
        // The button is hidden as soon as the ad is requested, whether or not the reward arrives.
        videoBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// The rewarded ad replays the level just played with one extra bullet and one extra gold
    /// bullet.
    /// </summary>
    public void VideoBtnClickTwo()
    {
        var ap = new TJAds.Param();
        ap.cbi.Add(TJ.DevKit.EventType.发放奖励, () =>
        {
            Debug.Log("双倍签到奖励");
            isVideoAddBullet = true;
            MrAudioManager.Instance.PlayNorAudioByName("AudioClip/UI");
            // Display already advanced the id unless this was the last level, so the id is stepped
            // back to the level that was played.
            if (!isNormalLevelClear)
            {
                MrGameController.currentLevelId--;
            }
            MrGameController.mrSave.currentLevelId = MrGameController.currentLevelId;
            MrGameController.isStart = false;
            InDisplay();
            MrUIMng.mrGamePanel.Display(DisplayByType.None);

            // Two callbacks go to the loading animation. One restarts play; the other loads the
            // level and then applies the bonus, because the bullet counts must be set after the
            // level loads.
            MrUIMng.LevelLoadingAnim(() =>
            {
                MrGameController.isStart = true;
            }, () =>
            {
                MrGameControl.LoadLevelById(MrGameController.currentLevelId);
                if (isVideoAddBullet)
                {
                    isVideoAddBullet = false;
                    Debug.Log("看广告子弹数量加一");
                    // Bullet arrays are 0-based while level ids start at 1, hence the -1.
                    MrUIMng.mrGamePanel.UpdateBulletInfo(MrGameControl.totalBulletNum[MrGameController.currentLevelId - 1] + 1, MrGameControl.goldBulletNum[MrGameController.currentLevelId - 1] + 1);
                }
            });
            videoBtn.gameObject.SetActive(false);
            videoBtn2.gameObject.SetActive(false);
        });
        ap.cbi.Add(TJ.DevKit.EventType.没有广告, () =>
        {
            TJSDKBase.Instance.ShowToast("暂无广告，请稍后尝试");
        });
        TJAds.ShowReward(ap);
    }

    /// <summary>
    /// Same replay-with-bonus flow as VideoBtnClickTwo, but it costs 200 coins instead of an ad.
    /// The coin title updates immediately, and the save is written only by later save calls.
    /// </summary>
    public void VideoBtn2ClickTwo()
    {
        if (MrGameController.mrSave.coinNum >= 200)
        {
            MrGameController.mrSave.coinNum -= 200;
            UpdateCoin();
            isVideoAddBullet = true;
            MrAudioManager.Instance.PlayNorAudioByName("AudioClip/UI");
            if (!isNormalLevelClear)
            {
                MrGameController.currentLevelId--;
            }
            MrGameController.mrSave.currentLevelId = MrGameController.currentLevelId;
            MrGameController.isStart = false;
            InDisplay();
            MrUIMng.mrGamePanel.Display(DisplayByType.None);
            MrUIMng.LevelLoadingAnim(() =>
            {
                MrGameController.isStart = true;
            }, () =>
            {
                MrGameControl.LoadLevelById(MrGameController.currentLevelId);
                if (isVideoAddBullet)
                {
                    isVideoAddBullet = false;
                    Debug.Log("看广告子弹数量加一");
                    MrUIMng.mrGamePanel.UpdateBulletInfo(MrGameControl.totalBulletNum[MrGameController.currentLevelId - 1] + 1, MrGameControl.goldBulletNum[MrGameController.currentLevelId - 1] + 1);
                }
            });
            videoBtn2.gameObject.SetActive(false);
            videoBtn.gameObject.SetActive(false);
        }
        else
        {
            // When coins are short, the coin title shakes horizontally (40 units, 0.5 s) instead
            // of replaying.
            coinTxtTitle.transform.DOShakePosition(0.5f, new Vector3(40, 0, 0), 40, 90f, true, true).SetEase(Ease.Linear);
        }

    }

    void OnDisable()
    {
        // Keeps the level list in sync with any star changes made while the panel was open.
        MrUIMng.mrMainPanel.mrNorListPanel.UpdateItems();
    }

    public void Display()
    {
        // Must be read before VideoBtnActive and the sprite lookup, which both depend on it.
        starNum = MrUIMng.mrGamePanel.resultStarNum;
        VideoBtnActive();
        title.sprite = commentSprites[starNum];
        recttrans.anchoredPosition = Vector2.zero;
        isVideoAddBullet = false;
        // The bottom buttons start off-screen; DisplayStar slides them in after the stars finish.
        bottomPanel.anchoredPosition = new Vector2(0, -2200);

        Debug.Log("当前关卡：" + MrGameController.currentLevelId);
        int level = MrGameController.currentLevelId;
        // Level ids are 1-based with 16 per chapter. Level 16 gives 16%16 == 0, so chapter 1,
        // index 15; level 17 gives chapter 2, index 0. normalLevelData is indexed by the chapter
        // number itself, then by the 0-based index within the chapter.
        int chapter = ((level % 16) > 0) ? (level / 16 + 1) : (level / 16);
        if (chapter <= MrGameControl.totalChapterNum)
        {
            int normalChapterLevel = level - (chapter - 1) * 16 - 1;
            int temp = MrGameController.mrSave.normalLevelData[chapter][normalChapterLevel];

            Debug.Log("数据："+temp+"关卡："+level+"星星："+starNum);
            // Saved values: 0 or -1 mean not yet scored, -10 means cleared with no stars, and 1–3
            // are the best stars. A first clear adds all stars, raises arriveLevelNum up to
            // totalLevelNum, and unlocks the next level.
            if (temp == 0 || temp==-1)
            {
                MrGameController.mrSave.totalStars += starNum;
                if (MrGameController.mrSave.arriveLevelNum < MrGameController.mrSave.totalLevelNum)
                {
                    MrGameController.mrSave.arriveLevelNum++;
                }

                if (starNum == 0)
                {
                    MrGameController.mrSave.normalLevelData[chapter][normalChapterLevel] = -10;
                }
                else
                {
                    MrGameController.mrSave.normalLevelData[chapter][normalChapterLevel] = starNum;
                }
                Debug.Log("章节：" + chapter + "宿营：" + MrGameController.mrSave.normalLevelData[chapter][normalChapterLevel] + "星星数：" + starNum);

                //解锁下一闯关
                if ((normalChapterLevel + 1) < 16)
                {
                    MrGameController.mrSave.normalLevelData[chapter][normalChapterLevel + 1] = 0;
                }
                else if((chapter + 1) <= MrGameControl.totalChapterNum)
                {
                    MrGameController.mrSave.normalLevelData[chapter + 1][0] = 0;
                }
                
                if (starNum > 0)
                {
                    // Each star is worth 10 coins; for example, 3 stars gives +30.
                    MrGameController.mrSave.coinNum += (starNum*10);
                    Debug.Log("获取金币："+MrGameController.mrSave.coinNum);
                    coinTxt.gameObject.SetActive(true);
                    coinTxt.text = "+" + (starNum * 10).ToString();
                }
                else
                {
                    coinTxt.gameObject.SetActive(false);
                }


                MrGameControl.SaveGameData();
                MrUIMng.mrMainPanel.mrNorListPanel.UpdateItems();
            }
            else
            {
                // A replay rewards only an improvement. With saved 1 and 3 new stars, increaseStar
                // is 2, so +2 stars and +20 coins. A saved -10 counts as zero stars, so the whole
                // new count is added.
                if (starNum > temp)
                {
                    int increaseStar;
                    if (temp == -10)
                    {
                        increaseStar = starNum;
                    }
                    else
                    {
                        increaseStar = starNum - temp;
                    }
                    MrGameController.mrSave.totalStars += increaseStar;
                    if (starNum == 0)
                    {
                        MrGameController.mrSave.normalLevelData[chapter][normalChapterLevel] = -10;
                    }
                    else
                    {
                        MrGameController.mrSave.normalLevelData[chapter][normalChapterLevel] = starNum;
                    }

                    MrGameController.mrSave.coinNum += (increaseStar * 10);
                    Debug.Log("获取金币：" + MrGameController.mrSave.coinNum);

                    coinTxt.gameObject.SetActive(true);
                    coinTxt.text = "+" + (increaseStar * 10).ToString();
                }
                else
                {
                    coinTxt.gameObject.SetActive(false);
                }


                MrGameControl.SaveGameData();
                MrUIMng.mrMainPanel.mrNorListPanel.UpdateItems();
            }
            


            Debug.Log(MrGameController.currentLevelId);
            // Moves to the next level unless this was the last one. The saved current level
            // follows, so a reload resumes at the next level.
            if (MrGameController.currentLevelId < MrGameControl.LevelObjs.Length)
            {
                isNormalLevelClear = false;
                MrGameController.currentLevelId++;
                MrGameController.mrSave.currentLevelId = MrGameController.currentLevelId;

            }
            else
            {
                isNormalLevelClear = true;
            }
        }
        else
        {
            Debug.Log("没有更多章节");
        }


        gameObject.SetActive(true);

        // The top panel sits lower when no coin gain is shown, so there is no gap left by the
        // hidden text.
        if (!coinTxt.gameObject.activeInHierarchy)
        {
            topPanel.anchoredPosition = new Vector2(0, 330f);
            Debug.Log("不显示");
        }
        else
        {
            topPanel.anchoredPosition = new Vector2(0, 473.2f);
            Debug.Log("显示");
        }


        // The stars animate after activation because a coroutine cannot start on an inactive
        // object.
        StartCoroutine(DisplayStar(starNum));
        MrAdManager.Instance.EnableCommentPanel();
        arriveTimes++;
        if (arriveTimes >=3)
        {
            arriveTimes = 0;
            MrAdManager.Instance.ShowInsert();
        }
        // The star count is reported as an analytics event.
        MrAdManager.Event("new_star", starNum.ToString(), string.Empty);
    }

    /// <summary>
    /// Records the current level as cleared with zero stars (-10) and unlocks and advances exactly
    /// as Display does, but without showing the panel or animating stars. A level that already has
    /// stars keeps them, because 0 is not greater than a positive saved value.
    /// </summary>
    public void SkipLevel()
    {
        starNum = 0;

        Debug.Log("当前关卡：" + MrGameController.currentLevelId);
        int level = MrGameController.currentLevelId;
        int chapter = ((level % 16) > 0) ? (level / 16 + 1) : (level / 16);
        if (chapter <= MrGameControl.totalChapterNum)
        {
            int normalChapterLevel = level - (chapter - 1) * 16 - 1;
            int temp = MrGameController.mrSave.normalLevelData[chapter][normalChapterLevel];


            Debug.Log("数据：" + temp + "关卡：" + level + "星星：" + starNum);
            if (temp == 0 || temp == -1)
            {
                MrGameController.mrSave.totalStars += starNum;
                if (MrGameController.mrSave.arriveLevelNum < MrGameController.mrSave.totalLevelNum)
                {
                    MrGameController.mrSave.arriveLevelNum++;
                }

                if (starNum == 0)
                {
                    MrGameController.mrSave.normalLevelData[chapter][normalChapterLevel] = -10;
                }
                else
                {
                    MrGameController.mrSave.normalLevelData[chapter][normalChapterLevel] = starNum;
                }
                Debug.Log("章节：" + chapter + "宿营：" + MrGameController.mrSave.normalLevelData[chapter][normalChapterLevel] + "星星数：" + starNum);

                //解锁下一闯关
                if ((normalChapterLevel + 1) < 16)
                {
                    MrGameController.mrSave.normalLevelData[chapter][normalChapterLevel + 1] = 0;
                }
                else if ((chapter + 1) <= MrGameControl.totalChapterNum)
                {
                    MrGameController.mrSave.normalLevelData[chapter + 1][0] = 0;
                }

                if (starNum > 0)
                {
                    MrGameController.mrSave.coinNum += (starNum * 10);
                    Debug.Log("获取金币：" + MrGameController.mrSave.coinNum);
                    coinTxt.gameObject.SetActive(true);
                    coinTxt.text = "+" + (starNum * 10).ToString();
                }
                else
                {
                    coinTxt.gameObject.SetActive(false);
                }


                MrGameControl.SaveGameData();
                MrUIMng.mrMainPanel.mrNorListPanel.UpdateItems();
            }
            else
            {
                if (starNum > temp)
                {
                    int increaseStar;
                    if (temp == -10)
                    {
                        increaseStar = starNum;
                    }
                    else
                    {
                        increaseStar = starNum - temp;
                    }
                    MrGameController.mrSave.totalStars += increaseStar;
                    if (starNum == 0)
                    {
                        MrGameController.mrSave.normalLevelData[chapter][normalChapterLevel] = -10;
                    }
                    else
                    {
                        MrGameController.mrSave.normalLevelData[chapter][normalChapterLevel] = starNum;
                    }

                    MrGameController.mrSave.coinNum += (increaseStar * 10);
                    Debug.Log("获取金币：" + MrGameController.mrSave.coinNum);

                    coinTxt.gameObject.SetActive(true);
                    coinTxt.text = "+" + (increaseStar * 10).ToString();
                }
                else
                {
                    coinTxt.gameObject.SetActive(false);
                }


                MrGameControl.SaveGameData();
                MrUIMng.mrMainPanel.mrNorListPanel.UpdateItems();
            }



            Debug.Log(MrGameController.currentLevelId);
            if (MrGameController.currentLevelId < MrGameControl.LevelObjs.Length)
            {
                isNormalLevelClear = false;
                MrGameController.currentLevelId++;
                MrGameController.mrSave.currentLevelId = MrGameController.currentLevelId;

            }
            else
            {
                isNormalLevelClear = true;
            }
        }
        else
        {
            Debug.Log("没有更多章节");
        }

        MrAdManager.Instance.EnableCommentPanel();
        // Skipped levels count toward the same every-third interstitial as normal results.
        arriveTimes++;
        if (arriveTimes >= 3)
        {
            arriveTimes = 0;
            MrAdManager.Instance.ShowInsert();
        }
    }

    public void InDisplay()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// When the last level is done, this closes to the main panel. Otherwise the id was already
    /// advanced by Display, so only the transition is chosen: id 17 gives 17 % 16 == 1, the first
    /// level of chapter 2, which plays the chapter intro; other ids use the loading animation.
    /// </summary>
    public void NextLevelBtnClick()
    {
        if (isNormalLevelClear)
        {
            CloseBtnClick();
        }
        else
        {
            MrAudioManager.Instance.PlayNorAudioByName("AudioClip/UI");
            Debug.Log("下一关");
            MrGameController.isStart = false;
            InDisplay();
            MrUIMng.mrGamePanel.Display(DisplayByType.resultNext);

            if (MrGameController.currentLevelId <= MrGameControl.totalChapterNum * 16)
            {
                if (MrGameController.currentLevelId % 16 != 1)
                {
                    MrUIMng.LevelLoadingAnim(() =>
                    {
                        MrGameController.isStart = true;
                    }, () =>
                    {
                        MrGameControl.NextLevel();
                    });
                }
                else
                {
                    MrUIMng.mrGamePanel.PlayComeChapterAnim(() =>
                    {
                        MrGameControl.NextLevel();
                    });
                }

            }
            else
            {
                Debug.Log("没有此关卡");
            }
        }
    }

    public void CloseBtnClick()
    {
        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/UI");
        MrUIMng.mrMainPanel.Display();
        // The panel slides down 2300 units over 0.5 s and is deactivated only when the tween
        // completes.
        recttrans.DOAnchorPosY(-2300, 0.5f).OnComplete(() =>
        {
            InDisplay();
        });
        MrUIMng.mrGamePanel.InDisplay();
    }

    IEnumerator ClearAsset()
    {
        // Waits 0.4 s before asking the controller to clear its assets.
        yield return new WaitForSeconds(0.4f);
        MrGameControl.ClearAsset();
    }

    public void RestartBtnClick()
    {
        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/UI");
        // Same step-back as the paid replays, so the level just played reloads, but without the
        // bullet bonus.
        if (!isNormalLevelClear)
        {
            MrGameController.currentLevelId--;
        }
        MrGameController.mrSave.currentLevelId = MrGameController.currentLevelId;
        MrGameController.isStart = false;
        InDisplay();
        MrUIMng.mrGamePanel.Display(DisplayByType.None);

        MrUIMng.LevelLoadingAnim(() =>
        {
            MrGameController.isStart = true;
        }, () =>
        {
            MrGameControl.LoadLevelById(MrGameController.currentLevelId);
        });
        MrAdManager.Event("new_restart_game", "result", string.Empty);
    }

    IEnumerator DisplayStar(int num)
    {
        for (int i = 0; i < starImgs.Length; i++)
        {
            starImgs[i].enabled = false;
        }

        // Stars appear one every 0.4 s. With zero stars, one extra pause keeps the bottom panel
        // from arriving instantly.
        for (int i = 0; i < num; i++)
        {
            starImgs[i].enabled = true;
            yield return new WaitForSeconds(0.4f);
        }

        if (num == 0)
        {
            yield return new WaitForSeconds(0.4f);
        }
        // Slides the buttons from -2200 to -330 over 0.3 s once the stars are shown.
        bottomPanel.DOAnchorPosY(-330, 0.3f);
    }

    public int GetCoin(int starNum)
    {
        int currentCoinNum = 0;
        switch(starNum)
        {
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
        }

        return currentCoinNum;
    }

    /// <summary>
    /// The new total is written to the save at once, then the title counts up from the old value
    /// over 0.5 s. The final callback snaps the title to the saved value in case the tween's last
    /// step differs. Persisting the save to disk is left to the caller.
    /// </summary>
    public void CoinAnim(int addCoinNum)
    {
        int temp = MrGameController.mrSave.coinNum;
        int currentCoinNum = temp + addCoinNum;
        MrGameController.mrSave.coinNum = currentCoinNum;
        DOTween.To(() => {
            return temp;
        }, (x) =>
        {
            coinTxtTitle.text = x.ToString();
        }, currentCoinNum, 0.5f).OnComplete(() =>
        {
            coinTxtTitle.text = MrGameController.mrSave.coinNum.ToString();
        });

    }

    public void UpdateCoin()
    {
        coinTxtTitle.text = MrGameController.mrSave.coinNum.ToString();
    }

    public void PlayCoinEffect()
    {
        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/coin");
        // The first child of the coin title must carry a ParticleSystem.
        coinTxtTitle.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
    }

    public void AddCoinBtnClick()
    {
        // Type 4 tells the shop to send its reward coins back to this panel.
        MrUIMng.mrShopPanel.Display(4);
    }
}
