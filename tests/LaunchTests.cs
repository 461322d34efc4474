/*
 * Drives the game from a cold start through the Play helper and checks what launching sets up: the
 * save written on a first run, what a second start on the same data folder restores, the main
 * menu's labels and start-button wobble, settings that last across a restart, and quitting on
 * Escape. Passing Play.Folder back into Play.Start acts as a restart that keeps the first run's
 * files and stored preferences.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class LaunchTests
{
    [Fact]
    public void J1_FirstStartWritesTheDefaultSaveAndALaterStartResumesIt()
    {
        Play.Start();
        MrSave saved = Play.SavedFile();
        // A new save marks level 1 of chapter 1 as reachable with 0, and other slots, such as
        // level 2 and chapter 5's first level, as locked with -1.
        Assert.Equal(0, saved.normalLevelData[1][0]);
        Assert.Equal(-1, saved.normalLevelData[1][1]);
        Assert.Equal(-1, saved.normalLevelData[5][0]);
        Assert.Equal(80, saved.totalLevelNum);
        Assert.Equal(0, saved.coinNum);
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0 }, saved.skinState);
        Assert.Equal(5f, Play.Get<Camera>("Main Camera").orthographicSize);
        Assert.True(Play.Get<MrAudioManager>().bgAudio.isPlaying);

        // Edits the deserialized copy and writes it back by hand, so the second start has to read
        // these values from disk, not from memory.
        saved.currentLevelId = 7;
        saved.coinNum = 30;
        File.WriteAllText(Path.Combine(Play.Folder, "gamesave.txt"), JsonConvert.SerializeObject(saved));
        PlayerPrefs.SetString("REDEEM", "ynn");
        Play.Start(Play.Folder);
        Assert.Equal(7, MrGameController.currentLevelId);
        Assert.Equal("30", Play.Get<MrMainPanel>().coinTxt.text);
        // With the REDEEM preference set before the restart, RedeemCode returns false for this
        // code.
        Assert.False(MrAdManager.Instance.RedeemCode("AHCRYY000001"));
    }

    [Fact]
    public void J2_MainMenuShowsCoinsStarsAndTheNextChaptersBackground()
    {
        Play.Start();
        // These fields change only the in-memory save; SaveGameData writes them out before the
        // restart reads them back.
        Play.Save.arriveLevelNum = 20;
        Play.Save.totalStars = 7;
        Play.Save.coinNum = 15;
        Play.Game.SaveGameData();
        PlayerPrefs.SetInt("levelStarsNumber0", 3);
        PlayerPrefs.SetInt("levelStarsNumber60", 2);
        PlayerPrefs.SetInt("levelStarsNumber61", 3);
        Play.Start(Play.Folder);
        var main = Play.Get<MrMainPanel>();
        Assert.Equal("15", main.coinTxt.text);
        Assert.Equal("7", main.starsTxt.text);
        Assert.Equal("5", main.mode_1_starNumber.text);
        // With 20 levels reached, the menu shows bg2, the background of the chapter that holds
        // level 21.
        Assert.Equal("bg2", main.norImgBg.sprite.name);

        Play.Wait(0.5f);
        // The start button swings back and forth: it is tilted 4 to 5 degrees after half a second
        // and -5 to -4 degrees half a second later.
        Assert.InRange(main.mr_buttle_start_button.eulerAngles.z, 4f, 5f);
        Play.Wait(0.5f);
        Assert.InRange(main.mr_buttle_start_button.eulerAngles.z, -5f, -4f);
    }

    [Fact]
    public void J6_SettingsToggleTheIconsAndSourcesAndSurviveARestart()
    {
        Play.Start();
        var main = Play.Get<MrMainPanel>();
        main.SettingBtnClick();
        MrSettingPanel settings = main.mrSettingPanel;
        Play.Wait(0.4f);
        Assert.Equal(0f, settings.recttrans.anchoredPosition.y);
        Assert.True(settings.musicImg.enabled);
        settings.MusicBtnClick();
        settings.AudioBtnClick();
        Assert.False(settings.musicImg.enabled);
        Assert.False(settings.soundImg.enabled);
        Assert.True(MrAudioManager.Instance.bgAudio.mute);
        Assert.True(MrAudioManager.Instance.normalAudio.mute);
        Assert.True(MrAudioManager.Instance.otherAudio.mute);
        settings.CloseBtnClick();
        Play.Wait(0.4f);
        Assert.False(settings.gameObject.activeSelf);

        // After the restart all three sources are still muted and the music icon is still off, so
        // the toggles are stored and not only held in memory.
        Play.Start(Play.Folder);
        Assert.True(MrAudioManager.Instance.bgAudio.mute);
        Assert.True(MrAudioManager.Instance.normalAudio.mute);
        Assert.True(MrAudioManager.Instance.otherAudio.mute);
        main = Play.Get<MrMainPanel>();
        main.SettingBtnClick();
        Play.Wait(0.1f);
        Assert.False(main.mrSettingPanel.musicImg.enabled);
        main.mrSettingPanel.MusicBtnClick();
        Assert.True(main.mrSettingPanel.musicImg.enabled);
        Assert.False(MrAudioManager.Instance.bgAudio.mute);
    }

    [Fact]
    public void J17_EscapeQuitsThroughTheSdk()
    {
        Play.Start();
        // Escape quits through the SDK, which the test sees both in the engine's quit flag and in
        // the printed TJApp.Quit call.
        Program.Execute("key Escape");
        Assert.True(Engine.quit);
        Assert.Contains("TJApp.Quit", Play.Printed());
    }
}
