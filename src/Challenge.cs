/*
 * Drives challenge mode. GenerateChallengeLv instantiates the prefab for a 1-based level, hides
 * the level panel and clears leftover balls. The pass, fail and exit paths fade a full-screen mask
 * in and out and reopen the panel. Progress lives in PlayerPrefs: challenge{n} set to 1 marks a
 * passed level, RemainChallenge counts retries and star feeds the star label. Other scripts reach
 * this component through the static Instance assigned in Awake. They may subscribe to MaskFinish,
 * which fires while the mask is fully opaque; each pass, fail and exit path clears those
 * subscribers before fading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class Challenge : MonoBehaviour
{
    //关卡ui面板
    public GameObject RetryPop;
    public GameObject FailPop;
    public GameObject PassPop;
    public Text retry;
    public Text passText;
    public Text starText;

    //关卡预制体
    public GameObject[] challenges;
    //奖励
    int[] starRewards;

    //控制关卡界面显示
    public GameObject challengeUI;

    //小球父节点
    public Transform ballParent;

    //蒙版
    public Image mask;



    /********************************************/
    [HideInInspector]
    public int curLv = 1;

    [HideInInspector]
    public bool gameover = false;

    [HideInInspector]
    public bool targeting_self = false;

    [HideInInspector]
    public GameObject challengeScene = null;





    static Challenge instance; //变为实例
    public static Challenge Instance => instance;



    //事件类
    public event MaskFinishDe MaskFinish;
    public delegate void MaskFinishDe(); //声明一个用于事件订阅的委托类型






    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        InitPassText();
        InitRemainText();
    }

    private void InitPassText()
    {
        int result = 0;
        // The level count is fixed here: with 7 of challenge1 to challenge50 stored as 1, the
        // label reads 7/50.
        int totalLv = 50;
        for (int i = 1; i <= totalLv; i++)
        {
            if (PlayerPrefs.GetInt("challenge" + i, 0) == 1)
            {
                result++;
            }
        }
        passText.text = result + "/" + totalLv;
    }

    private void InitRemainText()
    {
        // An unset key counts as 3 retries, the same default UseRetry reads before decrementing.
        int remainNum = PlayerPrefs.GetInt("RemainChallenge", 3);
        retry.text = remainNum + "/3";
    }

    /************************************************* 生成挑战模式关卡面板上场景 *************************************************/
    public void GenerateChallengeLv(int lv)
    {
        UpdateStarUI();
        curLv = lv;
        // challenges is indexed from 0, so level 1 loads challenges[0]; lv must lie within 1 to
        // challenges.Length.
        challengeScene = GameObject.Instantiate(challenges[lv - 1]);
        challengeUI.SetActive(false);
        gameover = false;
        ClearBall();
    }
    /*******************************************************************************************************************************/


    /************************************************* 面板上关卡界面方法 *************************************************/
    public void UseRetry()
    {
        int remainNum = PlayerPrefs.GetInt("RemainChallenge", 3);
        PlayerPrefs.SetInt("RemainChallenge", remainNum - 1);
        retry.text = (remainNum - 1) + "/3";
    }

    public void PassChallengeLv(int lv)
    {
        //奖励的钻石数
        Diamond.Instance.GetDiamond(20);
        //飞钻石效果
        FlyDiamond.Instance.IAP_Star(ballParent);
        //沙盒数据
        TTADManager.Instance.Get_Coins(20,"Challenge");

        /********************* 更新关卡 ***********************/
        UpdateStarUI();
        // Dropping subscribers first means this fade only covers the panel swap and runs no
        // earlier MaskFinish handler.
        MaskFinish = null;
        DoMask();
        challengeUI.SetActive(true); //相同；打开
        // Saved before InitPassText, so the recount on the next line includes this level.
        PlayerPrefs.SetInt("challenge" + lv, 1); //设置状态
        InitPassText();
    }

    public void FailChallengeLv(int lv)
    {
        MaskFinish = null;
        DoMask();
        challengeUI.SetActive(true);
    }

    public void UpdateStarUI()
    {
        int star = PlayerPrefs.GetInt("star", 0);
        starText.text = star.ToString();
    }
    /*******************************************************************************************************************************/







    //删掉本场景，打开主面板
    public void DestroyScene()
    {
        // With no live level scene nothing happens here, not even the mask fade.
        if (challengeScene)
        {
            Destroy(challengeScene);
            MaskFinish = null;
            DoMask();
            challengeUI.SetActive(true);
        }
    }

    public void ClearBall()
    {
        if (ballParent)
        {
            int allChild = ballParent.childCount;
            // Destroy only takes effect at frame end, so the children stay in place and
            // GetChild(i) walks the original list.
            for(int i = 0; i < allChild; i++)
            {
                Destroy(ballParent.GetChild(i).gameObject);
            }
        }
    }

    /*******************************************************************************************************************************/
    #region 失败面板按钮
    public void OnRestarBtn()
    {
        DestroyScene();
        // Reactivates the panel even when DestroyScene found no scene and did nothing.
        challengeUI.SetActive(true);
    }

    public void OnHomeBtn()
    {
        SceneManager.LoadScene("SampleScene");
    }
    #endregion
    /*******************************************************************************************************************************/

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.D))
        {
            // Pressing D wipes every PlayerPrefs key, including the progress, retry and star keys
            // this class reads.
            PlayerPrefs.DeleteAll();
        }
    }

    //蒙版淡入淡出
    public void DoMask()
    {
        mask.DOFade(1, 0.3f).OnComplete(() =>
        {
            // Subscribers run once the mask is fully opaque, so scene swaps they make stay hidden
            // until the 0.25s fade-out.
            if(MaskFinish!=null)
                MaskFinish();
            mask.DOFade(0,0.25f);
        });
    }

    public void DoNullMask()
    {
        MaskFinish = null;
    }

}
