/*
 * Runs the main screen's shop controls: buying a fort, opening and closing the shop panel, and the
 * speed-up toggle. The fort tier on sale comes from maxFortLv. Its price is the tier base times a
 * growth factor raised to that tier's stored buy count, times the downAddition multiplier for the
 * current downLevel. OnBuyBtn charges that price, bumps the count and shows the next price, while
 * UpdateBuyBtn recomputes it from scratch for the label, tank sprite and button state. Opening the
 * shop or the speed-up popup pauses time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShootShop : MonoBehaviour
{
    /// <summary>
    /// Read by Ball when it spawns, so only balls created while this is true show a trail.
    /// </summary>
    [HideInInspector]
    public bool speedUp = false;
    public float speed = 1.0f;

    FortGenerate fortGenerate = null;
    GameObject targetFort = null;
    GameObject[] healthText = null;
    Vector3 goldInitPos;
    Vector3 starInitScale;
    public GameObject speedUpPop;
    public GameObject shop;
    public Transform goldTrans;
    public Transform starTrans;
    public Transform goldPos;

    static ShootShop instance; //ShootShop类的静态实例
    public static ShootShop Instance => instance;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Fetched once here; healthText is fetched again on each shop opening, so labels created
        // since are hidden too.
        fortGenerate = GameObject.Find("FortGenerate").GetComponent<FortGenerate>();
        healthText = GameObject.FindGameObjectsWithTag("healthText");
        targetFort = Plantform.Instance.forts[0].gameObject;
        //初始化价格按钮
        UpdateBuyBtn();
    }

    /******************************************* 商店按钮事件 *******************************************/
    #region 购买砖块按钮
    public void OnBuyBtn()
    {
        // Checked before the 0 case, so the first purchase only moves BuyGuide to 1 and the merge
        // guide opens on the second; swapping the checks would open it on the first.
        if (PlayerPrefs.GetInt("BuyGuide", 0) == 1)
        {
            PlayerPrefs.SetInt("BuyGuide", 2);
            Progress.Instance.guide.SetActive(true);
            GuideManager.Instance.MergeGuide();
        }
        if (PlayerPrefs.GetInt("BuyGuide", 0) == 0)
        {
            PlayerPrefs.SetInt("BuyGuide",1);
        }
        if (!Plantform.Instance.CheckFullFort())
        {
            //根据最大等级确定购买砖块类型
            int maxLv = PlayerPrefs.GetInt("maxFortLv", 1);
            int randomIndex = 0;

            string curPrice = "0";
            // maxLv 1-5 sells forts[0] at base 100, 6-9 sells forts[1] at 1500 and 10-12 sells
            // forts[2] at 4650. Higher levels sell forts[maxLv-9]: maxLv 14 gives tier 5 at
            // 1500*3.1^4, about 138528.
            if (maxLv <= 5)
            {
                randomIndex = 0;
                curPrice = "100";
            }
            else if (maxLv <= 9)
            {
                randomIndex = 1;
                curPrice = "1500";
            }
            else if (maxLv <= 12)
            {
                randomIndex = 2;
                curPrice = (1500f * Mathf.Pow(3.1f, randomIndex - 1)).ToString("##");
            }
            else
            {
                randomIndex = maxLv - 9;
                curPrice = (1500f * Mathf.Pow(3.1f, randomIndex - 1)).ToString("##");
            }
            targetFort = Plantform.Instance.forts[randomIndex].gameObject;

            fortGenerate.GenerateFort(targetFort);

            // Counts are kept per tier and read before the increment, so the charge below uses the
            // pre-purchase count.
            int buyTimes = PlayerPrefs.GetInt("buyTimes"+ randomIndex, 0);
            PlayerPrefs.SetInt("buyTimes"+randomIndex, buyTimes + 1);
            //使用金币
            float curAdd = ShopManager.Instance.downAddition[PlayerPrefs.GetInt("downLevel", 1) - 1];
            // Tier 0 grows 7% per purchase and the others 17.5%. With two earlier tier-0 buys and
            // multiplier 1, this charges 100*1.07^2 = 114.49, sent as "114".
            Gold.Instance.UseGold((float.Parse(curPrice) * Mathf.Pow(randomIndex == 0 ? 1.07f : 1.175f, buyTimes) * curAdd).ToString("##"));
            //更新价格
            if (randomIndex == 0)
            {
                // Shows the price of the next purchase, one more growth step on this one, and
                // re-evaluates the button against it.
                curPrice = (100f * Mathf.Pow(1.07f, buyTimes)).ToString("##");
                transform.Find("buy").Find("price").GetComponent<Text>().text = "$" + Conversion.StringUnit((float.Parse(curPrice) * 1.07f * curAdd).ToString("##"));
                CheckBuyBtn((float.Parse(curPrice) * 1.07f * curAdd).ToString("##"));
            }
            else
            {
                curPrice = (float.Parse(curPrice) * Mathf.Pow(1.175f, buyTimes)).ToString("##");
                transform.Find("buy").Find("price").GetComponent<Text>().text = "$" + Conversion.StringUnit((float.Parse(curPrice) * 1.175f * curAdd).ToString("##"));
                CheckBuyBtn((float.Parse(curPrice) * 1.175f * curAdd).ToString("##")); //检查按钮活跃状态
            }
            Plantform.Instance.SaveFort();
        }
        else
        {
            TipPop.Instance.ShowFull();
        }
    }
    #endregion
    #region 商店面板按钮
    public void OnShopBtn()
    {
        ShopManager.Instance.InitShopAll();
        healthText = GameObject.FindGameObjectsWithTag("healthText");
        foreach (GameObject obj in healthText)
        {
            obj.SetActive(false);
        }
        shop.SetActive(true);
        ShopManager.Instance.shopping = true;
        //商店面板上的金币可以挪动的动画，以及禁止时间的流逝
        goldTrans.DOScale(1.15f, 0.3f).SetUpdate(true);
        // Captured before the move tween starts, so OnShopBackBtn can return the gold counter and
        // star icon to where they were.
        goldInitPos = goldTrans.localPosition;
        starInitScale = starTrans.localScale;
        goldTrans.DOMove(goldPos.position, 0.3f, false).SetUpdate(true);
        starTrans.DOScale(Vector3.one * 0.45f, 0.3f).SetUpdate(true);
        // Pausing here is why the tweens above use SetUpdate(true); with scaled time they would
        // stay at their start.
        Time.timeScale = 0;
    }
    public void OnShopBackBtn()
    {
        // Does nothing unless the shop panel is open, so a stray back press never unpauses the
        // game.
        if (shop.activeSelf)
        {
            ShopManager.Instance.ClearFort();
            foreach (GameObject obj in healthText)
            {
                obj.SetActive(true);
            }
            shop.SetActive(false);
            ShopManager.Instance.shopping = false;
            UpdateBuyBtn();
            goldTrans.DOScale(1f, 0.3f);
            goldTrans.DOLocalMove(goldInitPos, 0.3f, false);
            starTrans.DOScale(starInitScale, 0.3f);
            // The restoring tweens above use scaled time, so they only advance once timeScale is
            // back to 1 here.
            Time.timeScale = 1.0f;
        }
    }
    #endregion
    #region 游戏加速与小游戏加速
    public void OnSpeedBtn()
    {
        speedUpPop.SetActive(true);
        Time.timeScale = 0; //加速弹窗打开时游戏暂停
    }
    public void StartSpeedUp()
    {
        speed = 0.5f;
        speedUp = true; //加速=true，用于改变球的尾迹=true
    }
    public void StopSpeedUp()
    {
        speed = 1.0f;
        speedUp = false;
    }
    IEnumerator SpeedNormal() //持续时间后加速重置
    {
        yield return new WaitForSeconds(150);
        speed = 1.0f;
        speedUp = false;
    }
    #endregion
    /*********************************************************************************************/

    private void CloseBtn()
    {
        // Dims the buy button and its price, tank and gold parts to 40% alpha and makes it
        // unclickable; ShowBtn undoes both.
        transform.Find("buy").GetComponent<Button>().interactable = false;
        transform.Find("buy").GetComponent<Image>().color = new Color(1, 1, 1, 0.4f);
        transform.Find("buy").Find("price").GetComponent<Text>().color = new Color(1, 1, 1, 0.4f);
        transform.Find("buy").Find("tank").GetComponent<Image>().color = new Color(1, 1, 1, 0.4f);
        transform.Find("buy").Find("gold").GetComponent<Image>().color = new Color(1, 1, 1, 0.4f);
    }
    private void ShowBtn()
    {
        transform.Find("buy").GetComponent<Button>().interactable = true;
        transform.Find("buy").GetComponent<Image>().color = new Color(1, 1, 1, 1);
        transform.Find("buy").Find("price").GetComponent<Text>().color = new Color(1, 1, 1, 1);
        transform.Find("buy").Find("tank").GetComponent<Image>().color = new Color(1, 1, 1, 1);
        transform.Find("buy").Find("gold").GetComponent<Image>().color = new Color(1, 1, 1, 1);
    }


    //进入商店、购买成功后、
    public void UpdateBuyBtn()
    {
        //读取购买次数
        int maxLv = PlayerPrefs.GetInt("maxFortLv", 1);
        // Same tier table as OnBuyBtn; the two must change together or the label and the charge
        // drift apart.
        int randomIndex = 0;

        string curPrice = "0";
        if (maxLv <= 5)
        {
            randomIndex = 0;
            curPrice = (100).ToString("##");
        }
        else if (maxLv <= 9)
        {
            randomIndex = 1;
            curPrice = (1500).ToString("##");
        }
        else if (maxLv <= 12)
        {
            randomIndex = 2;
            curPrice = (1500f * Mathf.Pow(3.1f, randomIndex - 1)).ToString("##");
        }
        else
        {
            randomIndex = maxLv - 9;
            curPrice = (1500f * Mathf.Pow(3.1f, randomIndex - 1)).ToString("##");
        }
        int buyTimes = PlayerPrefs.GetInt("buyTimes" + randomIndex, 0);
        float curAdd = ShopManager.Instance.downAddition[PlayerPrefs.GetInt("downLevel", 1) - 1];
        if (randomIndex == 0)
        {
            // Price for the next purchase at the current count; for example tier 1 with two buys
            // and multiplier 1 gives 1500*1.175^2 = 2070.94, shown as 2071.
            curPrice = (100f * Mathf.Pow(1.07f, buyTimes) * curAdd).ToString("##");
        }
        else
        {
            curPrice = (float.Parse(curPrice) * Mathf.Pow(1.175f, buyTimes) * curAdd).ToString("##");
        }
        //更新商店价格
        transform.Find("buy").Find("price").GetComponent<Text>().text = "$" + Conversion.StringUnit(curPrice);

        // fortSprite is indexed by tier, so it needs an entry for every tier maxFortLv can reach.
        transform.Find("buy").Find("tank").GetComponent<Image>().sprite = ShopManager.Instance.fortSprite[randomIndex];

        CheckBuyBtn(curPrice);
    }

    //根据购买时需要的价格与存储的金币作最大值判断比较，来返回按钮是否将购买它
    private void CheckBuyBtn(string curPrice)
    {
        // Gold is stored as a string, defaulting to 1000 when unset, and is passed to
        // Conversion.StringCompare in that form.
        string curGold = PlayerPrefs.GetString("Gold", "1000");

        if (Conversion.StringCompare(curGold, curPrice)) //true金币>=价格，按钮'购买'为活跃状态
        {
            ShowBtn();
        }
        else
        {
            CloseBtn();
        }
    }
}
