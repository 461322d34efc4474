/*
 * Pins down the result screen's rules for coins, stars and unlocking: replays pay only for stars
 * above the best so far, zero stars are stored as -10, the ends of a chapter and of the game, the
 * ad and coin retries, the ad for three stars, skipping, and how often ads and the rating prompt
 * appear. Play.Win sets the star count on the HUD before killing every enemy, so each test picks
 * its result directly.
 */
using UnityEngine;
using Xunit;

public class ResultRuleTests
{
    [Fact]
    public void AReplayPaysOnlyTheImprovement()
    {
        Play.Start();
        Play.PlayLevel(1);
        Play.Win(1);
        var result = Play.Get<MrResultPanel>();
        result.RestartBtnClick();
        Play.Wait(2);
        Play.Win(3);
        // Worked: 1 star paid 10, so replaying for 3 pays (3 - 1) × 10 = +20, leaving 30 coins and
        // a best of 3.
        Assert.Equal("+20", result.coinTxt.text);
        Assert.Equal(30, Play.Save.coinNum);
        Assert.Equal(3, Play.Save.totalStars);
        Assert.Equal(1, Play.Save.arriveLevelNum);
        result.RestartBtnClick();
        Play.Wait(2);
        Play.Win(2);
        // A worse replay, 2 after 3, pays nothing and hides the coin label, and the stored best
        // stays 3.
        Assert.False(result.coinTxt.gameObject.activeSelf);
        Assert.Equal(30, Play.Save.coinNum);
        Assert.Equal(3, Play.Save.normalLevelData[1][0]);
    }

    [Fact]
    public void ZeroStarsAreStoredAsMinusTenAndALaterStarCountsWhole()
    {
        Play.Start();
        Play.PlayLevel(1);
        Play.Win(0);
        var result = Play.Get<MrResultPanel>();
        // Zero stars store -10, yet level 2 is still unlocked at [1][1].
        Assert.Equal(-10, Play.Save.normalLevelData[1][0]);
        Assert.Equal(0, Play.Save.normalLevelData[1][1]);
        Assert.False(result.coinTxt.gameObject.activeSelf);
        Assert.Equal(330f, result.topPanel.anchoredPosition.y);
        result.RestartBtnClick();
        Play.Wait(2);
        Play.Win(1);
        Assert.Equal(1, Play.Save.totalStars);
        // A later single star pays the full 10 coins and adds 1 star, since -10 counts as no
        // stars.
        Assert.Equal(10, Play.Save.coinNum);
        Assert.Equal(1, Play.Save.normalLevelData[1][0]);
    }

    [Fact]
    public void AChaptersLastLevelUnlocksTheNextChapterWhoseIntroPlaysOnNext()
    {
        Play.Start();
        // Level 16 is the last slot of chapter 1, [1][15]; unlocking it by hand lets the test play
        // it, and winning opens chapter 2's first slot, [2][0], which is level 17.
        Play.Save.normalLevelData[1][15] = 0;
        Play.PlayLevel(16);
        Play.Win(1);
        Assert.Equal(0, Play.Save.normalLevelData[2][0]);
        Assert.True(Play.Get<MrLevelItem>("LevelItem17").levelBtn.interactable);
        Play.Get<MrResultPanel>().NextLevelBtnClick();
        Play.Wait(1);
        Assert.Equal("第2章", Play.Get<MrGamePanel>().chapterTxt.text);
        Assert.False(MrGameController.isStart);
        Play.Wait(1.5f);
        Assert.Equal("Level17(Clone)", Play.Game.currentLevelObj.name);
        Assert.Equal("bg2", Play.Get<MrBgControl>().bgImg.sprite.name);
        Assert.True(MrGameController.isStart);
    }

    [Fact]
    public void TheLastLevelMarksTheListClearedAndNextGoesBackToTheMenu()
    {
        Play.Start();
        Play.Save.normalLevelData[5][15] = 0;
        Play.PlayLevel(80);
        Play.Win(2);
        var result = Play.Get<MrResultPanel>();
        Assert.True(result.isNormalLevelClear);
        // Level 80 sits at [5][15], the last slot of the last chapter; no level follows, so the id
        // stays 80 and Next returns to the menu.
        Assert.Equal(80, MrGameController.currentLevelId);
        result.NextLevelBtnClick();
        Play.Wait(0.6f);
        Assert.True(Play.Get<MrMainPanel>().gameObject.activeSelf);
        Assert.False(result.gameObject.activeSelf);
    }

