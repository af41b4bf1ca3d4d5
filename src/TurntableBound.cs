/*
 * While enabled, pulses this Image's alpha down to 0.5 and back to 1 in a two-second real-time
 * loop, with unscaled tweens so it keeps running during pause. Unity stops the coroutine when the
 * object is deactivated, and OnEnable starts a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class TurntableBound : MonoBehaviour
{
    private Image image;
    void OnEnable()
    {
        image = GetComponent<Image>();
        StartCoroutine(FadeBound());
    }

    IEnumerator FadeBound()
    {
        while(true)
        {
            image.DOFade(0.5f,1).OnComplete(()=>
            {
                image.DOFade(1,1).SetUpdate(true);
            }).SetUpdate(true);
            yield return new WaitForSecondsRealtime(2);
        }
    }
}
