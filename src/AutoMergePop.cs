/*
 * Runs a timed auto-merge buff that, while active, merges one pair of same-named towers on the
 * platform every two seconds into the next level. The player buys the buff in a popup with a
 * rewarded ad or with stars, and each purchase grants 180 seconds. A countdown coroutine owns a
 * second coroutine that does the merging and stops it when time runs out. Remaining seconds are
 * saved on quit and, at the next start, reduced by the offline time from OfflineReward. Merges
 * read and write Plantform's hasFort, hasMerge and fortInSpace arrays, which are shared by slot
 * index.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AutoMergePop : MonoBehaviour {
    public Text starText;
    int starPrice;

    public GameObject autoMergePop;
    public Transform popTrans;
    public Button adBtn;
    public Button starBtn;
    public GameObject cdGo;
    public Text cdText;

    private static AutoMergePop instance;
    public static AutoMergePop Instance {
        get {
            return instance;
        }
    }
    private void Awake() {
        instance = this;
    }

    [HideInInspector]
    public int remainTime=0;
    /// <summary>
    /// Example: a saved 120 with 50 offline seconds resumes at 70. A saved 40 with 50 offline
    /// seconds resets the key to 0.
    /// </summary>
    private void Start() {
        int offlineTime = OfflineReward.Instance.OfflineTime_Seconds();
        remainTime = PlayerPrefs.GetInt("AutoMergeTime", 0);
        if (remainTime != 0) {
            if (remainTime > offlineTime) {
                remainTime = remainTime - offlineTime;
                StartAutoMerge(remainTime);
            } else {
                remainTime = 0;
                PlayerPrefs.SetInt("AutoMergeTime",0);
            }
        }
    }

    public void OnOpenBtn() {
        CheckButton();
        autoMergePop.SetActive(true);
        // From() grows the popup from scale 0 to its current scale. SetUpdate(true) lets the tween
        // play while Time.timeScale is 0.
        popTrans.DOScale(0f, 0.3f).From().SetUpdate(true).SetEase(Ease.OutBack);
    }
    public void OnCloseBtn() {
        popTrans.DOScale(0f, 0.3f).SetUpdate(true).SetEase(Ease.InBack).OnComplete(() => {
            autoMergePop.SetActive(false);
            // Full scale is restored after the closing tween so that the next From() opening again
            // animates from 0 to 1.
            popTrans.localScale = Vector3.one;
             });
    }
    public void OnAdBtn() {
        // Game time stays frozen while the ad plays and is only resumed inside the RewardFinish
        // handler.
        Time.timeScale = 0f;
        TTADManager.Instance.Ad_Show_Event("AutoMerge");
        TTADManager.Instance.Ad_Button_Click("AutoMerge");
        TTADManager.Instance.AutoShowReward();
        TTADManager.Instance.CheckRewardEvent();
        TTADManager.Instance.RewardFinish += delegate () {
            TTADManager.Instance.Ad_View("AutoMerge");
            StartAutoMerge(180);
            OnCloseBtn();
            Time.timeScale = 1f;
        };
    }
    public void OnStarBtn() {
        Diamond.Instance.UseDiamond(starPrice);
        TTADManager.Instance.Consume_Star("AutoMerge", starPrice);
        StartAutoMerge(180);
        OnCloseBtn();
    }
    /// <summary>
    /// Both coroutines are stopped first, so a new purchase restarts the countdown at the given
    /// seconds instead of running two timers or two merge loops. They are stopped by name, which
    /// only works because they were started by name.
    /// </summary>
    public void StartAutoMerge(int time) {
        StopCoroutine("AutoMergeCD");
        StopCoroutine("AutoMerge");
        StartCoroutine("AutoMergeCD",time);
    }
    /// <summary>
    /// Starts the merge loop, then counts down in real-time seconds, so freezing timeScale does not
    /// stall the timer. remainTime mirrors the displayed value so that OnApplicationQuit can save
    /// it. Example: time 3 shows 3, 2 and 1, then finishes after about three seconds.
    /// </summary>
    IEnumerator AutoMergeCD(int time) {
        cdGo.SetActive(true);
        StartCoroutine("AutoMerge");
        while (time>0) {
            remainTime = time;
            cdText.text = Timer.Instance.FormatTime(time);
            yield return new WaitForSecondsRealtime(1);
            time--;       
        }
        remainTime = 0;
        AutoMergeFinish();
    }
    void AutoMergeFinish() {
        cdGo.SetActive(false);
        StopCoroutine("AutoMerge");
    }
    /// <summary>
    /// The ad button is enabled only when the ad manager reports it can show an ad. The star button
    /// is enabled only when the stored stars cover the current price, which is cached in starPrice
    /// for OnStarBtn.
    /// </summary>
    void CheckButton() {
        if (TTADManager.Instance.couldShow)
        {
            adBtn.interactable = true;                                          //视频按钮是否亮
        }
        else
        {
            adBtn.interactable = false;  
        }
        int curStarCount = PlayerPrefs.GetInt("star", 0);
        starPrice = ShopManager.Instance.GetStarPrice();
        starText.text = starPrice.ToString();
        if (curStarCount >= starPrice)
        {
            starBtn.interactable = true;
        }
        else
        {
            starBtn.interactable = false;
        }
    }
    private void OnApplicationQuit() {
        PlayerPrefs.SetInt("AutoMergeTime", remainTime);
    }
    /// <summary>
    /// Waits in scaled time, so merging pauses when timeScale is 0. Each pass looks for the first
    /// occupied, unlocked slot that has a later occupied, unlocked slot with the same object name,
    /// and merges at most one such pair.
    /// </summary>
    IEnumerator AutoMerge() {
        while (true) {
            yield return new WaitForSeconds(2);
            Transform fort1=null;
            Transform fort2=null;
            Transform[] fortInSpace = Plantform.Instance.fortInSpace;
            //确认第一个塔
            for (int i = 0; i < fortInSpace.Length-1; i++) {
                if (fortInSpace[i]!=null &&
                    !Plantform.Instance.hasMerge[i] &&
                    Plantform.Instance.hasFort[i]) {
                    fort1 = fortInSpace[i];
                    for (int j = i+1; j < fortInSpace.Length; j++) {
                        if (fortInSpace[j] != null &&
                        !Plantform.Instance.hasMerge[j] &&
                        Plantform.Instance.hasFort[j]) {
                            if (fortInSpace[j].name == fort1.name) {
                                fort2 = fortInSpace[j];
                                break;
                            }
                        }
                    }
                    //如果找到第二个塔
                    if (fort2!=null) {
                        MergeFort(fort1, fort2);
                        break;
                    }
                }
            }
            fort1 = null;
            fort2 = null;
        }
    }
    /// <summary>
    /// Does nothing while the player drags a tower, or when fortLv equals the length of forts,
    /// because forts[nextFortLevel] would then lie past the end of the array.
    /// </summary>
    void MergeFort(Transform fort1, Transform fort2) {
        if (Plantform.Instance.isDraging) {
            return;
        }

        // The current tower's fortLv is used directly as the index of the merged prefab, so a
        // tower with fortLv n becomes forts[n].
        int nextFortLevel = fort1.Find("RealTank").GetComponent<ShootBall>().fortLv;////合成后下一个塔
        Plantform plt = Plantform.Instance;

        if (nextFortLevel == plt.forts.Length) {
            return;
        }
        TankMerge tempMergeTm1 = fort1.GetComponent<TankMerge>();
        TankMerge tempMergeTm2 = fort2.GetComponent<TankMerge>();
        GameObject tempMergeFort = null;

        int tank1Index = tempMergeTm1.curIndex;
        int tank2Index = tempMergeTm2.curIndex;

        //增加合成有效锁  
        if (plt.hasMerge[tank1Index] || plt.hasMerge[tank2Index]) {
            return;
        }
        plt.hasMerge[tank1Index] = true;
        plt.hasMerge[tank2Index] = true;

        //合成位置在当前点击的第一个塔上
        Vector3 nextPos = fort1.position;
        //移动一半停顿一下
        fort1.DOMove(nextPos + new Vector3(-0.5f, 0, 0), 0.15f).OnComplete(delegate ()
        {
            fort1.DOMove(nextPos, 0.2f);
        });
        fort2.DOMove(nextPos + new Vector3(0.5f, 0, 0), 0.15f).OnComplete(delegate ()
        {
            fort2.DOMove(nextPos, 0.2f).OnComplete(delegate ()
            {

                //升级特效
                GameObject levelupEff = Instantiate(PSManager.Instance.LevelUp, nextPos + new Vector3(0, 0.2f, 0), Quaternion.identity);
                Destroy(levelupEff, 2f);
                // The new tower is generated in fort1's slot, while fort2's slot is emptied in
                // both hasFort and fortInSpace.
                tempMergeFort = FortGenerate.Instance.GenerateFort(tank1Index, plt.forts[nextFortLevel].gameObject);
                plt.hasFort[tank2Index] = false;
                plt.fortInSpace[tank2Index] = null;
                Destroy(fort1.gameObject);
                Destroy(fort2.gameObject);

                //加有效锁解除
                plt.hasMerge[tank2Index] = false;

                //合成后放入新的炮塔
                Plantform.Instance.SaveFort();
                // maxFortLv defaults to 1 and stores the level number, which is fortLv plus one.
                // When the merged level exceeds it, the unlock is logged, saved and announced with
                // a popup under the CanvasTop object.
                if (nextFortLevel + 1 > PlayerPrefs.GetInt("maxFortLv", 1)) {
                    //打点
                    FaceBookGetLog.Instance.LogUnlockFort(nextFortLevel + 1);
                    TTADManager.Instance.Update_Level(nextFortLevel + 1);
                    //游戏已解锁的最高的炮塔等级
                    PlayerPrefs.SetInt("maxFortLv", nextFortLevel + 1);

                    Instantiate(PopManager.Instance.MergePop, GameObject.Find("CanvasTop").transform);

                }
            });
        });
    }

}
