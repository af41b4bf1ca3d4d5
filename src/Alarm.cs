/*
 * Flashes two UI images in a loop through a static instance set in Awake. StartAlarm begins a
 * coroutine that, once per second, fades both images up to their visible colors in half a second
 * and back to transparent in the next half. StopAlarm ends the loop and fades both out in 0.2
 * seconds. The isAlarm flag stops repeated StartAlarm calls from stacking extra loops.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Alarm : MonoBehaviour
{
    public Image alarm;
    public Image line;

    private Color alarmColor;
    private Color lineColor;
    private Color hideAlarm;
    private Color hideLine;

    private static Alarm instance;
    public static Alarm Instance
    {
        get
        {
            return instance;
        }
    }
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Each visible color has the same RGB as its hidden partner and differs only in alpha, so
        // the tweens fade the images without changing their hue.
        alarmColor = new Color(0.41568628f, 0.078431375f, 0.078431375f, 0.40392157f);
        lineColor = new Color(0.77254903f, 0.105882354f, 0.105882354f, 1f);
        hideAlarm = new Color(0.41568628f, 0.078431375f, 0.078431375f, 0f);
        hideLine = new Color(0.77254903f, 0.105882354f, 0.105882354f, 0f);
    }
    /*
     * 报警时两个面板以有序的方式进行闪烁
     */
    IEnumerator AlarmIe()
    {
        while (true)
        {
            line.DOColor(lineColor, 0.5f);
            alarm.DOColor(alarmColor, 0.5f).OnComplete(() => 
            {
                line.DOColor(hideLine, 0.5f);
                alarm.DOColor(hideAlarm, 0.5f);
            });
            // The one-second wait equals the 0.5 s fade in plus the 0.5 s fade out, so each cycle
            // starts as the previous one ends.
            yield return new WaitForSeconds(1f);
        }
    }
    private bool isAlarm=false;
    public void StartAlarm()
    {
        if (!isAlarm)
        {
            // The coroutine is started by name so that StopAlarm can stop it with the same string.
            StartCoroutine("AlarmIe");
            isAlarm = true;
        }
    }

    public void StopAlarm()
    {
        isAlarm = false;
        StopCoroutine("AlarmIe");
        line.DOColor(hideLine, 0.2f);
        alarm.DOColor(hideAlarm, 0.2f);
    }
}
