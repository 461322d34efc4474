/*
 * Checks the shop's rewarded-ad button: the coins it adds, where they are counted up on screen,
 * and what happens when no ad is ready. The screen whose button opened the shop, or Display's
 * argument (1 for the skin panel's coins, 2 for its vending label, 3 for the skip panel), picks
 * the label that counts up.
 */
using UnityEngine;
using Xunit;

public class ShopTests
{
    [Fact]
    public void J7_TheShopsRewardedAdCountsCoinsUpOnTheMenuAndSavesThem()
    {
        Play.Start();
        MrAdManager.Instance.isOpenAd = true;
        var main = Play.Get<MrMainPanel>();
        var shop = Play.Get<MrShopPanel>();
        main.AddCoinBtnClick();
        Assert.True(shop.gameObject.activeSelf);
        shop.VideoBtnClick();
        int coins = Play.Save.coinNum;
        // Each ad pays 20 to 50 coins, written to the save file at once, while the menu label
        // counts up to the new total within 0.6 seconds.
        Assert.InRange(coins, 20, 50);
        Assert.Equal(coins, Play.SavedFile().coinNum);
        Play.Wait(0.6f);
        Assert.Equal(coins.ToString(), main.coinTxt.text);
        Assert.False(shop.gameObject.activeSelf);
    }

    [Fact]
    public void TheShopPaysTheScreenThatOpenedIt()
    {
        Play.Start();
        MrAdManager.Instance.isOpenAd = true;
        var shop = Play.Get<MrShopPanel>();
        var result = Play.Get<MrResultPanel>();
        result.AddCoinBtnClick();
        shop.VideoBtnClick();
        Play.Wait(0.6f);
        Assert.Equal(Play.Save.coinNum.ToString(), result.coinTxtTitle.text);
        // Opened from the result screen, the payout goes to the result's counter and the menu
        // label stays at 0.
        Assert.Equal("0", Play.Get<MrMainPanel>().coinTxt.text);

        // Display(3) sends the next payout to the skip panel's counter, so the result counter
        // falls behind the saved total.
        shop.Display(3);
        shop.VideoBtnClick();
        Play.Wait(0.6f);
        Assert.Equal(Play.Save.coinNum.ToString(), Play.Get<MrGamePanel>().skipPanel.coinTxt.text);
        Assert.NotEqual(Play.Save.coinNum.ToString(), result.coinTxtTitle.text);
    }

    [Fact]
    public void WithNoAdTheRewardedAdShowsAToastAndPaysNothing()
    {
        Play.Start();
        MrAdManager.Instance.isOpenAd = true;
        TJAds.rewardAvailable = false;
        Play.Get<MrMainPanel>().AddCoinBtnClick();
        Play.Get<MrShopPanel>().VideoBtnClick();
        // Without a rewarded ad the shop shows a toast through the SDK, keeps the coins at 0 and
        // stays open.
        Assert.Contains("TJSDKBase.ShowToast: 暂无广告，请稍后尝试", Play.Printed());
        Assert.Equal(0, Play.Save.coinNum);
        Play.Wait(0.6f);
        Assert.True(Play.Get<MrShopPanel>().gameObject.activeSelf);
    }

    [Fact]
    public void J8_CoinsAddedOnTheSkinPanelCountUpOnItsCoinAndVendingLabels()
    {
        Play.Start();
        MrAdManager.Instance.isOpenAd = true;
        var main = Play.Get<MrMainPanel>();
        main.SkinBtnClick();
        MrSkinPanel skin = main.mrSkinPanel;
        Play.Wait(0.4f);
        Assert.True(skin.gameObject.activeSelf);
        Assert.Equal(0f, skin.recttrans.anchoredPosition.y);
        var shop = Play.Get<MrShopPanel>();
        shop.Display(1);
        shop.VideoBtnClick();
        int first = Play.Save.coinNum;
        Play.Wait(0.2f);
        // After 0.2 seconds the skin label lies strictly between 0 and the total, so it counts up
        // rather than jumping.
        Assert.InRange(int.Parse(skin.coinTxt.text), 1, first - 1);
        Play.Wait(0.4f);
        Assert.Equal(first.ToString(), skin.coinTxt.text);
        // The vending label stays at 0 until a payout is sent to it with Display(2).
        Assert.Equal("0", skin.vendingCoinTxt.text);
        shop.Display(2);
        shop.VideoBtnClick();
        Play.Wait(0.6f);
        Assert.Equal(Play.Save.coinNum.ToString(), skin.vendingCoinTxt.text);
        Assert.Equal(Play.Save.coinNum, Play.SavedFile().coinNum);
    }
}
