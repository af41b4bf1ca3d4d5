/*
 * Every buy path first stops and shows the full tip when the platform has no free slot. Gold
 * spends the current price, counts the purchase under "buyTimes" plus index and rebuilds the shop.
 * Stars spend the star price and log it. The ad path buys only when the ad closes.
 */
using UnityEngine;

/// <summary>
/// A tank shop entry: its gold, star and ad buttons buy the tank of level FortLevel.
/// </summary>
public class FortPurchase : MonoBehaviour
{
    [HideInInspector]
    public int FortLevel;

    public void OnGoldBtn()
    {
        if (CheckFull())
        {
            return;
        }
        // FortLevel is 1-based while the price arrays are 0-based; level 3 reads index 2.
        int index = FortLevel - 1;
        Gold.Instance.UseGold(ShopManager.Instance.fortCurPrice[index]);
        PlayerPrefs.SetInt("buyTimes" + index, PlayerPrefs.GetInt("buyTimes" + index, 0) + 1);
        Buy();
        ShopManager.Instance.ClearFort();
        ShopManager.Instance.InitShopAll();
    }

    public void OnStarBtn()
    {
        if (CheckFull())
        {
            return;
        }
        int price = ShopManager.Instance.fortStarPrice[FortLevel - 1];
        Diamond.Instance.UseDiamond(price);
        TTADManager.Instance.Consume_Star("FortShop", price);
        Buy();
        ShopManager.Instance.CheckBtn();
    }

    public void OnAdBtn()
    {
        if (CheckFull())
        {
            return;
        }
        TTADManager.Instance.AutoShowReward();
        TTADManager.Instance.CheckRewardEvent();
        // Must follow CheckRewardEvent, which clears RewardFinish; this handler then runs once
        // when the shown ad closes.
        TTADManager.Instance.RewardFinish += () =>
        {
            Buy();
            PlayerPrefs.SetInt("FreeBuy", 0);
            ShopManager.Instance.FreeBuyTime();
            ShopManager.Instance.ClearFort();
            ShopManager.Instance.InitShopAll();
        };
    }

    bool CheckFull()
    {
        if (Plantform.Instance.CheckFullFort())
        {
            TipPop.Instance.ShowFull();
            return true;
        }
        return false;
    }

    void Buy()
    {
        FortGenerate.Instance.GenerateFort(Plantform.Instance.forts[FortLevel - 1].gameObject);
        Plantform.Instance.SaveFort();
    }
}
