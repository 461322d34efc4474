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
        var saved = JsonConvert.DeserializeObject<MrSave>(File.ReadAllText(Path.Combine(Play.Folder, "gamesave.txt")));
        Assert.Equal(0, saved.normalLevelData[1][0]);
        Assert.Equal(-1, saved.normalLevelData[1][1]);
        Assert.Equal(-1, saved.normalLevelData[5][0]);
        Assert.Equal(0, saved.coinNum);
        Assert.Equal(new[] { 1, 0, 0, 0, 0, 0, 0 }, saved.skinState);
        Assert.Equal(5f, Play.Get<Camera>("Main Camera").orthographicSize);
        Assert.True(Play.Get<MrAudioManager>().bgAudio.isPlaying);

        saved.currentLevelId = 7;
        saved.coinNum = 30;
        File.WriteAllText(Path.Combine(Play.Folder, "gamesave.txt"), JsonConvert.SerializeObject(saved));
        PlayerPrefs.SetString("IsMusic", "False");
        Play.Start(Play.Folder);
        Assert.Equal(7, MrGameController.currentLevelId);
        Assert.Equal("30", Play.Get<MrMainPanel>().coinTxt.text);
        Assert.True(Play.Get<MrAudioManager>().bgAudio.mute);
    }
}
