using System;
using UnityEngine;

/// <summary>
/// Holds the scene's panels for the other scripts.
/// </summary>
public class MrUIManager : MonoBehaviour
{
    public static MrUIManager Instance;

    public MrMainPanel mrMainPanel;
    public MrGamePanel mrGamePanel;
    public MrResultPanel mrResultPanel;
    public MrShopPanel mrShopPanel;
    public MrBgControl mrBgControl;
    public MrLoading mrLoading;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 加载动画: coveredAction runs while the overlay covers the screen, action after it fades.
    /// </summary>
    public void LevelLoadingAnim(Action action, Action coveredAction)
    {
        mrLoading.PlayLoading(action, coveredAction);
    }
}
