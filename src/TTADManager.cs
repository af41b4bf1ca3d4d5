using UnityEngine;

/// <summary>
/// Rewarded ads and event logs. It starts the ad bridge (YomobGame); a reward is paid once, on the
/// close of the ad shown after CheckRewardEvent.
/// </summary>
public class TTADManager : MonoBehaviour
{
    public delegate void RewardFinishDe();
    public event RewardFinishDe RewardFinish;

    private static TTADManager instance;
    public static TTADManager Instance => instance;

    public bool couldShow => YomobGame.IsReady(YomobGame.VIDEO);

    private void Awake()
    {
        instance = this;
        YomobGame.Init();
        YomobGame.Instance.initLog("", "", "");
        YomobGame.Instance.initAd("", "", TZ_TGSDK.doubleID);
    }

    public void AutoShowReward()
    {
        YomobGame.Instance.ShowAd(YomobGame.VIDEO);
    }

    /// <summary>
    /// The next ad close fires RewardFinish once; its handlers are dropped then, so a later ad pays
    /// nothing again.
    /// </summary>
    public void CheckRewardEvent()
    {
        RewardFinish = null;
        YomobGame.OnAdCloseCallback = (msg) =>
        {
            YomobGame.OnAdCloseCallback = null;
            RewardFinishDe reward = RewardFinish;
            RewardFinish = null;
            if (reward != null)
                reward();
        };
    }

    void Log(params object[] values)
    {
        YomobGame.MarkPoint(string.Join(",", values));
    }

    public void Ad_Show_Event(string place) { Log("Ad_Show_Event", place); }
    public void Ad_Button_Click(string place) { Log("Ad_Button_Click", place); }
    public void Ad_View(string place) { Log("Ad_View", place); }
    public void Get_Coins(int number, string source) { Log("Get_Coins", number, source); }
    public void Consume_Star(string place, int number) { Log("Consume_Star", place, number); }
    public void Quest(string level, string result) { Log("Quest", level, result); }
    public void Daily_Reward(int day, string ad) { Log("Daily_Reward", day, ad); }
    public void Update_Level(int level) { Log("Update_Level", level); }
    public void Update_Level_Rank(int league) { Log("Update_Level_Rank", league); }
    public void Downgrade_Level_Rank(int league) { Log("Downgrade_Level_Rank", league); }
    public void Click_Award(string place) { Log("Click_Award", place); }
    public void Get_Virtual_Items(string item) { Log("Get_Virtual_Items", item); }
}
