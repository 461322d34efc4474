using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chapter background behind the level.
/// </summary>
public class MrBgControl : MonoBehaviour
{
    public Image bgImg;

    /// <summary>
    /// 背景移动到关卡的位置
    /// </summary>
    public void ConvertUIPos(Transform target, Sprite sprite)
    {
        bgImg.sprite = sprite;
        bgImg.transform.position = target.position;
    }
}
