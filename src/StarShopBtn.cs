/*
 * Runs the star shop panel: opening it slides it into view and pauses the game. Unity IAP purchase
 * callbacks grant stars or flags, pass the sale to TTT.UploadPurchase, then slide the panel away
 * and resume time. Which buttons show depends on the "bundle_8.99" and "NoAds" PlayerPrefs flags,
 * checked again on open and after an ad-removal purchase. Tweens use SetUpdate(true) and waits use
 * real time, so both keep running while Time.timeScale is 0.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Collections;

public class StarShopBtn : MonoBehaviour
{
    public GameObject starShop;
    public GameObject bundleGo;
    public GameObject adGo;
    public GameObject restoreGo;
    public Text starText;
    public Transform generateStarPos;
    public void OpenStarShop()
    {
        // Time stops at once, and stops again when the slide ends, right after
        // ShootShop.Instance.OnShopBackBtn is called.
        starShop.transform.DOLocalMoveY(0, 0.3f).SetUpdate(true).OnComplete(() => { ShootShop.Instance.OnShopBackBtn(); Time.timeScale = 0; });
        int star = PlayerPrefs.GetInt("star", 0);
        starText.text = star.ToString();
        UpdateBtnState();
        Time.timeScale = 0;
    }

    void UpdateBtnState()
    {
        // The bundle also sets NoAds, so it is checked first and hides both the bundle and ad
        // buttons; the restore button takes the ad button's x and the bundle button's y.
        if (PlayerPrefs.GetInt("bundle_8.99",0) == 1)
        {//已经购买礼包
            // The activeSelf checks mean the move and hide happen once, and later calls change
            // nothing.
            if (bundleGo.activeSelf)
            {
                restoreGo.transform.position = adGo.transform.position;
                restoreGo.transform.position = new Vector3(restoreGo.transform.position.x, bundleGo.transform.position.y, restoreGo.transform.position.z);
                bundleGo.SetActive(false);
                adGo.SetActive(false);
            }
        }
        else if (PlayerPrefs.GetInt("NoAds",0) == 1)
        {//已经购买去广告
            if (adGo.activeSelf)
            {
                restoreGo.transform.position = adGo.transform.position;
                adGo.SetActive(false);
            }
        }
    }
    public void OnPurchasFinish(Product product)
    {
        // A null product is ignored; each star pack adds its fixed amount, so "star_4.99" gives
        // 180 stars.
        if (product != null)
        {
            switch (product.definition.id)
            {
                case "star_0.99":
                    Debug.Log("star_0.99");
                    GetStar(30);
                    StartCoroutine(OnBackBtn());
                    TTT.UploadPurchase("star", "30", 6, true);
                    break;

                case "star_4.99":
                    Debug.Log("star_4.99");
                    GetStar(180);
                    StartCoroutine(OnBackBtn());
                    TTT.UploadPurchase("star", "180", 30, true);
                    break;

                case "star_9.99":
                    Debug.Log("star_9.99");
                    GetStar(420);
                    StartCoroutine(OnBackBtn());
                    TTT.UploadPurchase("star", "420", 68, true);
                    break;

                case "star_19.99":
                    Debug.Log("star_19.99");
                    GetStar(960);
                    StartCoroutine(OnBackBtn());
                    TTT.UploadPurchase("star", "960", 128, true);
                    break;

                case "star_49.99":
                    Debug.Log("star_49.99");
                    GetStar(2550);
                    StartCoroutine(OnBackBtn());
                    TTT.UploadPurchase("star", "2550", 328, true);
                    break;

                case "star_99.99":
                    Debug.Log("star_99.99");
                    GetStar(5700);
                    StartCoroutine(OnBackBtn());
                    TTT.UploadPurchase("star", "5700", 648, true);
                    break;

                case "bundle_8.99":
                    Debug.Log("bundle_8.99");
                    // The saved flag guards this case, so a repeated callback does not grant a
                    // second 480 stars.
                    if (PlayerPrefs.GetInt("bundle_8.99", 0) == 0)
                    {//防止二次购买
                        GetStar(480);
                        PlayerPrefs.SetInt("NoAds", 1);
                        PlayerPrefs.SetInt("bundle_8.99", 1);
                        TTT.UploadPurchase("bundle", "1", 58, true);
                        StartCoroutine(OnBackBtn());
                    }
                    break;

                case "remove_ad":
                    Debug.Log("remove_ad");
                    if (PlayerPrefs.GetInt("NoAds",0) == 0)
                    {//防止二次购买
                        PlayerPrefs.SetInt("NoAds", 1);
                        TTT.UploadPurchase("noad", "1", 30, true);
                        // Ad removal leaves the shop open and only refreshes the buttons after a
                        // short real-time wait.
                        StartCoroutine(UpdateBtn());
                    }
                    break;

                default:
                    Debug.Log(string.Format("Unrecognized productId \"{0}\"", product.definition.id));
                    break;
            }
        }
    }
    void GetStar(int number)
    {
        FlyDiamond.Instance.IAP_Star(generateStarPos);
        // Stars are added through Diamond.GetDiamond and are also passed to TTADManager with the
        // "Recharge" label.
        Diamond.Instance.GetDiamond(number);
        TTADManager.Instance.Get_Coins(number,"Recharge");
    }
    IEnumerator OnBackBtn()
    {
        // WaitForSecondsRealtime is used because a scaled-time wait would never end while
        // timeScale is 0.
        yield return new WaitForSecondsRealtime(0.1f);
        starShop.transform.DOLocalMoveY(Screen.height, 0.3f).SetUpdate(true);
        Time.timeScale = 1;
    }
    IEnumerator UpdateBtn()
    {
        yield return new WaitForSecondsRealtime(0.1f);
        UpdateBtnState();
    }
}
