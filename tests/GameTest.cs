using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Player;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from cleared PlayerPrefs and a freshly loaded SampleScene, built by the Player's own
/// builders, with the time request pointed at the time server stand-in as ./play does.
/// </summary>
public abstract class GameTest
{
    static GameTest()
    {
        int port = TimeServer.Start(0);
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
    }

    protected GameTest()
    {
        if (Timer.Instance)
        {
            UnityEngine.Object.Destroy(Timer.Instance.gameObject);
            EngineHost.Frame();
        }
        TimerCreater.IsHaveUsed = false;
        PlayerPrefs.DeleteAll();
        StoreStandIn.Paid = false;
        Time.timeScale = 1;
        EngineHost.Errors.Clear();
        UnityEngine.Random.InitState(7);
    }

    /// <summary>Loads SampleScene with the prefs set so far, as a new start of the game.</summary>
    protected static void Load()
    {
        Game.Start();
    }

    protected static void Click(string path) => Assert.Equal("", Commands.Click(path));
    protected static void Drag(string path, string to) => Drag(Find(path), Find(to));
    protected static void Drag(GameObject fort, GameObject to) { Commands.Drag(fort, to); Wait(0.5f); }
    protected static GameObject SlotFort(int i) => Plantform.Instance.fortInSpace[i].gameObject;
    protected static GameObject PlatformFort(int i) => Plantform.Instance.fortInPlantform[i - 1].gameObject;

    /// <summary>Starts with the tutorial done and the given forts in slots (level a slot, 0 for none).</summary>
    protected static void LoadWithForts(params int[] slots)
    {
        PlayerPrefs.SetInt("BuyGuide", 2);
        PlayerPrefs.SetInt("MergeGuide", 1);
        PlayerPrefs.SetInt("DeagGuide", 1);
        for (int i = 0; i < slots.Length; i++) PlayerPrefs.SetInt("plantform" + i, slots[i]);
        Load();
        Wait(1);
    }
    protected static void Tap(string path) => Commands.Tap(path);
    protected static void Wait(float seconds) => Commands.Wait(seconds);
    protected static GameObject Find(string path) => Commands.Find(path);
    protected static string Text(string path) => Find(path).GetComponent<Text>().text;
    protected static bool Shown(string path) => Find(path) is GameObject go && go.activeInHierarchy;
    protected static bool On(string path) => Find(path).GetComponent<Button>().interactable;
    protected static int Stars => PlayerPrefs.GetInt("star", 0);
    protected static string Gold => PlayerPrefs.GetString("Gold", "1000");

    /// <summary>The fort in slot i (0-based), by name, or null.</summary>
    protected static string Slot(int i) => Plantform.Instance.fortInSpace[i] is Transform t && t ? t.name : null;
    protected static string Platform(int i) => Plantform.Instance.fortInPlantform[i - 1] is Transform t && t ? t.name : null;

    protected static void Buy(int times = 1)
    {
        for (int i = 0; i < times; i++) { Click("Canvas/ShootShop/buy"); Wait(0.5f); }
    }

    /// <summary>What the scripts print while the action runs.</summary>
    protected static string Printed(Action action)
    {
        var old = Console.Out;
        var text = new StringWriter();
        Console.SetOut(text);
        try { action(); } finally { Console.SetOut(old); }
        return text.ToString();
    }

    protected static void NoErrors() => Assert.Empty(EngineHost.Errors.Select(e => e.ToString()));
}
