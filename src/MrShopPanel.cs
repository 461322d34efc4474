/*
 * Offers coins for watching a rewarded ad, and credits them to whichever panel opened it. Display
 * stores an origin code, and the reward callback uses it to pick the panel that animates and adds
 * the coins. The callback then closes the shop and saves the game.
 */
using UnityEngine;

using UnityEngine.UI;

using DG.Tweening;

public class MrShopPanel : MonoBehaviour
{

    public Image bgImg;
    public RectTransform recttrans;

    public Button videoBtn;
    public Button closeBtn;

    /// <summary>
    /// Origin code from Display: 0 main panel, 1 and 2 skin panel, 3 skip panel, 4 result panel.
    /// </summary>
    private int comeType;

    void Awake()
    {
        videoBtn.onClick.AddListener(VideoBtnClick);
        closeBtn.onClick.AddListener(CloseBtnClick);
    }

    public void Display(int type)
    {
        comeType = type;
        gameObject.SetActive(true);

        bgImg.color = new Color(0, 0, 0, 0);
        bgImg.DOFade(0.4f, 0.3f);

        recttrans.anchoredPosition = new Vector2(0, -2700);
        recttrans.DOAnchorPosY(0, 0.3f);
    }

    public void InDisplay()
    {

        bgImg.DOFade(0f, 0.3f);

        recttrans.DOAnchorPosY(-2700, 0.3f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }

    public void CloseBtnClick()
    {
        InDisplay();

    }

    public void VideoBtnClick()
    {
        MrAdManager.Event("new_gold_ad", string.Empty, string.Empty);
        MrAdManager.Instance.ShowIncent(() =>
        {
            // The integer overload excludes the upper bound, so the reward is 20 to 50 coins
            // inclusive.
            int addCoinNum = UnityEngine.Random.Range(20, 51);
            switch (comeType)
            {
                case 0:
                    MrUIManager.Instance.mrMainPanel.PlayCoinEffect();
                    MrUIManager.Instance.mrMainPanel.CoinAnim(addCoinNum);
                    break;
                case 1:
                    MrUIManager.Instance.mrMainPanel.mrSkinPanel.PlayCoinEffect();
                    MrUIManager.Instance.mrMainPanel.mrSkinPanel.CoinAnim(addCoinNum);
                    break;
                case 2:
                    MrUIManager.Instance.mrMainPanel.mrSkinPanel.PlayCoinEffect();
                    MrUIManager.Instance.mrMainPanel.mrSkinPanel.VendingCoinAnim(addCoinNum);
                    break;
                case 3:
                    MrUIManager.Instance.mrGamePanel.skipPanel.PlayCoinEffect();
                    MrUIManager.Instance.mrGamePanel.skipPanel.CoinAnim(addCoinNum);
                    break;
                case 4:
                    MrUIManager.Instance.mrResultPanel.PlayCoinEffect();
                    MrUIManager.Instance.mrResultPanel.CoinAnim(addCoinNum);
                    break;
                // Any other origin code adds no coins, but the shop still closes and the game is
                // saved.
                default:
                    break;
            }
            InDisplay();
            Debug.Log("获得金币：" + addCoinNum);
            // The target panel's CoinAnim changes the save only in memory, so it is persisted
            // here.
            MrGameController.Instance.SaveGameData();
        });
    }
}
