/*
 * Drives the game's redeem, rating, ad, cross-promo, audio and tip logic through the Play helper,
 * then checks the lines the SDK and engine print, the save's coin count and which panels are
 * active. Each test opens with Play.Start(), and Play.Wait moves game time on so coroutines and
 * delayed destroys get their frames. Calling Play.Start(Play.Folder) restarts on the same folder,
 * so later checks show what the save and PlayerPrefs kept. Some tests read Play.Printed only to
 * drop it, relying on it returning what was printed since its last call.
 */
using DALVANIX.MyBoyLogic;
using UnityEngine;
using Xunit;

public class AdTests
{
    [Fact]
    public void J5_TheOtherModeOpensItsPanelAndAsksForItsScene()
    {
        Play.Start();
        var main = Play.Get<MrMainPanel>();
        main.LoadLevelSelectUIPanel();
        Assert.True(main.levelSelectUIPanel.gameObject.activeSelf);
        Play.Game.LoadYueYuScene();
        string printed = Play.Printed();
        Assert.Contains("TJGsa.Event: new_start_gameA 启动火柴人越狱=启动火柴人越狱", printed);
        Assert.Contains("SceneManager.LoadScene: MainGameScene", printed);
        // On a fresh save LoadYueYuScene picks level 1; once unLockedLevel is 4 it picks 4, so the
        // chosen level follows that key.
        Assert.Equal(1, LevelSelectController.selectedLevel);
        PlayerPrefs.SetInt("unLockedLevel", 4);
        Play.Game.LoadYueYuScene();
        Assert.Equal(4, LevelSelectController.selectedLevel);
    }

    [Fact]
    public void J11_ARedeemCodePaysItsFamilysCoinsOnce()
    {
        Play.Start();
        MrAdManager ad = MrAdManager.Instance;
        ad.RedeemOpenBtnClick();
        Assert.True(ad.redeemPanel.gameObject.activeSelf);
        ad.redeemInput.text = "AHCRYY000123";
        ad.RedeemBtnClick();
        Assert.Equal(200, Play.Save.coinNum);
        Assert.Equal("恭喜获得500镑", ad.tipsTxt.text);
        // Waiting 2.1 s lets the first tip finish, because a tip asked for while one shows is
        // dropped (see J16); without the wait the invalid-code text could not be checked.
        Play.Wait(2.1f);
        ad.RedeemBtnClick();
        Assert.Equal(200, Play.Save.coinNum);
        Assert.Equal("无效的兑换码", ad.tipsTxt.text);
        ad.RedeemPanelCloseClick();
        Play.Wait(0.6f);
        Assert.False(ad.redeemPanel.gameObject.activeSelf);
    }

    [Fact]
    public void RedeemCodesOfEachFamilyPayTheirCoinsAndMalformedOrReusedOnesNothing()
    {
        Play.Start();
        MrAdManager ad = MrAdManager.Instance;
        // B pays 400, then C adds 600 on top of that to reach 1000.
        Assert.True(ad.RedeemCode("BHCRYY000001"));
        Assert.Equal(400, Play.Save.coinNum);
        Assert.True(ad.RedeemCode("CHCRYY999999"));
        Assert.Equal(1000, Play.Save.coinNum);
        // All six are rejected: B is already spent, then five digits, seven digits, an unknown
        // family letter, a letter among the digits, and number zero.
        foreach (string code in new[] { "BHCRYY000002", "AHCRYY00001", "AHCRYY0000001", "XHCRYY000001", "AHCRYY00a001", "AHCRYY000000" })
        {
            Assert.False(ad.RedeemCode(code));
        }
        Assert.Equal(1000, Play.Save.coinNum);
        // After the restart family C stays spent, while A, tried above only with bad codes, still
        // pays, so a rejected code uses nothing up.
        Play.Start(Play.Folder);
        Assert.False(MrAdManager.Instance.RedeemCode("CHCRYY000005"));
        Assert.True(MrAdManager.Instance.RedeemCode("AHCRYY000001"));
    }

