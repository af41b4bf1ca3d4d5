/*
 * Passes the fixed app id, channel and app name to TTT.TTInit on Awake.
 */
using UnityEngine;

public class TTManager : MonoBehaviour
{
    string appid = "YOUR_APP_ID";
    string channel = "App Store";
    string appname = "IdleFort";

    private void Awake()
    {
        TTT.TTInit(appid, channel, appname);
    }
}
