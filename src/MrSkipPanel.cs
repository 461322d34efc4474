using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game skip panel, with its own coin label.
/// </summary>
public class MrSkipPanel : MonoBehaviour
{
    public Text coinTxt;

    public void CoinAnim(int addCoinNum)
    {
        MrSkinPanel.CountUpCoins(coinTxt, addCoinNum);
    }

    public void PlayCoinEffect()
    {
        MrAudioManager.Instance.PlayNorAudioByName("AudioClip/coin");
        coinTxt.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
    }
}
