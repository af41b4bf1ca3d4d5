/*
 * Drives the league progress bar and league changes. Start restores forts, spawns the first
 * bricks, sizes the slider from the current league's target and starts a tutorial if one is
 * needed. UpdateValue adds score to the slider and saves it. Once the bar is full the next-league
 * button appears, and either OnSureBtn or the ad-gated OnDowngradeBtn changes league, empties the
 * slider and clears the screen. Fort power, summed from every ShootBall, is compared with a
 * per-league threshold table to warn the player before moving up or down.
 */
using UnityEngine;
using UnityEngine.UI;

public class Progress : MonoBehaviour 
{

    public Text curLevel;
    public Text nextLevel;
    public Slider slider;
    public Transform ballParent;
    public GameObject settlePop;
    public GameObject passAnima;  //通关字样动画
    public GameObject bossTip;
    [HideInInspector]
    public Vector3 guidePos;
    public GameObject guide;
    public GameObject nextLeague;
	public GameObject suggestPop;
    public Button downButton;
    public Button upButton;
    public GameObject upgradePop; //升阶提示
    public GameObject downgradePop; //降级提示

    private float[] league_power;
    private int curLevelInt = 1;
    private int adLevel = 0;
    /// <summary>
    /// 全屏清除冷却
    /// </summary>
    private bool allScreenCD = true;
    private static Progress instance;
    public static Progress Instance
    {
        get 
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }


    void OnApplicationQuit()
    {
        if (instance == null)
        {
            return;
        }
        else
        {
            Destroy(instance.gameObject);
            instance = null;
        }
    }

    void Start()
    {
        Time.timeScale = 1;
        
        Plantform.Instance.RestoreFort();

        // The league preference indexes League's target table; the same index plus one reads
        // league_power in GetNextPower.
        float leagueTarget = League.Instance.leagueTarget[PlayerPrefs.GetInt("league", 0)];
        BrickGenerate.Instance.GenerateInitBrick();
        InitSlider(leagueTarget);
        InitLeaguePower();
        // The buy tutorial runs unless BuyGuide is 2. The merge tutorial is considered only after
        // that, and runs while MergeGuide is 0.
        if(PlayerPrefs.GetInt("BuyGuide", 0) != 2)
        {
            guide.SetActive(true);
            GuideManager.Instance.BuyGuide();
        }
        else if(PlayerPrefs.GetInt("MergeGuide", 0) == 0)
        {
            Instance.guide.SetActive(true);
            GuideManager.Instance.MergeGuide();
        }
    }

    void InitSlider(float leagueTarget)
    {
        slider.maxValue = leagueTarget;
        slider.value = PlayerPrefs.GetFloat("leagueProgress", 0f);
        // A bar already full from a saved session shows the next-league button immediately.
        if (slider.value >= slider.maxValue)
        {
            ShowNextLeague();
        }
    }

    public void ShowNextLeague()
    {
        nextLeague.SetActive(true);
    }

    public void OnNextLeagueBtn()
    {
        suggestPop.SetActive(true);
    }
    public void OnSureBtn()
    {
        // This is a two-step confirm. If current power is below the next league's threshold, the
        // first press only opens the warning; a press while the warning is active moves up anyway.
        if (GetCurPower() < GetNextPower() && !upgradePop.activeSelf)
        {
            upgradePop.SetActive(true);
        }
        else
        {
            nextLeague.SetActive(false);
            suggestPop.SetActive(false);
            League.Instance.LeagueUp();

            // The league preference is read after LeagueUp, so the slider takes the target of
            // whichever league is now stored.
            int curLevel = PlayerPrefs.GetInt("league", 0);
            slider.value = 0;
            float leagueTarget = League.Instance.leagueTarget[curLevel];
            slider.maxValue = leagueTarget;
            AllScreenKill();
            League.Instance.AnimaFinish += () =>
            {
            };
        }
    }

    public void OnDowngradeBtn()
    {
        TTADManager.Instance.Ad_Button_Click("downgrade_level_rank");
        // Nothing happens unless the ad manager reports that an ad can be shown.
        if (TTADManager.Instance.couldShow)
        {
            
            // This mirrors OnSureBtn. A player already strong enough for the next league is warned
            // first; otherwise, or on a second press, a rewarded ad plays and the league drops
            // when RewardFinish is raised.
            if (GetCurPower() >= GetNextPower() && !downgradePop.activeSelf)
            {
                downgradePop.SetActive(true);
            }
            else
            {
                TTADManager.Instance.Ad_Show_Event("downgrade_level_rank");
                TTADManager.Instance.AutoShowReward(); //激励
                TTADManager.Instance.CheckRewardEvent();
                TTADManager.Instance.RewardFinish += () =>
                {
                    TTADManager.Instance.Ad_View("downgrade_level_rank");
                    nextLeague.SetActive(false);
                    suggestPop.SetActive(false);
                    League.Instance.LeagueDown();

                    int curLevel = PlayerPrefs.GetInt("league", 0);
                    slider.value = 0;
                    float leagueTarget = League.Instance.leagueTarget[curLevel];
                    slider.maxValue = leagueTarget;
                    AllScreenKill();
                    League.Instance.AnimaFinish += () =>
                    {
                    };
                };
            }
    }
    }

