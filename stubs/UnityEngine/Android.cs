// Stand-in for Unity's Android bridge (AndroidJavaClass, AndroidJavaObject). The activity it hands out stands in
// for the ad network: it loads a video ad, and a shown ad answers the YomobGame object on later frames,
// as a native plug-in's UnitySendMessage would.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public virtual void Call(string methodName, params object[] args) { }
        public virtual T Call<T>(string methodName, params object[] args) => default;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject => (T)(AndroidJavaObject)new AdActivity();
    }

    internal class AdActivity : AndroidJavaObject
    {
        bool loaded;

        static void Send(string message, string value)
        {
            var receiver = Engine.all.Find(g => !g.destroyed && g.name == "YomobGame");
            receiver?.SendMessage(message, value);
        }

        // The ad is ready at once; the network's notice comes on a later frame.
        void Load(string type)
        {
            loaded = true;
            EngineHost.Later(1, () => Send("OnRewardLoaded", type));
        }

        public override void Call(string methodName, params object[] args)
        {
            switch (methodName)
            {
                case "initAdAndLoad":
                    if (!loaded) Load("video");
                    break;
                case "showToast":
                    Debug.Log("toast: " + args[0]);
                    break;
                case "showAd":
                    var type = (string)args[0];
                    if (!loaded) { EngineHost.Later(1, () => Send("OnAdError", type)); break; }
                    loaded = false;
                    EngineHost.Later(1, () => Send("OnAdShow", type));
                    EngineHost.Later(2, () => { Load(type); Send("OnAdClose", type); });
                    break;
            }
        }

        public override T Call<T>(string methodName, params object[] args)
        {
            object answer = methodName == "isReady" ? loaded : methodName == "getOsVersion" ? Environment.OSVersion.Version.Major : null;
            return (T)answer;
        }
    }
}
