using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class FaceBookGetLog : MonoBehaviour
{
    private static FaceBookGetLog instance;
    public static FaceBookGetLog Instance => instance;
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// App event for the first unlock of a tank level.
    /// </summary>
    public void LogUnlockFort(int level)
    {
        var parameters = new Dictionary<string, object>();
        parameters["level"] = level;
        FB.LogAppEvent("UnlockFort", null, parameters);
    }
}