    public void OnCancleBtn()
    {
        suggestPop.SetActive(false);
    }


    public void UpdateValue(string value)
    {
        // An empty string is logged and ignored, since float.Parse would throw on it.
        if (value == "")
        {            
            Debug.Log("error");
            return;
        }
        slider.value += float.Parse(value);
        PlayerPrefs.SetFloat("leagueProgress", slider.value);
        if (slider.value >= slider.maxValue)
        {
            ShowNextLeague();
            // The review prompt opens only the first time the bar fills, tracked by the GameReview
            // preference.
            if (PlayerPrefs.GetInt("GameReview", 0) == 0)
            {
                GameReview.GoodGameGuide();
                PlayerPrefs.SetInt("GameReview", 1);
            }
        }
    }

    public void ClearBall()
    {
        //清空小球
        if (ballParent)
        {
            // Indexing by i over the cached count works because Destroy removes the children only
            // at the end of the frame.
            int count = ballParent.childCount;
            for (int i = 0; i < count; i++)
            {
                Destroy(ballParent.GetChild(i).gameObject);
            }
        }
    }
    void ShootSwitch(bool s)
    {
        Transform[] forts = Plantform.Instance.fortInPlantform;
        for (int i = 0; i < forts.Length; i++)
        {
            if (forts[i] != null)
            {
                forts[i].Find("RealTank").GetComponent<ShootBall>().shootSwitch = s;
            }
        }
    }

    public void RotateFort()
    {
        Transform[] forts = Plantform.Instance.fortInPlantform;
        for (int i = 0; i < forts.Length; i++)
        {
            if (forts[i] != null)
            {
                // Stopping first ends any earlier aim coroutine before a new nearest-brick search
                // starts.
                forts[i].GetComponent<TankController>().StopAimNearestBrick();
                forts[i].GetComponent<TankController>().AimNearestBrick();
            }
        }
    }


    void InitLeaguePower()
    {
         // GetNextPower reads index league + 1, so league 0 is compared against the second entry,
         // 15.
         league_power = new float[] {15,15,80,160,280, 640, 2560,5120,10240,20480, 92160, 327680, 655360, 1966080,6553600,20971520,52428800, 167772160, 671088640, 2684354560, 9395241000, 26843545600,9395241000,26843545600,122501586520,237282018450,1003152556000, 3252103200000, 5760835501898, 14882124862765, 49607078000000, 158742649137944, 1044804902780000 ,2023757219334000};
    }
    public float GetNextPower()
    {
        int curLevel = PlayerPrefs.GetInt("league", 0) + 1;
        return league_power[curLevel];
    }

    public float GetCurPower()
    {
        Transform[] forts_1 = Plantform.Instance.fortInSpace;
        Transform[] forts_2 = Plantform.Instance.fortInPlantform;
        
        float curPower = 0;
        for(int i = 0; i < forts_1.Length; i ++)
        {
            if (forts_1[i] != null)
            {
                ShootBall ball = forts_1[i].GetComponentInChildren<ShootBall>();
                // Each fort adds attack times shots per second times burst size. Attack 2, rate
                // 0.5 and 3 shots give 2 * 2 * 3 = 12. Forts in space and on the platform both
                // count.
                curPower += ball.shootAtack * (1f / ball.shootRate) * ball.shootNumber;
            }
        }

        for (int i = 0; i < forts_2.Length; i++)
        {
            if (forts_2[i] != null)
            {
                ShootBall ball = forts_2[i].GetComponentInChildren<ShootBall>();
                curPower += ball.shootAtack * (1f / ball.shootRate) * ball.shootNumber;
            }
        }
        // The total is multiplied by the shop upgrade factor at upLevel - 1, the same factor
        // ShootBall applies to each ball.
        float upAdd = ShopManager.Instance.upAddition[PlayerPrefs.GetInt("upLevel", 1) - 1];
        return curPower * upAdd;
    }
    public bool GetFull()
    {
        if(slider.value >= slider.maxValue)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public void AllScreenKill()
    {
        // Invoke uses scaled time, so with timeScale 0 the one-second cooldown does not end until
        // time resumes.
        if (allScreenCD)
        {
            allScreenCD = false;
            GameObject[] bricks = GameObject.FindGameObjectsWithTag("Brick");
            foreach (GameObject brick in bricks)
            {
                // Every Brick-tagged object is destroyed through its own handler; then balls are
                // cleared and forts re-aimed at whatever remains.
                brick.GetComponent<Brick>().AllDestroied();
            }
            ClearBall();
            RotateFort();
            Alarm.Instance.StopAlarm();
            MultiHaptic.HapticHeavy();
            Invoke("ResetAllCD", 1f);
            AudioManager.Instance.PlayAudio("boomb");
        }
    }
    void ResetAllCD()
    {
        allScreenCD = true;
    }
    void Update()
    {
        // The A key triggers the screen clear directly.
        if (Input.GetKeyDown(KeyCode.A))
        {
            AllScreenKill();
        }
    }
}
