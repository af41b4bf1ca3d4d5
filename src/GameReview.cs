/*
 * Calls the native iOS game-rating entry point, and does nothing on any other platform.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class GameReview {
    [DllImport("__Internal", EntryPoint = "_goodGuide")]
    private static extern void _goodGuide();
    //游戏评分组件  IOS原生调用
    public static void GoodGameGuide() {
        if (Application.platform == RuntimePlatform.IPhonePlayer) _goodGuide();
    }
}
