// Stand-ins for the Facebook SDK (Facebook.Unity.FB), the TT analytics SDK (TTT) and the haptics plug-in
// (MultiHaptic). Each call prints one line; FB.Init initialises and calls its callback.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            Console.WriteLine("FB: init");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => Console.WriteLine("FB: activate app");

        /// <summary>
        /// This only prints the event name and parameters; unlike the Facebook SDK, nothing is sent
        /// and valueToSum is dropped.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            var values = new List<string>();
            if (parameters != null) foreach (var p in parameters) values.Add(p.Key + "=" + p.Value);
            Console.WriteLine("FB: event " + logEvent + " " + string.Join(",", values));
        }
    }
}

public static class TTT
{
    public static void TTInit(string appId, string channel, string appName) => Console.WriteLine("TT: init " + channel);
    public static void UploadPurchase(string type, string name, int price, bool success) =>
        Console.WriteLine("TT: purchase " + type + " " + name + " " + price + " " + success);
}

public static class MultiHaptic
{
    public static void HapticLight() => Console.WriteLine("haptic: light");
    public static void HapticHeavy() => Console.WriteLine("haptic: heavy");
}
