// Stand-in for the ad, analytics, config and rating SDK (the TJ* classes): not an ad service. Each call
// prints one line saying what it was asked. Settings: TJApp.channel ("" by default), TJCfg.adOpen,
// TJAds.rewardAvailable and TJMain.iconReady (true by default).
using System;
using System.Collections.Generic;
using UnityEngine;

public class TJSDKBase
{
    public static TJSDKBase Instance { get; } = new TJSDKBase();

    public void RateGame(BelviNia.Rate.RateApp.Channel channel) { Console.WriteLine("TJSDKBase.RateGame: " + channel); }

    public void ShowToast(string text) { Console.WriteLine("TJSDKBase.ShowToast: " + text); }
}

public static class TJApp
{
    public static string channel = "";

    public static void Quit()
    {
        Console.WriteLine("TJApp.Quit");
        Application.Quit();
    }
}

public static class TJCfg
{
    public static bool adOpen = true;

    /// <summary>The config is there from the start, so the action runs at once.</summary>
    public static void WaitForData(Action action) { action(); }
}

public static class TJAds
{
    /// <summary>Whether a rewarded ad can be shown.</summary>
    public static bool rewardAvailable = true;

    public enum Place { 游戏界面 }

    public class Param
    {
        public Dictionary<TJ.DevKit.EventType, Action> cbi = new Dictionary<TJ.DevKit.EventType, Action>();
        public Place place;
    }

    public static void ShowNormal(Param param) { Console.WriteLine("TJAds.ShowNormal"); }

    public static void ShowBanner(Param param) { Console.WriteLine("TJAds.ShowBanner: " + param.place); }

    public static void ShowReward(Param param)
    {
        Console.WriteLine("TJAds.ShowReward: " + (rewardAvailable ? "shown" : "no ad"));
        if (param.cbi.TryGetValue(rewardAvailable ? TJ.DevKit.EventType.发放奖励 : TJ.DevKit.EventType.没有广告, out Action action)) action();
    }
}

public static class TJGsa
{
    public class Param
    {
        public string id;
        public Dictionary<string, string> dic = new Dictionary<string, string>();
    }

    private static void Send(string call, Param param)
    {
        var pairs = new List<string>();
        foreach (var pair in param.dic) pairs.Add(pair.Key + "=" + pair.Value);
        Console.WriteLine("TJGsa." + call + ": " + param.id + (pairs.Count > 0 ? " " + string.Join(",", pairs) : ""));
    }

    public static void LevelStart(Param param) { Send("LevelStart", param); }

    public static void LevelFinish(Param param) { Send("LevelFinish", param); }

    public static void LevelFail(Param param) { Send("LevelFail", param); }

    public static void Event(Param param) { Send("Event", param); }
}

namespace TJ.DevKit
{
    public enum EventType { 发放奖励, 没有广告 }

    public static class TJDK
    {
        private static GameObject go;

        /// <summary>The SDK's object in the scene.</summary>
        public static GameObject GO
        {
            get
            {
                if (go == null) go = new GameObject("TJDK");
                return go;
            }
        }
    }
}

namespace BelviNia.Rate
{
    public static class RateApp
    {
        public enum Channel { oppo, xiaomi, lenovo, baidu, m4399, vivo, qihoo, jiuyou, haoyou }
    }
}

namespace BelviNia.TJAndroid.TJMiniAd
{
    public enum ADTYPE { icon }

    public class TJDataItem
    {
        public Sprite iconSprite;
    }

    public class TJMain
    {
        public static TJMain Instance { get; } = new TJMain();

        /// <summary>Whether a cross-promo icon is loaded.</summary>
        public static bool iconReady = true;

        public bool isIconReady() { return iconReady; }

        public TJDataItem GetIconData()
        {
            Console.WriteLine("TJMain.GetIconData");
            return new TJDataItem { iconSprite = new Sprite { name = "icon" } };
        }

        public void ShowIconEvent() { Console.WriteLine("TJMain.ShowIconEvent"); }

        public void OpenIconUrl(TJDataItem item) { Console.WriteLine("TJMain.OpenIconUrl: " + (item == null ? "none" : item.iconSprite.name)); }

        public void FreshAdData(ADTYPE type) { Console.WriteLine("TJMain.FreshAdData: " + type); }

        public void FreshIcon() { Console.WriteLine("TJMain.FreshIcon"); }
    }
}
