/*
 * Builds the fort shop. Awake fills the price, star-price, rate, attack, name, box-level, discount
 * and star-cost tables, and starts a 70-second real-time timer that sets the saved FreeBuy flag.
 * InitShopAll rebuilds the tables and then has InitShop create one entry per sprite under
 * fortParent. Each entry gets a lock, star, gold or ad button, or becomes a hidden placeholder,
 * depending on the saved maxFortLv. Gold and star buttons are kept in goldFortBtn and starFortBtn
 * so CheckBtn can later enable or dim them against the saved Gold and star balances.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class ShopManager : MonoBehaviour
{
    public GameObject fort;
    public Transform fortParent;
    /// <summary>
    /// Equals fortSprite.Length; the per-fort tables are indexed by fort level minus one.
    /// </summary>
    int fortNumber;
    [HideInInspector]
    public string[] fortInitPrice;
    [HideInInspector]
    public string[] fortCurPrice;
    [HideInInspector]
    public int[] fortStarPrice;
    [HideInInspector]
    public string[] fortName;

    public Sprite[] fortSprite;
    public Sprite defaultSprite;
    [HideInInspector]
    public float[] fortRate;
    [HideInInspector]
    public float[] fortAtk;
    [HideInInspector]
    public List<Transform> goldFortBtn;
    [HideInInspector]
    public List<Transform> starFortBtn;
    private static ShopManager instance;
    [HideInInspector]
    public bool shopping = false;
    [HideInInspector]
    public int[] boxLv;
    [HideInInspector]
    public int[] starConsume;
    [HideInInspector]
    public float[] downAddition;
    [HideInInspector]
    public float[] upAddition;
    public static ShopManager Instance
    {
        get{return instance;}
    }
    void Awake()
    {
        instance = this;
        StartInit();
    }
    void StartInit()
    {
        // Must run before InitFortPrice, which reads downAddition.
        InitAddition();
        fortNumber = fortSprite.Length;
        InitFortPrice();
        InitFortStarPrice();
        InitFortRateAtk();
        InitFortName();
        InitBoxLevel();
        FreeBuyTime();
        InitStarConsume();      
    }
    public void InitShopAll()
    {
        fortNumber = fortSprite.Length;
        // Fresh lists keep list positions aligned with the entries InitShop is about to create,
        // which CheckBtn relies on.
        goldFortBtn = new List<Transform>();
        starFortBtn = new List<Transform>();
        InitFortPrice();
        InitFortStarPrice();
        InitFortRateAtk();
        InitFortName();
        InitShop();
    }
    public void InitShop()
    {
        int curLv = PlayerPrefs.GetInt("maxFortLv",1);
        int freeBuy = PlayerPrefs.GetInt("FreeBuy",0);
        // From level 6 up, for saved level L: levels L-1 and L get the lock button, L-3 and L-2
        // star buttons, and the rest gold buttons, with level L-4 swapped for an ad button when
        // FreeBuy is set and an ad can show. E.g. L=8 gives gold 1-3, ad or gold 4, star 5-6, lock
        // 7-8.
        if(curLv >= 6)//6级及以上的炮台
        {
            for(int i = 0;i<fortNumber;i++)
                {
                    if(i+1<=curLv)//已经解锁的
                    {
                        if(i+1>curLv - 2)
                        {
                            AddFort(1,i);
                        }
                        else if(i+1>curLv -4)
                        {
                            AddFort(2,i);//灰色炮台
                        }
                        else
                        {
                            if(i+1 == curLv -4 &&  freeBuy == 1 && TTADManager.Instance.couldShow)//自由购买
                            {
                                AddFort(4,i);
                            }
                            else
                            {
                                AddFort(3,i);//金币炮台
                            }
                        }
                    }
                    else//未解锁的
                    {
                        GameObject go = Instantiate(fort,fortParent);
                        Transform trans = go.transform;
                        SetDefault(trans);
                    }
                }
        }
        else
        {
            // Below level 6, level 1 is always gold and levels 2-3 always star; levels 4 up to the
            // saved level get the lock button and higher ones stay as placeholders.
            AddFort(3,0);
            AddFort(2,1);
            AddFort(2,2);
            for(int i = 3;i<fortNumber;i++)
            {
                if(i+1 <= curLv )
                {
                    AddFort(1,i);
                }
                else
                {
                    GameObject go = Instantiate(fort,fortParent);
                    Transform trans = go.transform;
                    SetDefault(trans);
                }
            }
        }
    }
    /// <summary>
    /// 添加炮台
    /// </summary>
    /// <param name="type">0默认 1锁住的 2重置的 3金币炮台 4免金币炮台</param>
    /// <param name="index"></param>
    private void AddFort(int type,int index)
    {
        string gold = PlayerPrefs.GetString("Gold","1000");
        int star = PlayerPrefs.GetInt("star",0);
        GameObject go = Instantiate(fort,fortParent);
        Transform trans = go.transform;
        // The FortPurchase component reads this level when its button is pressed.
        trans.GetComponent<FortPurchase>().FortLevel = index+1;//购买按钮时记录炮台等级
        trans.Find("sprite").GetComponent<Image>().sprite = fortSprite[index];
        trans.Find("name").GetComponent<Text>().text = fortName[index];
        // Both bars are scaled against the last table entry, so values are shown relative to the
        // final fort.
        trans.Find("rate").GetComponent<Slider>().maxValue = fortRate[fortRate.Length-1];
        trans.Find("rate").GetComponent<Slider>().value = fortRate[index];
        trans.Find("atk").GetComponent<Slider>().maxValue = fortAtk[fortAtk.Length-1];
        trans.Find("atk").GetComponent<Slider>().value = fortAtk[index];
        if(type == 1)
        {
            trans.Find("button").gameObject.SetActive(false);
            trans.Find("lockBtn").gameObject.SetActive(true);
        }
        else if(type == 2)
        {
            trans.Find("button").gameObject.SetActive(false);
            trans.Find("StarBtn").gameObject.SetActive(true);
            trans.Find("StarBtn").Find("price").GetComponent<Text>().text = fortStarPrice[index].ToString();
            // Dimmed unless the star balance is strictly greater than the price, matching the test
            // in CheckBtn.
            if(star <= fortStarPrice[index])
            {
                CloseBtn(trans.Find("StarBtn"));
            }
            starFortBtn.Add(trans.Find("StarBtn"));
        }
        else if(type == 3)
        {
            
            trans.Find("button").Find("price").GetComponent<Text>().text = "$"+Conversion.StringUnit(fortCurPrice[index]);
            // The gold button stays active only when Conversion.StringCompare of the saved Gold
            // against the current price holds.
            if(!Conversion.StringCompare(gold,fortCurPrice[index]))
            {
                CloseBtn(trans.Find("button"));
            }
            goldFortBtn.Add(trans.Find("button"));
        }
        else if(type == 4)
        {
            trans.Find("button").gameObject.SetActive(false);
            trans.Find("AdBtn").gameObject.SetActive(true);
            if(!TTADManager.Instance.couldShow)
            {
                CloseBtn(trans.Find("AdBtn"));
            }
        }
    }
    /// <summary>
    /// A placeholder shows the default sprite, "??????" as the name, the lock button and empty rate
    /// and attack bars.
    /// </summary>
    private void SetDefault(Transform trans)
    {
        trans.Find("sprite").GetComponent<Image>().sprite = defaultSprite;
        trans.Find("name").GetComponent<Text>().text = "??????";
        trans.Find("button").gameObject.SetActive(false);
        trans.Find("lockBtn").gameObject.SetActive(true);
        trans.Find("rate").Find("Fill Area").gameObject.SetActive(false);
        trans.Find("atk").Find("Fill Area").gameObject.SetActive(false);
    }
    //初始化价格(算法)
    private void InitFortPrice()
    {
        fortInitPrice = new string[fortNumber+1];
        fortInitPrice[0] = "100";//炮台0
        for(int i = 1;i<=fortNumber;i++)
        {
            // Level i starts at 1500 × 3.1^(i-1): 1500, 4650, 14415 and so on; index 0 keeps its
            // own base of "100".
            fortInitPrice[i] = (1500*Mathf.Pow(3.1f,(i-1))).ToString("##");//1,2,3....
        }
        int[] times = new int[fortNumber+1];//获取购买该炮台的次数
        for(int i = 0;i<=fortNumber;i++)
        {
           times[i] = PlayerPrefs.GetInt("buyTimes"+i,0);//获取该炮台之前资源，默认的0
        }
        fortCurPrice = new string[fortNumber+1];//获取当前购买价格(数学计算)
        // Index 0 grows 7% per recorded purchase.
        fortCurPrice[0] = (float.Parse(fortInitPrice[0])*Mathf.Pow(1.07f,times[0])).ToString("##");
        int down = PlayerPrefs.GetInt("downLevel",1);//根据下降等次更改价格
        for(int i = 1;i<=fortNumber;i++)
        {
            // Higher indexes grow 17.5% per purchase and are scaled by the discount for the saved
            // downLevel (1-10). E.g. index 2 bought twice at downLevel 3 gives 4650 × 1.380625 ×
            // 0.85 ≈ 5457.
            fortCurPrice[i] = (float.Parse(fortInitPrice[i])*Mathf.Pow(1.175f,times[i])*downAddition[down-1]).ToString("##");
        }
    }
    private void InitFortStarPrice()
    {
        // Star price per fort, indexed by level minus one.
        fortStarPrice = new int[]{1,2,2,3,3,4,4,5,5,6,6,8,10,15,20,30,40,50,60,70,
        90,110,130,150,170,200,230,260,290,320,350,390,430,470,510,550,600,650,700,750,
        800,850,900,950,1000,1050,1100,1150,1200,1250};
    }
    private void InitFortRateAtk()
    {
        fortRate = new float[]{0.67f,1,2,2,3.33f,3.33f,3.33f,3.33f,5,5,5,5,5,5,10,10,2,10,
        10,10,10,10,10,10,20,20,20,30,30,30 ,33,36,39,42,45,48,51,54,57,60,63,66,69,  52,55,58,61,64,67,70};

        fortAtk = new float[]{0.67f,1.1f,2.2f,3.2f,3,4,5,6,6,6,7,8,9,10,8,8,20,15,16,17,19,21,23,25,25,29,33,30,34,40,
        43,46,49,52,55,58,61,64,67,70,73,76,79,82,85,88,91,94,97,100};
    }
    private void InitFortName()
    {
        fortName = new string[]{"E1","KV2","T-34-1","FCM","M4A2E4","T-34-3","SU-76G","E50M","T-34-2G","WZ113G",
        "AMX 40","WZ132","Sfl IVc","Rhm-B WT","50M","AMX ELC","VK430P","VK450B","M4A3E8","BDR G1B",
        "WZ111","FV304","ST1","FV215B","WZ132-1","AIR-44","RU251","SPIC","E100","T30",
        "CXK-02","AMG-28","GTX-007","T-34-S","WZ331-A","STN3","T30-7","JBT-2","Rhm·B WT-S","Sfl IVc-A",
        "VK410B-C","VK420P-B","M4A2E4-S","M4A3E8-S","AMX ELC-2","KZW-N2","FHG04","PSII-2","SSFK-1","KOF-N0"};
    }
    //关闭买炮台的按钮
    public void CloseBtn(Transform btn)
    {
        // Dims the button, its "Image" child and its "price" text to 40% alpha and blocks clicks;
        // ShowBtn restores full alpha and clicks.
        btn.GetComponent<Button>().interactable = false;
        btn.GetComponent<Image>().color = new Color(1,1,1,0.4f);
        btn.Find("Image").GetComponent<Image>().color = new Color(1,1,1,0.4f);
        btn.Find("price").GetComponent<Text>().color = new Color(1,1,1,0.4f);
    }
    //显示买炮台的按钮
    public void ShowBtn(Transform btn)
    {
        btn.GetComponent<Button>().interactable = true;
        btn.GetComponent<Image>().color = new Color(1,1,1,1f);
        btn.Find("Image").GetComponent<Image>().color = new Color(1,1,1,1f);
        btn.Find("price").GetComponent<Text>().color = new Color(1,1,1,1f);
    }
    /*
    *检查按钮
    */
    public void CheckBtn()
    {
        string gold = PlayerPrefs.GetString("Gold","1000");
        int star = PlayerPrefs.GetInt("star",0);
        int currLv = PlayerPrefs.GetInt("maxFortLv",1);
        for(int i = 0;i<goldFortBtn.Count;i++)
        {
            // Gold entries are added from level 1 upward with no gaps, so list position i matches
            // fortCurPrice[i].
            if(Conversion.StringCompare(gold,fortCurPrice[i]))
            {
                ShowBtn(goldFortBtn[i]);
            }
            else
            {
                CloseBtn(goldFortBtn[i]);
            }
        }
        for(int j = 0;j<starFortBtn.Count;j++)
        {
            // Star buttons sit at levels L-3 and L-2, i.e. indexes L-4+j; below level 5 the clamp
            // maps them to indexes 1 and 2, the fixed levels 2-3.
            if(currLv<5)currLv = 5;
            if(star > fortStarPrice[currLv-4+j])
            {
                ShowBtn(starFortBtn[j]);
            }
            else
            {
                CloseBtn(starFortBtn[j]);
            }
        }
    }
    //清除屏幕上所有商店炮台
    public void ClearFort()
    {
        // Destroy takes effect at the end of the frame, so childCount stays constant and every
        // child is visited.
        for(int i = 0;i<fortParent.childCount;i++)
        {
            Destroy(fortParent.GetChild(i).gameObject);
        }
    }
    private void InitBoxLevel()
    {
        boxLv = new int[]{1,1,1,1,2,2,2,3,3,3,4,4,4,5,5,
        6,7,8,9,10,11,12,13,14,15,16,17,18,19,20,21,22,23,24,25,26,27,28,29,30,31,32,33,34,35,36,37,38,39,40};
    }
    private void InitStarConsume()
    {
        starConsume = new int[fortSprite.Length];
        for(int i = 0;i<starConsume.Length;i++)
        {
            // Integer division groups levels in fives: indexes 0-3 cost 3, 4-8 cost 6, 9-13 cost
            // 9.
            starConsume[i] = ((i+1)/5 +1 )*3;
        }
    }
    public int GetStarPrice()
    {
        int curLv = PlayerPrefs.GetInt("maxFortLv",1);
        // Reads the table at the saved maxFortLv minus one (default level 1).
        return starConsume[curLv-1]; 
    }
    public void FreeBuyTime()
    {
        // Started by name, so it can be stopped with StopCoroutine("FreeBuyTimeIe").
        StartCoroutine("FreeBuyTimeIe");
    }
    IEnumerator FreeBuyTimeIe()
    {
        // Real-time wait, unaffected by Time.timeScale; the flag it saves is read by InitShop.
        yield return new WaitForSecondsRealtime(70);
        PlayerPrefs.SetInt("FreeBuy",1);
    }
    private void InitAddition()
    {
        // downAddition values are price multipliers indexed by downLevel minus one.
        downAddition = new float[]{1,0.95f,0.85f,0.75f,0.65f,0.5f,0.45f,0.4f,0.35f,0.3f};
        upAddition = new float[]{1f,1.05f,1.1f,1.2f,1.4f,1.7f,2.1f,2.6f,3.25f,6f};
    }
}
