/*
 * Runs the money speed-up countdown in real seconds and survives scene loads. Start restores the
 * saved remaining time minus the seconds spent offline, and restarts the speed-up if any time is
 * left. The TimeFinish handler it registers stops the speed-up and zeroes the time. The remainder
 * is saved on quit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Timer : MonoBehaviour
{
    public delegate void TimeFinishDe();
    public event TimeFinishDe TimeFinish;
    [HideInInspector]
    public int moneyTimeInt = 0;
    private static Timer instance;
    private IEnumerator coroutine;
    public static Timer Instance
    {
        get
        {
            return instance;
        }
    }
    void Awake()
    {
        instance = this;
    }
    
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        TimeFinish += () =>
        {
            ShootShop.Instance.StopSpeedUp();
            moneyTimeInt = 0;
        };

        // Relies on OfflineReward's Awake having set its instance before this Start runs.
        int time = OfflineReward.Instance.OfflineTime_Seconds();
        moneyTimeInt = PlayerPrefs.GetInt("moneyTimeInt", 0);
        if (moneyTimeInt != 0)
        {
            if (moneyTimeInt > time)
            {
                moneyTimeInt -= time;
                ShootShop.Instance.StartSpeedUp();
                StartCountDown(moneyTimeInt);
            }
            else
            {
                moneyTimeInt = 0;
                PlayerPrefs.SetInt("moneyTimeInt", 0);
            }
        }
    }
    /// <summary>
    /// 倒计时
    /// </summary>
    /// <param name="time">time</param>
    public void StartCountDown(float time)
    {
        // Restarting stops the previous countdown, so only one coroutine from this method
        // decrements moneyTimeInt.
        if (coroutine!=null)
        {
            StopCoroutine(coroutine);
        }
        coroutine = CountDown(time);
        StartCoroutine(coroutine);
    }
    /// <summary>
    /// 转成分:秒格式
    /// </summary>
    /// <param name="totalSeconds">totalSeconds</param>
    public string FormatTime(int totalSeconds)
    {
        // Returns minutes:seconds with two-digit padding, so 125 seconds gives "02:05".
        int hour = totalSeconds / 3600;
        string hourStr = (hour < 10) ? "0" + hour : hour.ToString();
        int minute = (totalSeconds - hour * 3600) / 60;
        string minStr = (minute < 10) ? "0" + minute : minute.ToString();
        int second = totalSeconds - hour * 3600 - minute * 60;
        string secStr = (second < 10) ? "0" + second : second.ToString();
        return string.Format("{0}:{1}", minStr, secStr);
    }
    private IEnumerator CountDown(float time)
    {
        while (time>0)
        {
            // The count is decremented before waiting: a start of 3 sets 2, 1 and 0 one real
            // second apart, then TimeFinish is raised after 3 seconds.
            time--;
            moneyTimeInt = (int)time;
            yield return new WaitForSecondsRealtime(1);
        }
        if (TimeFinish!=null)
        {
            TimeFinish();
        }
    }
    void OnApplicationQuit()
    {
        PlayerPrefs.SetInt("moneyTimeInt", moneyTimeInt);
    }
}
