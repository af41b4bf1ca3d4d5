/*
 * Tracks how long the game was away and turns that into a gold payout, and it also shortens
 * running boost timers by the time spent away. The last-seen time is stored in PlayerPrefs under
 * offlineTime as a DateTime binary string. It is written on quit, on pause and once five seconds
 * after start. On start and on resume, AutoPopOffline reads that stamp and opens the reward panel
 * with the game paused; one of three claim methods then pays a fraction of the computed gold and
 * unpauses. A network clock check started from Awake resets daily counters when the day of year
 * changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;

public class OfflineReward : MonoBehaviour
{
    public GameObject offlineGO;
    public Transform goldPos;
    public Text offlineGold;
    private DateTime currentDate;
    private DateTime oldDate;
    /// <summary>
    /// Uncapped gold total as a whole-number string, set by AutoPopOffline and divided by each
    /// claim method.
    /// </summary>
    private string offlineGoldInt = "0";
    private static OfflineReward instance;
    public static OfflineReward Instance
    {
        get
        {
            return instance;
        }
    }
    void Awake()
    {
        // Set in Awake so Instance is ready for other components' Start methods, such as Timer
        // reading OfflineTime_Seconds.
        instance = this;
        StartCoroutine(GetNetWorkTime());
    }
    void Start()
    {
        AutoPopOffline();
        // Delayed five seconds so the AutoPopOffline call above and other Start code read the
        // previous session's stamp before it is replaced with the current time.
        Invoke("SetCurrentTime", 5f);
    }

    private void SetCurrentTime()
    {
        PlayerPrefs.SetString("offlineTime", DateTime.Now.ToBinary().ToString());
    }
    void OnApplicationQuit()
    {
        PlayerPrefs.SetString("offlineTime", DateTime.Now.ToBinary().ToString());
        // The total level is saved with the time because AutoPopOffline prefers this stored value
        // over the live one when computing gold.
        PlayerPrefs.SetString("TotalLevel", Plantform.Instance.GetTotalLevel());
    }
    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            PlayerPrefs.SetString("offlineTime", DateTime.Now.ToBinary().ToString());
            PlayerPrefs.SetString("TotalLevel", Plantform.Instance.GetTotalLevel());
        }
        else
        {
            // Nothing is rewarded or adjusted while the DeagGuide preference is still 0.
            if (PlayerPrefs.GetInt("DeagGuide", 0) == 0)
            {
                return;
            }

            // Seconds since the stamp written at pause, used to shorten the boost and auto-merge
            // timers as if they had kept running.
            int offlineSeconds = OfflineTime_Seconds();

            int moneyTimeInt = Timer.Instance.moneyTimeInt;
            if (moneyTimeInt != 0)
            {
                if (moneyTimeInt > offlineSeconds)
                {
                    Timer.Instance.StartCountDown(moneyTimeInt - offlineSeconds);
                }
                else
                {
                    // Restarted at 1 rather than 0, so the countdown still ends the boost.
                    Timer.Instance.StartCountDown(1);
                }
            }

            int mergeTimeInt = AutoMergePop.Instance.remainTime;
            if (mergeTimeInt != 0)
            {
                if (mergeTimeInt > offlineSeconds)
                {
                    AutoMergePop.Instance.StartAutoMerge(mergeTimeInt - offlineSeconds);
                }
                else
                {
                    AutoMergePop.Instance.StartAutoMerge(1);
                }
            }

            AutoPopOffline();
        }
    }
    public void GetOfflineReward()
    {
        offlineGO.SetActive(false);
        Time.timeScale = 1;
        // The plain claim pays a tenth, so a total of 64800 gives "6480".
        string gold = (float.Parse(offlineGoldInt) / 10f).ToString("##");
        FlyDiamond.Instance.DestroyBrick(goldPos, gold);
        TTADManager.Instance.Click_Award("OfflineReward");
    }
    public void GetAdOfflineReward()
    {
        TTADManager.Instance.Ad_Show_Event("offline_reward");
        TTADManager.Instance.Ad_Button_Click("offline_reward");
        TTADManager.Instance.AutoShowReward();
        TTADManager.Instance.CheckRewardEvent();
        TTADManager.Instance.RewardFinish += () =>
        {
            TTADManager.Instance.Ad_View("offline_reward");
            // This payout runs only when RewardFinish is raised, and it pays a fifth of the total:
            // 64800 gives "12960".
            string gold = (float.Parse(offlineGoldInt) / 5f).ToString("##");
            FlyDiamond.Instance.DestroyBrick(goldPos, gold);
            TTADManager.Instance.Click_Award("OfflineReward");
            offlineGO.SetActive(false);
            Time.timeScale = 1;
        };

    }
    public void GetStarOfflineReward()
    {
        Time.timeScale = 1;
        offlineGO.SetActive(false);
        // The star claim pays a third and spends 5 diamonds, so 64800 gives "21600".
        string gold = (float.Parse(offlineGoldInt) / 3f).ToString("##");
        FlyDiamond.Instance.DestroyBrick(goldPos, gold);
        TTADManager.Instance.Click_Award("OfflineReward");
        Diamond.Instance.UseDiamond(5);
        TTADManager.Instance.Consume_Star("Offlineline", 5);

    }
    void AutoPopOffline()
    {
        if (PlayerPrefs.GetInt("DeagGuide", 0) == 0)
        {
            return;
        }
        int intTime = OfflineTime();
        // Minutes away are truncated; the panel opens from 5 minutes, and payment is capped at 180
        // minutes. Example: TotalLevel 12 and 200 minutes gives 12 * 30 * 180 = 64800.
        if (intTime >= 5)
        {
            offlineGO.SetActive(true);
            // The game is frozen while the panel is open; every claim path sets timeScale back to
            // 1.
            Time.timeScale = 0;
            if (intTime > 180)
            {
                intTime = 180;
            }
            offlineGoldInt =
            (float.Parse(PlayerPrefs.GetString("TotalLevel", Plantform.Instance.GetTotalLevel()))
            * 30 * intTime).ToString("##");
            offlineGold.text = "$" + Conversion.StringUnit(offlineGoldInt);
        }
    }
    private int OfflineTime()
    {
        currentDate = System.DateTime.Now;
        // With no stored stamp the default is the current time, so the difference is zero and no
        // reward appears on a first run.
        long temp = Convert.ToInt64(PlayerPrefs.GetString("offlineTime", currentDate.ToBinary().ToString()));
        DateTime oldDate = DateTime.FromBinary(temp);
        TimeSpan difference = currentDate.Subtract(oldDate);
        return (int)difference.TotalMinutes;
    }

    public int OfflineTime_Seconds()
    { 
        currentDate = System.DateTime.Now;
        long temp = Convert.ToInt64(PlayerPrefs.GetString("offlineTime", currentDate.ToBinary().ToString()));
        DateTime oldDate = DateTime.FromBinary(temp);
        TimeSpan difference = currentDate.Subtract(oldDate);
        return (int)difference.TotalSeconds;
    }
    IEnumerator GetNetWorkTime()
    {
        WWW req = new WWW("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=2");
        yield return req;
        if (req.error == null)
        {
            int lastDay = PlayerPrefs.GetInt("DayOfYear", 0);
            // The ten characters after the first '=' are read as Unix seconds. Appending seven
            // zeros turns them into 100-nanosecond ticks, which are added to the epoch converted
            // to local time.
            string timeStamp = req.text.Split('=')[1].Substring(0, 10);
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 01, 01));
            long lTime = long.Parse(timeStamp + "0000000");
            TimeSpan toNow = new TimeSpan(lTime);
            var now = dtStart.Add(toNow);
            // The reset happens when the day of year differs from the stored one.
            if (now.DayOfYear != lastDay)
            {
                PlayerPrefs.SetInt("DayOfYear", now.DayOfYear);
                PlayerPrefs.SetInt("NewDay", 1);
                PlayerPrefs.SetInt("giftLevel", 1);
                PlayerPrefs.SetInt("adViewNumber", 0);
                PlayerPrefs.SetInt("FreeTurnTable", 3);
                PlayerPrefs.SetInt("RemainChallenge", 3);
            }
        }
        else
        {
            // On failure the request is retried every 5 real-time seconds until it succeeds, even
            // while timeScale is 0.
            yield return new WaitForSecondsRealtime(5);
            StartCoroutine(GetNetWorkTime());
        }
    }

}
