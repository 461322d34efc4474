using System;
using System.IO;
using DALVANIX.MyBoyLogic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the player does, on a data folder, and reads what it printed.</summary>
public static class Play
{
    public static string Folder;
    private static StringWriter output;

    /// <summary>A new start of the program: a fresh data folder unless one is given.</summary>
    public static void Start(string folder = null)
    {
        Folder = folder ?? Directory.CreateTempSubdirectory("game-test").FullName;
        TJApp.channel = "";
        TJCfg.adOpen = true;
        TJAds.rewardAvailable = true;
        MrGameController.isStart = false;
        MrGameController.currentLevelId = 1;
        LevelSelectController.selectedLevel = 0;
        output = new StringWriter();
        Console.SetOut(output);
        GameScene.Load(Folder);
    }

    public static T Get<T>(string name = null) where T : Component
    {
        return Engine.Find(name ?? typeof(T).Name).GetComponent<T>();
    }

    public static void Wait(float seconds) { Engine.Run(seconds); }

    /// <summary>What the program printed since the last call.</summary>
    public static string Printed()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    public static MrSave Save { get { return MrGameController.mrSave; } }

    public static MrSave SavedFile()
    {
        return Newtonsoft.Json.JsonConvert.DeserializeObject<MrSave>(File.ReadAllText(Path.Combine(Folder, "gamesave.txt")));
    }

    public static MrGameController Game { get { return MrGameController.Instance; } }

    /// <summary>Plays that level from the main menu's start button, past any chapter intro.</summary>
    public static void PlayLevel(int id)
    {
        MrGameController.currentLevelId = id;
        Get<MrMainPanel>().PlayBtnClick();
        Wait(4);
    }

    /// <summary>Kills every enemy of the current level and checks it, the level's win giving that many stars.</summary>
    public static void Win(int stars)
    {
        Get<MrGamePanel>().resultStarNum = stars;
        foreach (MrEnemy enemy in Game.currentMrLevel.enemys) enemy.isDead = true;
        Game.currentMrLevel.CheckSuccessLevel();
    }
}
