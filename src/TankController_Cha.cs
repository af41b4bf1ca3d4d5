/*
 * Turns the tank toward the pointer each frame in a coroutine started from Start, but only while
 * Challenge.Instance.targeting_self is set. On screens whose height-to-width ratio is within 0.01
 * of 2.16 it also shifts the tank down 1.3 units, e.g. 2340×1080 gives 2.1667.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
// **
//     * 使用单线程，按帧控制坦克朝向
// **

public class TankController_Cha : MonoBehaviour {

    private Transform[] bricks;
    private Vector3 targetRotation = Vector3.zero;
    // Use this for initialization
    void Start () {
        StartCoroutine("StartRotateSlef");
        if(Mathf.Abs(Screen.height/(float)Screen.width - 2.16f)<0.01f)
        {
            transform.position -= new Vector3(0, 1.3f, 0);
        }
    }
    IEnumerator StartRotateSlef()
    {
        while(true)
        {
            if(Challenge.Instance.targeting_self)
            {
                Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // The aim point sits 0.2 units above the pointer.
                Vector3 targetPos = new Vector3(mousePos.x, mousePos.y + 0.2f, 90);
                Vector3 targetDirction = targetPos - transform.position;
                // Lerping by Time.deltaTime covers only a small share of the remaining turn per
                // frame, about 1/60 at 60 fps, so the tank eases toward the target.
                transform.up = Vector3.Lerp(transform.up, targetDirction, Time.deltaTime);
            }
            yield return null;
        }
    }

}
