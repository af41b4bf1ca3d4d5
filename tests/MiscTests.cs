/*
 * Tests for the remaining scene features: the vibration switch, the cheat panel, the D debug key,
 * tips, pop-up animations, the audio manager and the ad bridge. The tests drive the scene through
 * Player.Commands (clicks, typing, key presses, show and hide). They then check prefs, UI state,
 * or what the scripts print, captured by Printed from the console.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MiscTests : GameTest
{
    [Fact]
    public void Settings_VibrationSwitchIsSavedAndGatesButtonHaptics()
    {
        Load();
        // Button clicks print a light haptic while Taptic is on. Turning it off saves Taptic = 0,
        // shows the vibrationOff sprite, silences haptics, and survives a reload.
        Assert.Contains("haptic: light", Printed(() => Click("Canvas/ShootShop/shopBtn")));
        Click("Canvas/shop/back");
        Click("Canvas/settings/taptic");
        Assert.Equal(0, PlayerPrefs.GetInt("Taptic"));
        Assert.Equal("vibrationOff", Find("Canvas/settings/taptic").GetComponent<Image>().sprite.name);
        Assert.DoesNotContain("haptic", Printed(() => Click("Canvas/ShootShop/shopBtn")));
        Click("Canvas/shop/back");
        Load();
        Assert.Equal("vibrationOff", Find("Canvas/settings/taptic").GetComponent<Image>().sprite.name);
        Click("Canvas/settings/taptic");
        Assert.Equal(1, PlayerPrefs.GetInt("Taptic"));
        Assert.Equal("vibrationOn", Find("Canvas/settings/taptic").GetComponent<Image>().sprite.name);

        var buy = Find("Canvas/ShootShop/buy").transform;
        // A buy click briefly scales the button above 1.03, and 0.4 s later the scale is exactly
        // one again.
        Click("Canvas/ShootShop/buy");
        Wait(0.1f);
        Assert.True(buy.localScale.x > 1.03f);
        Wait(0.3f);
        Assert.Equal(Vector3.one, buy.localScale);
        Assert.Equal("fort1(Clone)", Slot(0));
        NoErrors();
    }

    [Fact]
    public void Cheat_TypedNumbersAddStarsAndSetLeague()
    {
        Load();
        // Typing into the cheat input and clicking applies the value: 25 adds 25 stars, and 3 sets
        // league 3, shown as bronze1 in the default language.
        Player.Commands.Type("Canvas/Cheat/input", "25");
        Click("Canvas/Cheat/getStar");
        Assert.Equal(25, Stars);
        Assert.Equal("25", Text("Canvas/star"));
        Player.Commands.Type("Canvas/Cheat/input", "3");
        Click("Canvas/Cheat/chooseLevel");
        Wait(3);
        Assert.Equal(3, PlayerPrefs.GetInt("league"));
        Assert.Equal("bronze1", Text("Canvas/leagueName"));
        NoErrors();
    }

    [Fact]
    public void DebugKeyD_ClearsAllPrefsInBothScenes()
    {
        // Key D deletes every pref in both the main scene and the challenge list. The -1 default
        // shows the star key is gone, not merely zeroed.
        PlayerPrefs.SetInt("star", 9);
        Load();
        Player.Commands.Key("D");
        Assert.Equal(-1, PlayerPrefs.GetInt("star", -1));
        Click("Canvas/LevelMode/play");
        PlayerPrefs.SetInt("star", 9);
        Player.Commands.Key("D");
        Assert.Equal(-1, PlayerPrefs.GetInt("star", -1));
    }

    [Fact]
    public void Tips_ShowUnderCanvasTopOrCanvasAndGoAway()
    {
        Load();
        // Without a position a tip goes under CanvasTop, and with one it goes under Canvas. Both
        // are gone within about a second.
        TipPop.GenerateTip("saved", 1);
        Wait(0.1f);
        Assert.Equal("saved", Text("CanvasTop/tip(Clone)"));
        TipPop.GenerateTip("moved", 1, new Vector3(1, 2, 0));
        Wait(0.1f);
        Assert.Equal("moved", Text("Canvas/tip(Clone)"));
        Wait(1);
        Assert.Null(Find("CanvasTop/tip(Clone)"));
        Assert.Null(Find("Canvas/tip(Clone)"));
        NoErrors();
    }

    [Fact]
    public void Pops_RunWhenShownOrCalled()
    {
        // A saved curLevel of 5 is shown as Level 4. While the settle pop is shown, settling is
        // set and drags are refused. Hiding the pop clears the flag and removes its fire child.
        PlayerPrefs.SetInt("curLevel", 5);
        LoadWithForts(1);
        Player.Commands.Run("show CanvasTop/settlePop");
        Assert.Equal("Level 4", Text("CanvasTop/settlePop/level"));
        Assert.True(Plantform.Instance.settling);
        Assert.Equal(1, Find("CanvasTop/settlePop/fire").transform.childCount);
        var fort = SlotFort(0);
        var home = fort.transform.position;
        Player.Commands.Drag(fort, Find("Canvas/FortSpace2"));
        Assert.Equal("fort1(Clone)", Slot(0));
        Player.Commands.Run("hide CanvasTop/settlePop");
        Assert.False(Plantform.Instance.settling);
        Wait(0.1f);
        Assert.Equal(0, Find("CanvasTop/settlePop/fire").transform.childCount);

        Player.Commands.Run("show CanvasTop/passAnima");
        Wait(0.5f);
        // passAnima sits at black's alpha half a second after showing and is fully transparent by
        // 1.1 s.
        Assert.Equal(Color.black.a, Find("CanvasTop/passAnima").GetComponent<Image>().color.a);
        Wait(0.6f);
        Assert.Equal(0, Find("CanvasTop/passAnima").GetComponent<Image>().color.a);

        Player.Commands.Run("show CanvasTop/GoldDown");
        Wait(1);
        // GoldDown spawns more than three children within a second and hides itself about three
        // seconds after close.
        Assert.True(Find("CanvasTop/GoldDown").transform.childCount > 3);
        Click("CanvasTop/GoldDown/close");
        Wait(3.1f);
        Assert.False(Shown("CanvasTop/GoldDown"));

        Player.Commands.Run("show Canvas/bossTip");
        Wait(6.1f);
        Assert.False(Shown("Canvas/bossTip"));

        // Sampled once per 1/60 s for a second, the idle animations must all run: the ufo fades
        // below 0.1, the turntable button scales, and the fivePs sprite changes size.
        var ufo = Find("Canvas/ufo").GetComponent<Image>();
        var five = GameObject.Find("fivePs").GetComponent<SpriteRenderer>();
        var eventPs = Find("Canvas/TurnTable/open").transform;
        float minAlpha = 1, size = five.size.x;
        bool punched = false;
        for (int i = 0; i < 60; i++)
        {
            Wait(1 / 60f);
            minAlpha = System.Math.Min(minAlpha, ufo.color.a);
            punched |= eventPs.localScale != Vector3.one;
        }
        Assert.True(minAlpha < 0.1f);
        Assert.True(punched);
        Assert.NotEqual(size, five.size.x);

        Click("Canvas/LevelMode/play");
        // Inside the challenge list, AlarmChallenge lights its line above 0.5 within 0.4 s of
        // StartAlarm and fades it to 0 within 1.2 s of StopAlarm.
        var alarm = Find("Canvas/AlarmChallenge").GetComponent<Alarm_Challenge>();
        alarm.StartAlarm();
        Wait(0.4f);
        Assert.True(Find("Canvas/AlarmChallenge/line").GetComponent<Image>().color.a > 0.5f);
        alarm.StopAlarm();
        Wait(1.2f);
        Assert.Equal(0, Find("Canvas/AlarmChallenge/line").GetComponent<Image>().color.a);
        NoErrors();
    }

    [Fact]
    public void Sound_NamedSoundsPlayAndGoAfterThreeSeconds()
    {
        Load();
        // PlayAudio returns the object holding the AudioSource, or null for an unknown name or
        // when audioSwitch is 0. Volume depends on the name: 0.4 for shootAudio and 2 for boomb.
        // The returned object is destroyed after about three seconds.
        var shoot = AudioManager.Instance.PlayAudio("shootAudio").GetComponent<AudioSource>();
        Assert.Equal("shootAudio", shoot.clip.name);
        Assert.Equal(0.4f, shoot.volume);
        Assert.True(shoot.isPlaying);
        Assert.Equal(2f, AudioManager.Instance.PlayAudio("boomb").GetComponent<AudioSource>().volume);
        Assert.Equal("clickAudio", AudioManager.Instance.PlayAudio("clickAudio").GetComponent<AudioSource>().clip.name);
        Assert.Null(AudioManager.Instance.PlayAudio("nothing"));
        Wait(3.1f);
        Assert.False(shoot);
        PlayerPrefs.SetInt("audioSwitch", 0);
        Assert.Null(AudioManager.Instance.PlayAudio("shootAudio"));
        NoErrors();
    }

    [Fact]
    public void AdBridge_CallsReachTheActivityAndCallbacksHandOn()
    {
        Load();
        // In this run the bridge reports video ready, prints toasts and marks to the console, and
        // routes events to static callbacks.
        Assert.True(YomobGame.IsReady(YomobGame.VIDEO));
        Assert.Contains("toast: hello", Printed(() => YomobGame.ShowToast("hello")));
        Assert.Contains("Quest,1,fail", Printed(() => YomobGame.MarkPoint("Quest,1,fail")));
        YomobGame.SetDebug(true);
        Assert.True(YomobGame.GetOsVersion() >= 0);
        string got = "";
        YomobGame.OnAdShowCallback = m => got += "show:" + m + ";";
        YomobGame.OnAdClickCallback = m => got += "click:" + m + ";";
        YomobGame.OnAdFailedCallback = m => got += "error:" + m + ";";
        YomobGame.OnRewardLoadedCallBack = m => got += "loaded:" + m + ";";
        string printed = Printed(() =>
        {
            YomobGame.Instance.ShowAd(YomobGame.VIDEO);
            Wait(0.1f);
            YomobGame.Instance.OnAdClick("video");
            YomobGame.Instance.ShowAd(YomobGame.VIDEO);
            YomobGame.Instance.ShowAd(YomobGame.VIDEO);
            Wait(0.1f);
        });
        // The recorded order traces the calls. The first ShowAd gives show then loaded, and the
        // click follows. The back-to-back second and third ShowAd calls give one show, then an
        // error and a reload.
        Assert.Equal("show:video;loaded:video;click:video;show:video;error:video;loaded:video;", got);
        Assert.Contains("toast: OnAdClose", printed);
        Assert.Contains("toast: OnAdFailed", printed);
        var bridge = YomobGame.Instance;
        // Init leaves the existing instance in place.
        YomobGame.Init();
        Assert.Same(bridge, YomobGame.Instance);
        // The callbacks are static, so they are cleared here to keep them from leaking into later
        // tests.
        YomobGame.OnAdShowCallback = YomobGame.OnAdClickCallback = YomobGame.OnAdFailedCallback = YomobGame.OnRewardLoadedCallBack = null;
        NoErrors();
    }
}
