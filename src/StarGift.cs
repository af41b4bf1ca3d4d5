/*
 * Runs a three-tier reward where watching rewarded ads earns diamonds. Tier 1 needs 2 views for
 * 10, tier 2 needs 3 views for 15, and tier 3 needs 5 views for 25, after which the gift is
 * closed. The tier and view count persist in the PlayerPrefs keys "giftLevel" and "adViewNumber".
 * InitUI restores the labels from them, OnAdBtn routes a finished ad into OnBtn, and a repeating
 * coroutine enables or dims the button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class StarGift : MonoBehaviour
{
    /// <summary>
    /// Values 1 to 3 mean a tier is active and 4 means every reward is claimed; InitUI reloads it
    /// from PlayerPrefs.
    /// </summary>
    private int giftLevel = 1;
    public Text rewardText;
    public Text persent;
    public Image adImage;
    public Button adBtn;
    public Transform generatePos;
    private void Start()
    {
        // InitUI runs after a 0.1 second delay, so giftLevel and the labels are restored slightly
        // after Start.
        Invoke("InitUI", 0.1f);
        StartCoroutine("CheckButton");
    }
    public void OnAdBtn()
    {
        TTADManager.Instance.Ad_Show_Event("StarGift");
        TTADManager.Instance.Ad_Button_Click("StarGift");
        TTADManager.Instance.AutoShowReward();
        TTADManager.Instance.CheckRewardEvent();
        // Progress advances only inside this RewardFinish handler, not directly from the click.
        TTADManager.Instance.RewardFinish += () =>
        {
            TTADManager.Instance.Ad_View("StarGift");
            OnBtn();
        };
    }
    public void OnBtn()
    {
        int nowAdViewNumber = PlayerPrefs.GetInt("adViewNumber", 0);

        // The counter is incremented and saved before the tier check: at tier 2 with 2 stored
        // views this saves 3, pays 15 and then resets the counter to 0.
        PlayerPrefs.SetInt("adViewNumber", ++nowAdViewNumber);

        if (giftLevel == 1)
        {
            if (nowAdViewNumber >= 2)
            {
                FlyDiamond.Instance.IAP_Star(generatePos);
                Diamond.Instance.GetDiamond(10);
                TTADManager.Instance.Get_Coins(10, "StarGift");
                PlayerPrefs.SetInt("adViewNumber", 0);
                giftLevel = 2;
                PlayerPrefs.SetInt("giftLevel", 2);
                persent.text = "0/3";
                // The label now shows the next tier's reward.
                rewardText.text = "+15";
            }
            else
            {
                persent.text = nowAdViewNumber + "/2";
            }
        }
        else if (giftLevel == 2)
        {
            if (nowAdViewNumber >= 3)
            {
                FlyDiamond.Instance.IAP_Star(generatePos);
                Diamond.Instance.GetDiamond(15);
                TTADManager.Instance.Get_Coins(15, "StarGift");
                PlayerPrefs.SetInt("adViewNumber", 0);
                giftLevel = 3;
                PlayerPrefs.SetInt("giftLevel", 3);
                persent.text = "0/5";
                rewardText.text = "+25";
            }
            else
            {
                persent.text = nowAdViewNumber + "/3";
            }
        }
        else if (giftLevel == 3)
        {
            if (nowAdViewNumber >= 5)
            {
                FlyDiamond.Instance.IAP_Star(generatePos);
                Diamond.Instance.GetDiamond(25);
                TTADManager.Instance.Get_Coins(25, "StarGift");
                PlayerPrefs.SetInt("adViewNumber", 0);

                // Level 4 is terminal, since no branch handles it, so later calls only increase
                // the saved counter.
                giftLevel = 4;
                PlayerPrefs.SetInt("giftLevel", 4);
                adBtn.interactable = false;
                // The claimed label is in Chinese for Chinese system languages and in English
                // otherwise.
                if (Application.systemLanguage == SystemLanguage.Chinese ||
    Application.systemLanguage == SystemLanguage.ChineseSimplified)
                {
                    persent.text = "已领取";
                }
                else
                {
                    persent.text = "RECEIVED";
                }
            }
            else
            {
                persent.text = nowAdViewNumber + "/5";
            }
        }
    }


    private void InitUI()
    {
        int nowAdViewNumber = PlayerPrefs.GetInt("adViewNumber", 0);
        giftLevel = PlayerPrefs.GetInt("giftLevel", 1);
        if (giftLevel == 1)
        {
            rewardText.text = "+10";
            persent.text = nowAdViewNumber + "/2";
        }
        else if (giftLevel == 2)
        {
            rewardText.text = "+15";
            persent.text = nowAdViewNumber + "/3";
        }
        else if (giftLevel == 3)
        {
            rewardText.text = "+25";
            persent.text = nowAdViewNumber + "/5";
        }
        else
        {
            // Any stored level other than 1 to 3 is shown as fully claimed.
            rewardText.text = "+25";
            adBtn.interactable = false;
            if (Application.systemLanguage == SystemLanguage.Chinese ||
    Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                persent.text = "已领取";
            }
            else
            {
                persent.text = "RECEIVED";
            }
        }
    }
    IEnumerator CheckButton()
    {
        // The button is active only while an ad can show and a tier remains; otherwise it is
        // disabled and its image drawn at half opacity.
        if (TTADManager.Instance.couldShow && giftLevel < 4)
        {
            adBtn.interactable = true;
            adImage.color = new Color(adImage.color.r, adImage.color.g, adImage.color.b, 1);
        }
        else
        {
            adBtn.interactable = false;
            adImage.color = new Color(adImage.color.r, adImage.color.g, adImage.color.b, 0.5f);
        }
        yield return new WaitForSecondsRealtime(1);
        // Starting a new coroutine after the one-second real-time wait keeps the check repeating.
        StartCoroutine("CheckButton");
    }

}