    [Fact]
    public void ARetryReplaysTheLevelWithOneMoreBulletForAnAdOrFor200Coins()
    {
        Play.Start();
        Play.PlayLevel(1);
        Play.Win(1);
        var result = Play.Get<MrResultPanel>();
        var hud = Play.Get<MrGamePanel>();
        Assert.True(result.videoBtn2.gameObject.activeSelf);
        // The ad retry replays level 1 with one extra bullet, 4 in total and 2 gold, against the
        // usual 3 and 1.
        result.VideoBtnClickTwo();
        Play.Wait(2);
        Assert.Equal(1, MrGameController.currentLevelId);
        Assert.Equal("4", hud.totalBulletTxt.text);
        Assert.Equal("2", hud.goldBulletTxt.text);
        Assert.True(MrGameController.isStart);

        Play.Win(1);
        Play.Save.coinNum = 250;
        // The coin retry costs 200: 250 goes to 50, shown at once on the result's coin counter.
        result.VideoBtn2ClickTwo();
        Assert.Equal(50, Play.Save.coinNum);
        Assert.Equal("50", result.coinTxtTitle.text);
        Play.Wait(2);
        Assert.Equal(1, MrGameController.currentLevelId);
        Assert.Equal("4", hud.totalBulletTxt.text);
    }

    [Fact]
    public void TheCoinRetryShortOf200CoinsShakesTheCounterAndChargesNothing()
    {
        Play.Start();
        Play.PlayLevel(1);
        Play.Win(1);
        var result = Play.Get<MrResultPanel>();
        Vector3 start = result.coinTxtTitle.transform.position;
        // The single-star win left only 10 coins, so the coin retry shakes the counter for a few
        // frames, puts it back and charges nothing; the result stays open and the id stays at 2,
        // where the win moved it.
        result.VideoBtn2ClickTwo();
        bool shaken = false;
        for (int frame = 0; frame < 5; frame++)
        {
            Play.Wait(0.02f);
            shaken |= start.x != result.coinTxtTitle.transform.position.x;
        }
        Assert.True(shaken);
        Play.Wait(0.5f);
        Assert.Equal(start.x, result.coinTxtTitle.transform.position.x);
        Assert.Equal(10, Play.Save.coinNum);
        Assert.True(result.gameObject.activeSelf);
        Assert.False(Play.Get<MrLoading>().gameObject.activeSelf);
        Assert.Equal(2, MrGameController.currentLevelId);
    }

    [Fact]
    public void ThreeStarsForAnAdGoToTheLevelJustPlayed()
    {
        Play.Start();
        Play.PlayLevel(1);
        Play.Win(1);
        // The ad turns this 1-star result into 3 stars for level 1, paying the +20 difference and
        // showing only stars[2] on its list item.
        Play.Get<MrResultPanel>().VideoBtnClick();
        Assert.Equal(3, Play.Save.normalLevelData[1][0]);
        Assert.Equal(0, Play.Save.normalLevelData[1][1]);
        Assert.Equal(3, Play.Save.totalStars);
        Assert.Equal(30, Play.SavedFile().coinNum);
        Assert.Equal("+20", Play.Get<MrResultPanel>().coinTxt.text);
        MrLevelItem item = Play.Get<MrLevelItem>("LevelItem1");
        Assert.True(item.stars[2].activeSelf);
        Assert.False(item.stars[0].activeSelf);
    }

    [Fact]
    public void SkippingStoresTheLevelAsMinusTenAndUnlocksTheNext()
    {
        Play.Start();
        // Skipping at startup, with no level played, stores level 1 as -10, pays no coins and
        // moves on to level 2.
        Play.Get<MrResultPanel>().SkipLevel();
        MrSave saved = Play.SavedFile();
        Assert.Equal(-10, saved.normalLevelData[1][0]);
        Assert.Equal(0, saved.normalLevelData[1][1]);
        Assert.Equal(0, saved.coinNum);
        Assert.Equal(2, MrGameController.currentLevelId);
        Assert.True(Play.Get<MrLevelItem>("LevelItem2").levelBtn.interactable);
    }

    [Fact]
    public void EveryThirdResultShowsAnInterstitialAndTheFourthOpensTheRatingPrompt()
    {
        Play.Start();
        MrAdManager.Instance.isOpenAd = true;
        Play.PlayLevel(1);
        var result = Play.Get<MrResultPanel>();
        // Each pass wins level 1 and replays it; only the third result prints the interstitial
        // call and only the fourth shows the commit panel.
        for (int i = 1; i <= 4; i++)
        {
            Play.Printed();
            Play.Win(1);
            Assert.Equal(i == 3, Play.Printed().Contains("TJAds.ShowNormal"));
            Assert.Equal(i == 4, MrAdManager.Instance.commitPanel.gameObject.activeSelf);
            result.RestartBtnClick();
            Play.Wait(2);
        }
    }
}
