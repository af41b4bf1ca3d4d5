/*
 * When enabled, blinks the attached Text three times: each blink fades its alpha to 1 and back to
 * 0 over one second each. It then restores the original color and deactivates the object, and
 * OnDisable stops the coroutine.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine;

public class BossTip : MonoBehaviour {
    private void OnEnable() {
        StartCoroutine("Fade");
    }
    private void OnDisable() {
        StopCoroutine("Fade");
    }
    /*
     * 当Boss出现时控制字体出现的颜色
     */
    IEnumerator Fade() {
        Text text = GetComponent<Text>();
        var baseColor =text.color ;
        for (int i = 0; i <= 2; i++) {
            text.DOColor(new Color(baseColor.r, baseColor.g, baseColor.b, 1f), 1f).OnComplete(delegate ()
            {
                text.DOColor(new Color(baseColor.r, baseColor.g, baseColor.b, 0f), 1f);
            });
            yield return new WaitForSeconds(2);
        }
        text.color = baseColor;
        gameObject.SetActive(false);
    }
}
