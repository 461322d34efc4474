/*
 * Shows a full-screen loading overlay: PlayLoading fades its CanvasGroup in over 0.3 s and runs
 * coveredAction, then PlayLoadingAnim appends dots to the label for about a second, fades out over
 * 0.3 s, runs action and deactivates the object.
 */
using DG.Tweening;
using DALVANIX.MyBoyLogic;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MrLoading : MonoBehaviour
{
    /// <summary>
    /// 加载InText
    /// </summary>
    public Text loadTxt;

    public CanvasGroup cg;

    /// <summary>
    /// 动画时间计算
    /// </summary>
    private float animTime=0.8f;

    void Start()
    {
    }

    private void OnEnable()
    {
        
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// 播放模拟加载
    /// </summary>
    public void PlayLoading(Action action=null,Action coveredAction=null)
    {
        // Alpha is reset first so the fade-in always starts from fully transparent.
        cg.alpha = 0;
        this.gameObject.SetActive(true);
        // coveredAction runs once the overlay is fully opaque, so work done there stays hidden
        // behind it.
        cg.DOFade(1, 0.3f).OnComplete(() =>
        {
            if (coveredAction!=null){coveredAction();}
            StartCoroutine(PlayLoadingAnim(action));
        });
    }

    IEnumerator PlayLoadingAnim(Action action=null)
    {
        animTime = 0.5f;
        loadTxt.text = "正在加载"; 
        // animTime starts at 0.5 and one pass of the inner loop removes 7 × 0.15 = 1.05, leaving
        // -0.55, so the outer loop runs once: about 1.05 s that adds three dots, a space, then
        // three more dots to the label.
        while (animTime>0)
        {
            for (int i = 0; i < 7; i++)
            {
                
                yield return new WaitForSeconds(0.15f); 
                animTime = animTime - 0.15f;
                if (i==3)
                {
                    loadTxt.text = loadTxt.text + " ";
                }
                else
                {
                    loadTxt.text = loadTxt.text + ".";
                } 
            } 
            loadTxt.text = "正在加载";
        }
        cg.DOFade(0, 0.3f).OnComplete(() =>
        {
            if (action!=null) { action();}
            this.gameObject.SetActive(false);
        });
    }
}
