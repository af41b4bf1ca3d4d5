/*
 * Runs the prize wheel popup. A spin is paid either with a rewarded ad, limited by the
 * "FreeTurnTable" count that starts at 3, or with 5 stars. GetReward rolls the prize, returns the
 * angle at which the wheel stops, and replaces the TurnReward event with that prize's handler. The
 * handler fires when the 3-second rotation ends. Every tween uses SetUpdate(true), so the popup
 * still animates while time is paused.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Random = UnityEngine.Random;

public class TurnTable : MonoBehaviour
{
    public GameObject turntableGO;
    public Transform turntable;     //缩放效果
    public Transform fg;            //旋转效果

    public Button adBtn;
    public Button starBtn;
    public Button backBtn;

    public Transform generatePos;   //调用给砖块生成信息的位置
    public Text freeCountText;     //免费次数

    public GameObject[] bounds;

    public delegate void TurnRewardDe();
    /// <summary>
    /// Holds the handler for the current prize; GetReward overwrites it before each spin.
    /// </summary>
    public event TurnRewardDe TurnReward;

    public void OnBackBtn()
    {
        // Scale is restored to one after hiding, so the next open animation starts from full size.
        turntable.DOScale(0, .3f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() =>
        {
            turntableGO.SetActive(false);
            turntable.localScale = Vector3.one;
        });
    }

    public void OnOpenBtn()
    {
        CheckButton();
        turntableGO.SetActive(true);
        // From() animates from scale 0 up to the current scale.
        turntable.DOScale(0, .3f).From().SetUpdate(true).SetEase(Ease.OutBack);

        fg.localRotation = Quaternion.Euler(0, 0, 0);
        // A missing key counts as 3 free spins.
        int count = PlayerPrefs.GetInt("FreeTurnTable", 3);
        freeCountText.text = "(" + count + "/3)";
        if (count <= 0)
        {
            adBtn.interactable = false;
        }
    }

    public void OnAdBtn()
    {
        // Clears the prize highlight from the previous spin.
        for (int i = 0; i < bounds.Length; i++)
        {
            bounds[i].SetActive(false);
        }
        TTADManager.Instance.Ad_Show_Event("TurnTable");
        TTADManager.Instance.Ad_Button_Click("TurnTable");
        TTADManager.Instance.AutoShowReward();
        TTADManager.Instance.CheckRewardEvent();
        // The spin starts only when the ad reports that the reward is finished; each click adds
        // another handler to RewardFinish.
        TTADManager.Instance.RewardFinish += delegate ()
        {
            TTADManager.Instance.Ad_View("TurnTable");
            backBtn.interactable = false;
            fg.DOLocalRotate(new Vector3(0, 0, GetReward()), 3f, RotateMode.Fast).SetUpdate(true).OnComplete(() =>
            {
                TurnReward?.Invoke();
                backBtn.interactable = true;
                // Uses up one free spin only after a completed ad spin; e.g. 3 becomes 2 and the
                // label shows "(2/3)".
                int count = PlayerPrefs.GetInt("FreeTurnTable", 3) - 1;
                PlayerPrefs.SetInt("FreeTurnTable", count);
                freeCountText.text = "(" + count + "/3)";
                if (count <= 0)
                {
                    adBtn.interactable = false;
                }
            });
        };
    }

    public void OnStarBtn()
    {
        for (int i = 0; i < bounds.Length; i++)
        {
            bounds[i].SetActive(false);
        }
        // Five stars are spent before the spin, and both buttons stay locked until it ends.
        Diamond.Instance.UseDiamond(5);
        TTADManager.Instance.Consume_Star("TurnTable", 5);
        backBtn.interactable = false;
        starBtn.interactable = false;
        fg.DOLocalRotate(new Vector3(0, 0, GetReward()), 3f, RotateMode.Fast).SetUpdate(true).OnComplete(() =>
        {
            TurnReward?.Invoke();
            backBtn.interactable = true;
            CheckButton();
        });
    }


    private void CheckButton()
    {
        // The star button needs at least 5 "star" in PlayerPrefs; the ad button needs ads
        // available and a free spin left.
        int star = PlayerPrefs.GetInt("star", 0);
        if (star >= 5)
        {
            starBtn.interactable = true;
        }
        else
        {
            starBtn.interactable = false;
        }
        if (TTADManager.Instance.couldShow && PlayerPrefs.GetInt("FreeTurnTable", 3) > 0)
        {
            adBtn.interactable = true;
        }
        else
        {
            adBtn.interactable = false;
        }
    }

    private int GetReward()
    {
        // Roll 0–99: 5% big brick reward, 10% stars, 10% small brick reward, then 25% each for
        // package, buff and speed-up.
        int ran = UnityEngine.Random.Range(0, 100);
        if (ran >= 0 && ran < 5)
        {
            // The stop angle is taken from this prize's sector and shifted by -1440, four full
            // turns.
            ran = UnityEngine.Random.Range(-213, -145) - 1440;
            TurnReward = null;
            TurnReward += delegate ()
            {
                // A TotalLevel of "2" gives 2×30×1440 = 86400, and a third of that, "28800", is
                // passed on.
                string brickCount = (float.Parse(PlayerPrefs.GetString("TotalLevel", Plantform.Instance.GetTotalLevel())) * 30 * 1440).ToString("##");
                string js = (float.Parse(brickCount) / 3).ToString("##");
                FlyDiamond.Instance.DestroyBrick(generatePos, js, false, true);
                bounds[3].SetActive(true);
            };
            return ran;
        }
        else if (ran >= 5 && ran < 15)
        {
            ran = UnityEngine.Random.Range(-331, -385) - 1440;
            TurnReward = null;
            TurnReward += delegate ()
            {
                FlyDiamond.Instance.IAP_Star(generatePos);
                // Grants 20 stars and logs them as coins earned from the wheel.
                Diamond.Instance.GetDiamond(20);
                TTADManager.Instance.Get_Coins(20, "TurnTable");
                bounds[0].SetActive(true);
            };
            return ran;
        }
        else if (ran >= 15 && ran < 25)
        {
            ran = UnityEngine.Random.Range(-273, -331) - 1440;
            TurnReward = null;
            TurnReward += delegate ()
            {
                // This is the same formula with 240 in place of 1440; for TotalLevel "2" it gives
                // 14400, and a third is "4800".
                string brickCount = (float.Parse(PlayerPrefs.GetString("TotalLevel", Plantform.Instance.GetTotalLevel())) * 30 * 240).ToString("##");
                string js = (float.Parse(brickCount) / 3).ToString("##");
                FlyDiamond.Instance.DestroyBrick(generatePos, js, false, true);
                bounds[5].SetActive(true);
            };
            return ran;
        }
        else if (ran >= 25 && ran < 50)
        {
            ran = UnityEngine.Random.Range(-25, -85) - 1440;
            TurnReward = null;
            TurnReward += delegate ()
            {
                // Prize highlight slots: 0 stars, 1 package, 2 buff, 3 big bricks, 4 speed-up, 5
                // small bricks.
                PackageManager.Instance.GenerateByEvent();
                bounds[1].SetActive(true);
            };
            return ran;
        }
        else if (ran >= 50 && ran < 75)
        {
            ran = UnityEngine.Random.Range(-85, -145) - 1440;
            TurnReward = null;
            TurnReward += delegate ()
            {
                FlyDiamond.Instance.StartAddtionBuff();
                ObjectManager.Instance.fiveAnima.SetActive(true);
                bounds[2].SetActive(true);
            };
            return ran;
        }
        else if (ran >= 75 && ran < 100)
        {
            ran = UnityEngine.Random.Range(-213, -273) - 1440;
            TurnReward = null;
            TurnReward += delegate ()
            {
                // Speed-up adds 150 s to the money timer, capped at 1800 s; with no timer running
                // it starts at 150 s.
                int time0 = Timer.Instance.moneyTimeInt;
                ObjectManager.Instance.speedAnima.SetActive(true);
                if (time0 != 0)
                {
                    ShootShop.Instance.StartSpeedUp();
                    // Above 1650 s the timer is set to the 1800 s cap; e.g. 1700 gives 1800, while
                    // 600 gives 750.
                    if (time0 > (30 - 2.5f) * 60)
                    {
                        Timer.Instance.StartCountDown(30 * 60f);
                    }
                    else
                    {
                        Timer.Instance.StartCountDown(time0 + 2.5f * 60);
                    }
                }
                else
                {
                    ShootShop.Instance.StartSpeedUp();
                    Timer.Instance.StartCountDown(2.5f * 60);
                }
                bounds[4].SetActive(true);
            };
            return ran;
        }
        else
        {
            return 0;
        }
    }
}
