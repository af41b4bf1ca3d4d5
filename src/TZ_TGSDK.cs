/*
 * Declares an application ID and four static ad placement ID fields, plus a static Instance
 * accessor, for other scripts to read.
 */
using UnityEngine;
using UnityEngine.UI;

public class TZ_TGSDK : MonoBehaviour
{
    string appID = "";
    public static string doubleID = "";//广告位ID
    public static string reviveID = "";
    public static string turnTableID = "";
    public static string turnAgainID = "";

    static TZ_TGSDK instance;
    public static TZ_TGSDK Instance => instance;
    private void Awake()
    {
    }
}
