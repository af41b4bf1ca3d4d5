/*
 * Blinks the attached Image while enabled: every 0.9 real seconds it fades alpha to 0 over 0.45 s
 * and back to 1. It uses unscaled time, so it keeps running while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PopUfo : MonoBehaviour
{
    void OnEnable()
    {
        StartCoroutine(HideShow());
    }

    IEnumerator HideShow()
    {
        Image image = GetComponent<Image>();
        while (true)
        {
            image.DOFade(0,0.45f).OnComplete(() =>
            {
                image.DOFade(1f,0.45f).SetUpdate(true);
            }).SetUpdate(true);
            yield return new WaitForSecondsRealtime(0.9f);
        }
        
    }
}