    [Fact]
    public void J12_TheFourthResultOpensTheRatingPromptAndRatingPays500Once()
    {
        Play.Start();
        MrAdManager ad = MrAdManager.Instance;
        ad.isOpenAd = true;
        TJApp.channel = "oppo";
        // The prompt stays shut through the first three calls and opens on the fourth.
        for (int i = 1; i <= 4; i++)
        {
            Assert.False(ad.commitPanel.gameObject.activeSelf);
            ad.EnableCommentPanel();
        }
        Assert.True(ad.commitPanel.gameObject.activeSelf);
        // The channel string set above reaches RateGame as the matching channel name, and rating
        // pays 500 coins.
        ad.CommitBtnClick();
        Assert.Contains("TJSDKBase.RateGame: oppo", Play.Printed());
        Assert.Equal(500, Play.Save.coinNum);
        Play.Wait(0.4f);
        Assert.False(ad.commitPanel.gameObject.activeSelf);
        // After a restart on the same folder, eight more results still open no prompt.
        Play.Start(Play.Folder);
        Assert.False(PromptOpensWithin(8, true));
    }

    /// <summary>
    /// Sets the ads switch, reports results calls times and tells whether the rating prompt ended
    /// up open.
    /// </summary>
    private static bool PromptOpensWithin(int calls, bool adsOn)
    {
        MrAdManager.Instance.isOpenAd = adsOn;
        for (int i = 0; i < calls; i++) MrAdManager.Instance.EnableCommentPanel();
        return MrAdManager.Instance.commitPanel.gameObject.activeSelf;
    }

    [Fact]
    public void TheRatingPromptShowsOnceADayAndNeverOn4399OrWithAdsOff()
    {
        Play.Start();
        // With ads off, or on the 4399 channel, eight results open nothing; with neither, four are
        // enough.
        Assert.False(PromptOpensWithin(8, false));
        TJApp.channel = "4399";
        Assert.False(PromptOpensWithin(8, true));
        TJApp.channel = "";
        Assert.True(PromptOpensWithin(4, true));
        // Closing without rating also keeps the prompt shut, both for the rest of this run and
        // after a restart.
        MrAdManager.Instance.CommitPanelCloseClick();
        Play.Wait(0.4f);
        Assert.False(PromptOpensWithin(8, true));

        Play.Start(Play.Folder);
        Assert.False(PromptOpensWithin(8, true));
        // Writing an earlier day into CommentTime makes the prompt due again after the next
        // restart.
        PlayerPrefs.SetString("CommentTime", "2020,1,1");
        Play.Start(Play.Folder);
        Assert.True(PromptOpensWithin(4, true));
    }

    [Fact]
    public void J13_AdsReachTheSdkOnlyWhenOnAndAMissingAdGivesAToast()
    {
        Play.Start();
        MrAdManager ad = MrAdManager.Instance;
        bool paid = false;
        // isOpenAd is not yet set, so none of these calls reach TJAds, the reward callback never
        // runs and the icon is still hidden 4 s later.
        ad.ShowInsert();
        ad.ShowIncent(() => paid = true);
        ad.ShowBanner();
        ad.WaitTimeToActiveHuTui();
        Play.Wait(4);
        Assert.DoesNotContain("TJAds", Play.Printed());
        Assert.False(paid);
        Assert.False(ad.hutuiImg.gameObject.activeSelf);

        ad.isOpenAd = true;
        ad.ShowInsert();
        ad.ShowIncent(() => paid = true);
        Assert.True(paid);
        // With no reward ad the callback is skipped and a toast is printed instead, so paid keeps
        // true from the call before.
        TJAds.rewardAvailable = false;
        ad.ShowIncent(() => paid = false);
        Assert.True(paid);
        string printed = Play.Printed();
        Assert.Contains("TJAds.ShowNormal", printed);
        Assert.Contains("TJSDKBase.ShowToast: 暂无广告，请稍后尝试", printed);

        // The banner request is printed only after about three seconds; after CloseBanner none is
        // printed over the next 61 s.
        ad.ShowBanner();
        Play.Wait(3.1f);
        Assert.Contains("TJAds.ShowBanner: 游戏界面", Play.Printed());
        ad.CloseBanner();
        Play.Wait(61);
        Assert.DoesNotContain("TJAds.ShowBanner", Play.Printed());
    }

