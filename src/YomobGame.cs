/*
 * Bridges Unity to an Android activity for ads, logging and toasts. Init creates a hidden
 * GameObject named YomobGame that survives scene loads and adds this component, whose Awake sets
 * Instance. It also caches the UnityPlayer class and its currentActivity. Commands forward their
 * arguments by Java method name through currentActivity.Call and, apart from GetOsVersion, skip
 * the call while no activity is cached. The OnAd methods receive string events, show a toast
 * naming each event and pass the message on to the matching static Action when one is subscribed.
 */
using UnityEngine;

public class YomobGame : MonoBehaviour
{
    public static string VIDEO = "video";
    public static string INTERSTITIAL = "interstitial";
    public static string BANNER = "banner";

    private static YomobGame instance;
    public static YomobGame Instance => instance;

    public static System.Action<string> OnAdShowCallback;//广告展示时回调
    public static System.Action<string> OnAdCloseCallback;//广告关闭时回调
    public static System.Action<string> OnAdClickCallback;//广告点击时回调
    public static System.Action<string> OnAdFailedCallback;//广告加载失败
    public static System.Action<string> OnRewardLoadedCallBack;//广告加载成功

    private static AndroidJavaObject currentActivity;
    private static AndroidJavaClass unityPlayer;

    public static void Init()
    {
        // unityPlayer doubles as the initialised flag, so a second Init creates no duplicate
        // object.
        if (unityPlayer == null)
        {
            var go = new GameObject("YomobGame");
            go.hideFlags = HideFlags.HideAndDontSave;
            GameObject.DontDestroyOnLoad(go);
            go.AddComponent<YomobGame>();
            unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }

    //单例实例赋值
    private void Awake()
    {
        instance = this;
    }

    public void initLog(string name, string channel, string logId)
    {
        if (currentActivity != null)
        {
            currentActivity.Call("initLog", new object[] { name, channel, logId });
        }
    }

    public void initAd(string appId, string appName, string rewardId)
    {
        if (currentActivity != null)
        {
            currentActivity.Call("initAdAndLoad", new object[] { appId, appName, rewardId });
        }
    }

    public static bool IsReady(string type)
    {
        // Short-circuits to false when Init has not cached an activity, without calling into Java.
        return (currentActivity != null) && currentActivity.Call<bool>("isReady", new object[] { type });
    }

    public static void SetDebug(bool debug)
    {
        if (currentActivity != null)
            currentActivity.Call("setDebug", new object[] { debug ? "yes" : "" });
    }

    public static void MarkPoint(string points)
    {
        // Logged to the Unity console even when no activity is cached.
        Debug.Log(points);
        if (currentActivity != null)
            currentActivity.Call("markPoint", new object[] { points });
    }

    public static void ShowToast(string msg)
    {
        if (currentActivity != null)
            currentActivity.Call("showToast", new object[] { msg });
    }

    public void ShowAd(string type)
    {
        if (currentActivity != null)
            currentActivity.Call("showAd", new object[] { type });
    }

    public static int GetOsVersion()
    {
        return currentActivity.Call<int>("getOsVersion");
    }

    /**********************************************************
     * 
     * 广告回调部分
     * ********************************************************/
    public void OnAdShow(string msg)
    {
        currentActivity.Call("showToast", new object[] { "OnAdShow" });
        // The null check lets events arrive with no subscriber; the toast is shown either way.
        if (OnAdShowCallback != null)
            OnAdShowCallback(msg);
    }

    public void OnAdClose(string msg)
    {
        currentActivity.Call("showToast", new object[] { "OnAdClose" });
        if (OnAdCloseCallback != null)
            OnAdCloseCallback(msg);
    }

    public void OnAdClick(string msg)
    {
        currentActivity.Call("showToast", new object[] { "OnAdClick" });
        if (OnAdClickCallback != null)
            OnAdClickCallback(msg);
    }

    public void OnAdError(string msg)
    {
        currentActivity.Call("showToast", new object[] { "OnAdFailed" });
        if (OnAdFailedCallback != null)
            OnAdFailedCallback(msg);
    }

    public void OnRewardLoaded(string msg)
    {
        currentActivity.Call("showToast", new object[] { "OnRewardLoaded" });
        if (OnRewardLoadedCallBack != null)
            OnRewardLoadedCallBack(msg);
    }
}
