/*
 * Hides its own GameObject 1.5 real-time seconds after each enable, so it still closes while
 * timeScale is 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FullTip : MonoBehaviour
{

    private void OnEnable()
    {
        StartCoroutine(HideSelf());
    }

    IEnumerator HideSelf()
    {
        yield return new WaitForSecondsRealtime(1.5f);
        this.gameObject.SetActive(false);
    }
}
