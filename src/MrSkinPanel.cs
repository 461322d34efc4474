using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Skin selection panel, opened from the main menu; its coin labels count up when coins are added.
/// </summary>
public class MrSkinPanel : MonoBehaviour
{
    public Image bgImg;

    public RectTransform recttrans;

    /// <summary>
    /// 金币数量
    /// </summary>
    public Text coinTxt;

    /// <summary>
    /// 售卖机金币数量
    /// </summary>
    public Text vendingCoinTxt;

    void OnEnable()
    {
        coinTxt.text = MrGameController.mrSave.coinNum.ToString();
        vendingCoinTxt.text = MrGameController.mrSave.coinNum.ToString();
    }

    public void Display()
    {
        gameObject.SetActive(true);
        bgImg.color = new Color(0, 0, 0, 0);
        bgImg.DOFade(0.4f, 0.3f);
        recttrans.anchoredPosition = new Vector2(0, -2700);
        recttrans.DOAnchorPosY(0, 0.3f);
    }

    public void CoinAnim(int addCoinNum)
    {
        CountUpCoins(coinTxt, addCoinNum);
    }

    public void VendingCoinAnim(int addCoinNum)
    {
        CountUpCoins(vendingCoinTxt, addCoinNum);
    }

    /// <summary>
    /// Adds the coins to the save at once, then counts the label up to the new total over 0.5 s.
    /// </summary>
    public static void CountUpCoins(Text label, int addCoinNum)
    {
        int temp = MrGameController.mrSave.coinNum;
        int maxNum = temp + addCoinNum;
        MrGameController.mrSave.coinNum = maxNum;
        DOTween.To(() => { return temp; }, x =>
        {
            label.text = x.ToString();
        }, maxNum, 0.5f).OnComplete(() =>
        {
            label.text = MrGameController.mrSave.coinNum.ToString();
        });
    }

    public void PlayCoinEffect()
    {
        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/coin");
        coinTxt.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
    }
}
