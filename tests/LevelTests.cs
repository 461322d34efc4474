/*
 * Exercises playing levels: starting from the menu, choosing from the level list, winning, the
 * result screen's next, replay and close buttons, the loading overlay, and enemy skins. Each test
 * starts a fresh game with Play.Start and moves time on with Play.Wait, so the asserts between
 * waits pin down when each step happens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    [Fact]
    public void J3_PlayShowsTheHudAndLoadsTheLevelAfterTheChapterIntro()
    {
        Play.Start();
        var hud = Play.Get<MrGamePanel>();
        Play.Get<MrMainPanel>().PlayBtnClick();
        Assert.True(hud.gameObject.activeSelf);
        // Level 1 opens a chapter, so pressing play shows the HUD but loads nothing yet; the
        // chapter text is up by 1.1 seconds with play not started, and the level appears by 3.6
        // seconds.
        Assert.True(Play.Game.currentLevelObj == null);
        Play.Wait(1.1f);
        Assert.Equal("第1章", hud.chapterTxt.text);
        Assert.False(MrGameController.isStart);
        Play.Wait(2.5f);
        Assert.Equal("Level1(Clone)", Play.Game.currentLevelObj.name);
        // Level 1 starts with 3 bullets, 1 of them gold; level 2 below starts with 4.
        Assert.Equal("3", hud.totalBulletTxt.text);
        Assert.Equal("1", hud.goldBulletTxt.text);
        Image bg = Play.Get<MrBgControl>().bgImg;
        Assert.Equal("bg1", bg.sprite.name);
        // The background is moved so its height matches the level's bgTarget.
        Assert.Equal(Play.Game.currentMrLevel.bgTarget.position.y, bg.transform.position.y);
        Assert.True(MrGameController.isStart);
        Assert.False(Play.Get<MrMainPanel>().gameObject.activeSelf);

        // A level inside a chapter loads at once, with no intro.
        Play.Start(Play.Folder);
        // Level 2 is not a chapter's first level, so the click loads it straight away and the
        // chapter text never shows.
        MrGameController.currentLevelId = 2;
        Play.Get<MrMainPanel>().PlayBtnClick();
        Assert.Equal("Level2(Clone)", Play.Game.currentLevelObj.name);
        Assert.Equal("4", Play.Get<MrGamePanel>().totalBulletTxt.text);
        Play.Wait(1.1f);
        Assert.True(MrGameController.isStart);
        Assert.False(Play.Get<MrGamePanel>().chapterTxt.gameObject.activeSelf);
    }

    [Fact]
    public void J4_LevelListShowsEachLevelsStateAndLoadsAReachedLevel()
    {
        Play.Start();
        // Level 1 gets 2 stars and level 2 becomes the current level with 0, while level 3 stays
        // locked at -1.
        Play.Save.normalLevelData[1][0] = 2;
        Play.Save.normalLevelData[1][1] = 0;
        Play.Save.arriveLevelNum = 1;
        Play.Game.SaveGameData();
        Play.Start(Play.Folder);
        var main = Play.Get<MrMainPanel>();
        MrNorListPanel list = main.mrNorListPanel;
        main.NormalListBtnClick();
        Play.Wait(0.4f);
        Assert.Equal(1258f, list.panel.anchoredPosition.y);
        Assert.Equal("1/80", list.levelTxt.text);
        var first = Play.Get<MrLevelItem>("LevelItem1");
        var second = Play.Get<MrLevelItem>("LevelItem2");
        var third = Play.Get<MrLevelItem>("LevelItem3");
        // A level item activates only the star object for its count, stars[count - 1], so 2 stars
        // show stars[1] alone.
        Assert.True(first.stars[1].activeSelf);
        Assert.False(first.stars[0].activeSelf);
        Assert.True(second.currentImg.enabled);
        Assert.True(second.levelBtn.interactable);
        Assert.True(third.unableImg.enabled);
        Assert.False(third.levelBtn.interactable);
        list.CloseBtnClick();
        Play.Wait(0.4f);
        Assert.False(list.gameObject.activeSelf);

        main.NormalListBtnClick();
        // Picking a reached level loads it at once and marks it selected; the menu hides by 1.1
        // seconds.
        second.LevelBtnClick();
        Assert.Equal("Level2(Clone)", Play.Game.currentLevelObj.name);
        Assert.True(second.selectImg.enabled);
        Play.Wait(1.1f);
        Assert.False(main.gameObject.activeSelf);
        Assert.True(Play.Get<MrGamePanel>().gameObject.activeSelf);
        Assert.True(MrGameController.isStart);
    }

    [Fact]
    public void J9_WinningALevelShowsTheStarsPaysAndUnlocksTheNextLevel()
    {
        Play.Start();
        Play.PlayLevel(1);
        var result = Play.Get<MrResultPanel>();
        // One dead enemy is not enough for CheckSuccessLevel to open the result screen; Play.Win
        // below kills them all.
        Play.Game.currentMrLevel.enemys[0].isDead = true;
        Play.Game.currentMrLevel.CheckSuccessLevel();
        Assert.False(result.gameObject.activeSelf);

        Play.Win(3);
        Assert.True(result.gameObject.activeSelf);
        Assert.False(MrGameController.isStart);
        // Stars appear one at a time: the first at once, the second by 0.45 seconds, the third by
        // 1.55 seconds.
        Assert.True(result.starImgs[0].enabled);
        Assert.False(result.starImgs[1].enabled);
        Play.Wait(0.45f);
        Assert.True(result.starImgs[1].enabled);
        Assert.False(result.starImgs[2].enabled);
        Play.Wait(1.1f);
        Assert.True(result.starImgs[2].enabled);
        Assert.Equal(-330f, result.bottomPanel.anchoredPosition.y);
        // Three stars pay 10 coins each, +30, and the file already holds the new totals, with
        // level 2 unlocked at [1][1] and the current id moved on to 2.
        Assert.Equal("+30", result.coinTxt.text);
        MrSave saved = Play.SavedFile();
        Assert.Equal(30, saved.coinNum);
        Assert.Equal(3, saved.totalStars);
        Assert.Equal(1, saved.arriveLevelNum);
        Assert.Equal(3, saved.normalLevelData[1][0]);
        Assert.Equal(0, saved.normalLevelData[1][1]);
        Assert.Equal(2, MrGameController.currentLevelId);
        Assert.True(Play.Get<MrLevelItem>("LevelItem1").stars[2].activeSelf);
        Assert.True(Play.Get<MrLevelItem>("LevelItem2").levelBtn.interactable);
    }

    [Fact]
    public void J10_ResultGoesOnToTheNextLevelReplaysItOrGoesBackToTheMenu()
    {
        Play.Start();
        Play.PlayLevel(1);
        Play.Win(2);
        var result = Play.Get<MrResultPanel>();
        var loading = Play.Get<MrLoading>();
        // Next hides the result and covers the switch with the loading overlay, which is gone
        // again after 2 seconds with level 2 running.
        result.NextLevelBtnClick();
        Assert.False(result.gameObject.activeSelf);
        Assert.True(loading.gameObject.activeSelf);
        Play.Wait(2);
        Assert.Equal("Level2(Clone)", Play.Game.currentLevelObj.name);
        Assert.False(loading.gameObject.activeSelf);
        Assert.True(MrGameController.isStart);

        Play.Win(1);
        GameObject played = Play.Game.currentLevelObj;
        // Restart keeps level id 2 and destroys the played instance, so the old reference compares
        // equal to null.
        result.RestartBtnClick();
        Play.Wait(2);
        Assert.Equal(2, MrGameController.currentLevelId);
        Assert.Equal("Level2(Clone)", Play.Game.currentLevelObj.name);
        Assert.True(played == null);

        Play.Win(1);
        result.CloseBtnClick();
        Play.Wait(0.6f);
        Assert.True(Play.Get<MrMainPanel>().gameObject.activeSelf);
        Assert.False(Play.Get<MrGamePanel>().gameObject.activeSelf);
        Assert.False(result.gameObject.activeSelf);
        Assert.True(Play.Game.currentLevelObj == null);
    }

    [Fact]
    public void J15_LoadingOverlayCoversTheWorkThenFadesAndRunsTheLastCallback()
    {
        Play.Start();
        var loading = Play.Get<MrLoading>();
        var order = new List<string>();
        // The second callback runs when the overlay is fully shown (alpha 1, about 0.32 seconds
        // in) and the first only after it fades back to alpha 0; the order list records the alpha
        // seen at each call.
        MrUIManager.Instance.LevelLoadingAnim(() => order.Add("after " + loading.cg.alpha), () => order.Add("covered " + loading.cg.alpha));
        Assert.True(loading.gameObject.activeSelf);
        Assert.Equal(0f, loading.cg.alpha);
        Play.Wait(0.32f);
        Assert.Equal(new[] { "covered 1" }, order);
        Assert.Equal("正在加载", loading.loadTxt.text);
        Play.Wait(0.7f);
        // The loading text grows trailing dots while the overlay is up.
        Assert.StartsWith("正在加载...", loading.loadTxt.text);
        Play.Wait(1);
        Assert.Equal(new[] { "covered 1", "after 0" }, order);
        Assert.False(loading.gameObject.activeSelf);
    }

    [Fact]
    public void J18_UpdateEnemySkinGivesEachPartItsSpriteByName()
    {
        Play.Start();
        Play.Game.LoadLevelById(2);
        MrLevel level = Play.Game.currentMrLevel;
        level.UpdateEnemySkin();
        foreach (MrEnemy enemy in level.enemys)
        {
            var parts = enemy.GetComponentsInChildren<SpriteRenderer>();
            // Ten renderers get enemySkin1 to enemySkin10 in string order of their names, so the
            // second gets enemySkin10 and the tenth enemySkin9, while enemySkin11 goes to the
            // dead-head sprite.
            Assert.Equal("enemySkin1", parts[0].sprite.name);
            Assert.Equal("enemySkin10", parts[1].sprite.name);
            Assert.Equal("enemySkin2", parts[2].sprite.name);
            Assert.Equal("enemySkin9", parts[9].sprite.name);
            Assert.Equal("enemySkin11", enemy.deadHeadSprite.name);
        }
        // The stored level object at index 1 keeps a null dead-head sprite, so the skins land only
        // on the loaded clone.
        Assert.Null(Play.Game.LevelObjs[1].GetComponent<MrLevel>().enemys[0].deadHeadSprite);
    }
}