    [Fact]
    public void J13_TheCrossPromoIconAndAnalyticsReachTheSdk()
    {
        Play.Start();
        MrAdManager ad = MrAdManager.Instance;
        ad.isOpenAd = true;
        ad.WaitTimeToActiveHuTui();
        Play.Wait(3.1f);
        Assert.True(ad.hutuiImg.gameObject.activeSelf);
        ad.ShowHuTui();
        ad.CloseHuTui();
        Assert.False(ad.hutuiImg.gameObject.activeSelf);
        string printed = Play.Printed();
        Assert.Contains("TJMain.ShowIconEvent", printed);
        Assert.Contains("TJMain.OpenIconUrl: icon", printed);
        Assert.Contains("TJMain.FreshAdData: icon", printed);
        TJApp.channel = "vivo";
        ad.ActiveHuTui();
        Assert.False(ad.hutuiImg.gameObject.activeSelf);
        // Drops earlier output so the exact match below sees only the five analytics lines.
        Play.Printed();

        MrAdManager.LevelStart("L1");
        MrAdManager.LevelFinish("L1");
        MrAdManager.LevelFail("L1");
        MrAdManager.Event("e1");
        // A key and value go into the event's dictionary and are printed as k=v after the id.
        MrAdManager.Event("e2", "k", "v");
        Assert.Equal(new[] { "TJGsa.LevelStart: L1", "TJGsa.LevelFinish: L1", "TJGsa.LevelFail: L1", "TJGsa.Event: e1", "TJGsa.Event: e2 k=v" },
            Play.Printed().Trim().Split('\n'));
    }

    [Fact]
    public void J14_ClipsPlayOnTheirSourcesAndOneShotSourcesGoAwayAfterTheClip()
    {
        Play.Start();
        MrAudioManager audio = MrAudioManager.Instance;
        audio.StopBGM();
        Assert.False(audio.bgAudio.isPlaying);
        audio.PlayBGM();
        Assert.True(audio.bgAudio.isPlaying);
        audio.PlayNorAudioByName(MrAudioManager.clip_coin);
        Assert.Equal("AudioClip/coin", audio.normalAudio.clip.name);
        Assert.True(audio.normalAudio.isPlaying);
        audio.PlayOthAudioByName(MrAudioManager.clip_bomb);
        Assert.Equal("AudioClip/bomb", audio.otherAudio.clip.name);

        audio.PlayerPlayAudio(MrAudioManager.clip_gun);
        // Every loaded clip lasts one second: the first PlayerAudio, made at 0 s, is gone by 1.1
        // s, while the second, made at 0.5 s, is found at 1.1 s and gone by 1.6 s.
        GameObject first = Engine.Find("PlayerAudio");
        Play.Wait(0.5f);
        // Turning IsAudio off mutes the shared source and the new one-shot source but leaves the
        // earlier one-shot unmuted.
        audio.IsAudio = false;
        audio.PlayerPlayAudio(MrAudioManager.clip_gun);
        Assert.True(audio.normalAudio.mute);
        Play.Wait(0.6f);
        // A destroyed object compares equal to null, yet its components can still be read below.
        Assert.True(first == null);
        AudioSource second = Engine.Find("PlayerAudio").GetComponent<AudioSource>();
        Assert.Equal("AudioClip/开枪音效", second.clip.name);
        Assert.True(second.mute);
        Assert.False(first.GetComponent<AudioSource>().mute);
        Play.Wait(0.5f);
        Assert.Null(Engine.Find("PlayerAudio"));

        audio.PlayDeathAudio();
        Assert.StartsWith("AudioClip/死亡音效", Engine.Find("DeathAudio").GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void J16_ATipShowsFadesAndHidesAndOneAskedForMeanwhileIsDropped()
    {
        Play.Start();
        MrAdManager ad = MrAdManager.Instance;
        ad.ShowTips("一");
        ad.ShowTips("二");
        Assert.Equal("一", ad.tipsTxt.text);
        Assert.True(ad.tipsTxt.gameObject.activeSelf);
        Play.Wait(1.5f);
        // Part-way through, the tip is partly faded; by 2.1 s it is hidden.
        Assert.InRange(ad.tipsTxt.color.a, 0.3f, 0.7f);
        Play.Wait(0.6f);
        Assert.False(ad.tipsTxt.gameObject.activeSelf);
        ad.ShowTips("三");
        Assert.Equal("三", ad.tipsTxt.text);
        Assert.Equal(1f, ad.tipsTxt.color.a);
        Assert.True(ad.tipsTxt.gameObject.activeSelf);
    }
}
