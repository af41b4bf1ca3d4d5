/*
 * Pulses an alarm overlay image and a line image with DOTween. Start builds visible and fully
 * transparent versions of both colors, so StartAlarm must come after it. Each loop pass fades both
 * images in over 0.5s, fades them out over 0.5s once the overlay finishes, and repeats every
 * second. StopAlarm clears the flag, ends the loop and fades both out over 0.2s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class Alarm_Challenge : MonoBehaviour
{
    public Image alarm;
    public Image line;
    Color alarmColor;
    Color lineColor;

    Color hideAlarm;
    Color hideLine;

    bool isAlarm = false;
    // Start is called before the first frame update
    void Start()
    {
        alarmColor = new Color(0.41568628f, 0.078431375f, 0.078431375f, 0.40392157f);
        lineColor = new Color(0.77254903f, 0.105882354f, 0.105882354f, 1);

        hideAlarm = new Color(0.41568628f, 0.078431375f, 0.078431375f, 0);
        hideLine = new Color(0.77254903f, 0.105882354f, 0.105882354f, 0);
    }

    IEnumerator AlarmIe()
    {
        while (true)
        {
            line.DOColor(lineColor,0.5f);
            alarm.DOColor(alarmColor, 0.5f).OnComplete(() => {
                line.DOColor(hideLine, 0.5f);
                alarm.DOColor(hideAlarm, 0.5f);
            });
            yield return new WaitForSeconds(1.0f);
        }
    }

    public void StartAlarm()
    {
        if (!isAlarm)
        {
            // Started by name because StopAlarm stops it by the same string; isAlarm keeps a
            // second call from running two loops at once.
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
