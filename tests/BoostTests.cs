/*
 * Drives the game through its scene to check the timed boosts: speed-up, auto merge and the
 * offline reward. Each test seeds PlayerPrefs before Load, so the scene starts from that saved
 * state. It then clicks buttons by their scene path, advances time with Wait, and asserts on
 * texts, timers, stars, gold and saved values. SetAway fakes time spent away by writing a past
 * moment into the offlineTime pref, which the tests read as time away on Load or on resume.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BoostTests : GameTest
{
    /// <summary>
    /// Stores the moment the given minutes ago, as DateTime.ToBinary written as text, so a later
    /// Load or resume sees that many minutes away.
    /// </summary>
    static void SetAway(double minutes) =>
        PlayerPrefs.SetString("offlineTime", DateTime.Now.AddMinutes(-minutes).ToBinary().ToString());

    [Fact]
    public void SpeedUp_StarsStartBoostAddUpToCapAndEndRestoresFireRate()
    {
        PlayerPrefs.SetInt("star", 100);
        Load();
        Click("Canvas/ShootShop/speedBtn");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("3", Text("CanvasTop/speedUpPop/star/price"));
        Click("CanvasTop/speedUpPop/star");
        Assert.Equal(97, Stars);
        Assert.Equal(0.5f, ShootShop.Instance.speed);
        Assert.Equal("02:29", Text("CanvasTop/speedUpPop/timeBar/remaining"));
        Click("CanvasTop/speedUpPop/star");
        Wait(1);
        Assert.Equal("04:58", Text("CanvasTop/speedUpPop/timeBar/remaining"));
        // Twelve more purchases make fourteen, 14 × 150 = 2100 seconds, yet the check expects
        // about 1799, so the total is held near a 1800-second cap.
        for (int i = 0; i < 12; i++) Click("CanvasTop/speedUpPop/star");
        Wait(1);
        Assert.InRange(Timer.Instance.moneyTimeInt, 1797, 1799);
        Click("CanvasTop/speedUpPop/back");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("CanvasTop/SpeedAmia"));

        // A 3-second countdown ends inside the 4-second Wait, so the boost's end can be checked.
        Timer.Instance.StartCountDown(3);
        Wait(4);
        Assert.Equal(1f, ShootShop.Instance.speed);
        Assert.False(ShootShop.Instance.speedUp);
        Assert.Equal(0, Timer.Instance.moneyTimeInt);
        NoErrors();
    }

    [Fact]
    public void SpeedUp_AdStartsBoostThatEndsAfter150Seconds()
    {
        PlayerPrefs.SetInt("plantform_shoot3", 1);
        LoadWithForts();
        Click("Canvas/ShootShop/speedBtn");
        Click("CanvasTop/speedUpPop/ad");
        Wait(0.1f);
        Click("CanvasTop/speedUpPop/back");
        Assert.True(ShootShop.Instance.speedUp);
        Wait(1);
        var ball = GameObject.Find("BallParent").transform.GetChild(0);
        Assert.True(ball.GetComponent<TrailRenderer>().enabled);
        Wait(150);
        Assert.Equal(1f, ShootShop.Instance.speed);
        NoErrors();
    }

    [Fact]
    public void AutoMerge_OnePairEveryTwoSecondsNoneAtTopLevelAndSavedOnQuit()
    {
        PlayerPrefs.SetInt("star", 10);
        // Slot levels 1, 1, 2, 50, 50: the level 1 pair merges first into slot 0, leaving slot 1
        // empty beside the existing fort2.
        LoadWithForts(1, 1, 2, 50, 50);
        Click("Canvas/AutoMerge/open");
        Assert.Equal("3", Text("CanvasTop/autoMergePop/pop/star/price"));
        Click("CanvasTop/autoMergePop/pop/star");
        Assert.Equal(7, Stars);
        Assert.True(Shown("Canvas/AutoMerge/cd"));
        Wait(1);
        Click("Canvas/AutoMerge/open");
        Click("CanvasTop/autoMergePop/pop/star");
        Wait(2.8f);
        Assert.Equal("fort2(Clone)", Slot(0));
        Assert.Null(Slot(1));
        Assert.Equal("fort2(Clone)", Slot(2));
        // Two seconds later the two level 2 forts merge into slot 0.
        Wait(2);
        Assert.Equal("fort3(Clone)", Slot(0));
        Assert.Null(Slot(2));
        // The level 50 pair is still unmerged after four more seconds, since 50 is the top level.
        Wait(4);
        Assert.Equal("fort50(Clone)", Slot(3));
        Assert.Equal("fort50(Clone)", Slot(4));
        Player.Commands.Quit();
        Assert.InRange(PlayerPrefs.GetInt("AutoMergeTime"), 170, 173);
    }

    [Fact]
    public void AutoMerge_AdStartsItAndSavedTimeResumesLessTimeAway()
    {
        PlayerPrefs.SetInt("AutoMergeTime", 100);
        SetAway(0.5);
        Load();
        // 100 saved seconds less the 30 seconds away leave 70, shown as 01:10.
        Assert.Equal("01:10", Text("Canvas/AutoMerge/cd/time"));
        Click("Canvas/AutoMerge/open");
        Click("CanvasTop/autoMergePop/pop/ad");
        Assert.Equal(0, Time.timeScale);
        Wait(0.1f);
        Assert.Equal(1, Time.timeScale);
        // The ad leaves exactly 180 seconds, not the saved 70 plus 180.
        Assert.Equal(180, AutoMergePop.Instance.remainTime);
        NoErrors();
    }

    [Fact]
    public void OfflineReward_ShownAfterFiveMinutesCappedAndClaimedThreeWays()
    {
        PlayerPrefs.SetInt("DeagGuide", 1);
        PlayerPrefs.SetString("TotalLevel", "12");
        // Four minutes away is under the five-minute threshold, so no popup appears.
        SetAway(4);
        Load();
        Assert.False(Shown("CanvasTop/offlinePop"));

        SetAway(10);
        Load();
        Assert.True(Shown("CanvasTop/offlinePop"));
        Assert.Equal(0, Time.timeScale);
        Assert.Equal("$3,600", Text("CanvasTop/offlinePop/gold"));
        Click("CanvasTop/offlinePop/claim");
        Wait(2);
        Assert.Equal("1360", Gold);

        SetAway(10);
        Load();
        Click("CanvasTop/offlinePop/ad");
        Wait(2);
        Assert.Equal("2080", Gold);

        PlayerPrefs.SetInt("star", 5);
        SetAway(300);
        Load();
        // 300 minutes away pay $64,800, 18 times the $3,600 for 10 minutes, which is what 180
        // minutes would pay, so the reward is capped.
        Assert.Equal("$64,800", Text("CanvasTop/offlinePop/gold"));
        Click("CanvasTop/offlinePop/star");
        Wait(2);
        Assert.Equal("23680", Gold);
        // All 5 stars are spent on the star claim.
        Assert.Equal(0, Stars);
        NoErrors();
    }

    [Fact]
    public void OfflineReward_ResumeShortensRunningBoosts()
    {
        PlayerPrefs.SetInt("DeagGuide", 1);
        Load();
        Timer.Instance.StartCountDown(300);
        AutoMergePop.Instance.StartAutoMerge(300);
        Player.Commands.Run("pause");
        SetAway(1);
        // Resuming after a faked minute away takes 60 seconds off both running boosts: 300 − 60 =
        // 240, give or take a second.
        Player.Commands.Run("resume");
        Assert.InRange(Timer.Instance.moneyTimeInt, 238, 240);
        Wait(1.1f);
        Assert.InRange(Timer.Instance.moneyTimeInt, 236, 239);
        Assert.InRange(AutoMergePop.Instance.remainTime, 238, 240);
        NoErrors();
    }
}
