/*
 * Spawns coin and star sprites that fly from a world position to a UI target and credit rewards on
 * arrival. Each flyer first drifts by a small random offset, then makes a longer eased move to the
 * target minus that offset, so the two moves add up to the target. A scale tween lasting 1 to 1.5
 * seconds triggers the reward. All tweens use SetUpdate(true), so they still play when
 * Time.timeScale is 0. The addtion multiplier, raised to 5 for 60 seconds by StartAddtionBuff,
 * scales coin rewards and the number of boss stars.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class FlyDiamond : MonoBehaviour
{
    public Transform flyGold;
    public Transform generatePos;
    public Transform targetPos;//运行目的地 
    public Transform piggyPos;
    private static FlyDiamond instance;
    public static FlyDiamond Instance
    {
        get
        {
            return instance;
        }
    }
    [HideInInspector]
    public int addtion=1;
    public Transform flyStar;
    public Transform StarPos;
    private void Awake()
    {
        instance = this;
    }
    public void StartAddtionBuff()
    {
        StartCoroutine(AddtionBuff());
    }
    /// <summary>
    /// Uses scaled WaitForSeconds, so the 60 seconds pause while timeScale is 0. When the time is
    /// up it resets the multiplier and tells BrickGenerate to close the 5X bricks.
    /// </summary>
    IEnumerator AddtionBuff()
    {
        addtion = 5;
        yield return new WaitForSeconds(60);
        addtion = 1;
        BrickGenerate.Instance.CloseBrick5X();
    }
    void GenerateFlyGoldWithPos(Vector3 goldPo, float offsetV3X, Transform tarPos,string reward,bool updateProgress)
    {
        Vector3 generatePos = goldPo;
        float tarV3Y = Random.Range(-0.35f, -0.25f);
        float tweenTime = Random.Range(0.1f, 1f);
        Vector3 ro = flyGold.rotation.eulerAngles + new Vector3(0, 0, Random.Range(0, 360));
        Transform flygold = Instantiate(flyGold, generatePos, Quaternion.Euler(ro), transform);
        // Example: with a target 3 units to the right and an offset of (-1, -0.3), the short move
        // is (-1, -0.3) and the long one is (4, 0.3), ending exactly on the target.
        Vector3 tarV3 = tarPos.position - generatePos;
        Vector3 v3 = new Vector3(offsetV3X, tarV3Y, 0f);
        flygold.DOBlendableMoveBy(tarV3 - v3, Random.Range(1.5f, 2.5f)).SetEase(Ease.InOutQuart).SetUpdate(true);

        // The first child's fade ends about 2.5 s after spawning and destroys the whole flyer. The
        // second child fades alongside it with no callback of its own.
        flygold.GetChild(0).GetComponent<UnityEngine.UI.Image>().DOColor(new Color(1f, 1f, 1f, 0f), 1.5f).SetDelay(1f).SetUpdate(true).OnComplete(() => Destroy(flygold.gameObject));
        flygold.GetChild(1).GetComponent<UnityEngine.UI.Image>().DOColor(new Color(1f, 1f, 1f, 0f), 1.5f).SetDelay(1f).SetUpdate(true);
        flygold.DOScale(1f, Random.Range(1f, 1.5f)).OnComplete(() =>
        {
            // An empty reward is treated as "1" before parsing.
            if (reward == "")
            {
                reward = "1";
            }
            // Example: reward "20" with addtion 5 sends "100" to Gold.
            var goldAddtion = (float.Parse(reward) * addtion).ToString();
            Gold.Instance.GetGold(goldAddtion);
            //更新进度
            if (updateProgress)
            {
                // Progress receives the unmultiplied reward scaled by league: in full below league
                // 8, then ×0.5, ×0.2, ×0.1, ×0.03, and ×0.01 from league 25 up. Example: 20 at
                // league 13 gives "4". The "##" format rounds to a whole number and gives an empty
                // string when the result rounds to zero.
                int curLeague = PlayerPrefs.GetInt("league", 0);
                if (curLeague < 8)
                { }
                else if (curLeague < 12)
                {
                    reward = ((float.Parse(reward)) * 0.5f).ToString("##");
                }
                else if (curLeague < 16)
                {
                    reward = ((float.Parse(reward)) * 0.2f).ToString("##");
                }
                else if (curLeague < 20)
                {
                    reward = ((float.Parse(reward)) * 0.1f).ToString("##");
                }
                else if (curLeague < 25)
                {
                    reward = ((float.Parse(reward)) * 0.03f).ToString("##");
                }
                else
                {
                    reward = ((float.Parse(reward)) * 0.01f).ToString("##");
                }
                Progress.Instance.UpdateValue(reward);
            }
            ShootShop.Instance.UpdateBuyBtn();
        }).SetUpdate(true);
        flygold.DOBlendableMoveBy(v3, tweenTime).SetUpdate(true);
    }
    /// <summary>
    /// With divide set, spawns ten coins that each credit the full reward. Five start to the right
    /// and drift left, and five start to the left and drift right. Otherwise one coin is spawned
    /// from the right.
    /// </summary>
    public void DestroyBrick(Transform GeneratePos, string reward, bool updateProgress = false, bool divide = false)
    {
        if (divide)
        {
            for (int i = 0; i < 5; i++)
            {
                Vector3 gold1 = GeneratePos.position + new Vector3(Random.Range(0.2f, 0.8f), Random.Range(-0.4f, 0.4f), 0f);
                GenerateFlyGoldWithPos(gold1, Random.Range(-1.2f, -0.8f), targetPos, reward, updateProgress);
            }
            for (int i = 0; i < 5; i++)
            {
                Vector3 gold2 = GeneratePos.position + new Vector3(Random.Range(-0.4f, -0.2f), Random.Range(-0.4f, 0.4f), 0f);
                GenerateFlyGoldWithPos(gold2, Random.Range(0.8f, 1.2f), targetPos, reward, updateProgress);
            }
        }
        else
        {
            Vector3 gold1 = GeneratePos.position + new Vector3(Random.Range(0.2f, 0.8f), Random.Range(-0.4f, 0.4f), 0f);
            GenerateFlyGoldWithPos(gold1, Random.Range(-1.2f, -0.8f), targetPos, reward, updateProgress);
        }
    }

    /// <summary>
    /// Same flight as the coins, but the flyer is destroyed when the long move ends. Each star
    /// credits one diamond, reported to the ad manager as coins from star bricks.
    /// </summary>
    void GenerateFlyStarWithPos(Vector3 goldPo, float offsetV3X, Transform tarPos)
    {
        Vector3 generatePos = goldPo;
        float tarV3Y = Random.Range(-0.35f, -0.25f);
        float tweenTime = Random.Range(0.1f, 1f);
        Vector3 ro = flyGold.rotation.eulerAngles + new Vector3(0, 0, Random.Range(0, 360));
        Transform flygold = Instantiate(flyStar, generatePos, Quaternion.Euler(ro), transform);
        Vector3 tarV3 = tarPos.position - generatePos;
        Vector3 v3 = new Vector3(offsetV3X, tarV3Y, 0f);

        var start = flygold.DOBlendableMoveBy(tarV3 - v3, Random.Range(1.5f, 2.5f)).SetEase(Ease.InOutQuart).SetUpdate(true);
        start.OnComplete(() => Destroy(flygold.gameObject));
        flygold.GetComponent<UnityEngine.UI.Image>().DOColor(new Color(1f, 1f, 1f, 0f), 1.4f).SetDelay(1f).SetUpdate(true);
        flygold.DOScale(1f, Random.Range(1f, 1.5f)).OnComplete(() =>
        {
            Diamond.Instance.GetDiamond(1);
            TTADManager.Instance.Get_Coins(1, "Destroy_Starbricks");
        }).SetUpdate(true);
        flygold.DOBlendableMoveBy(v3, tweenTime).SetUpdate(true);
    }
    /// <summary>
    /// Spawns reward × addtion stars, and each group of addtion stars shares one start point.
    /// Example: reward 3 during the buff makes 15 stars.
    /// </summary>
    public void DestroyBoss(Transform GeneratePos, int reward)
    {
        for (int i = 0; i < reward; i++)
        {
            Vector3 gold1 = GeneratePos.position + new Vector3(Random.Range(0.2f, 0.8f), Random.Range(-0.4f, 0.4f), 0f);
            for (int j = 0; j < addtion; j++)
            {
                GenerateFlyStarWithPos(gold1, Random.Range(-1.2f, -0.8f), StarPos);
            }
        }
    }

    /// <summary>
    /// Same flight as GenerateFlyStarWithPos but with an empty landing callback, so no diamonds are
    /// granted here.
    /// </summary>
    void GenerateFlyStarWithPos_IAP(Vector3 goldPo, float offsetV3X, Transform tarPos)
    {
        Vector3 generatePos = goldPo;
        float tarV3Y = Random.Range(-0.35f, -0.25f);
        float tweenTime = Random.Range(0.1f, 1f);
        Vector3 ro = flyGold.rotation.eulerAngles + new Vector3(0, 0, Random.Range(0, 360));
        Transform flygold = Instantiate(flyStar, generatePos, Quaternion.Euler(ro), transform);
        Vector3 tarV3 = tarPos.position - generatePos;
        Vector3 v3 = new Vector3(offsetV3X, tarV3Y, 0f);

        var start = flygold.DOBlendableMoveBy(tarV3 - v3, Random.Range(1.5f, 2.5f)).SetEase(Ease.InOutQuart).SetUpdate(true);
        start.OnComplete(() => Destroy(flygold.gameObject));
        flygold.GetComponent<UnityEngine.UI.Image>().DOColor(new Color(1f, 1f, 1f, 0f), 1.4f).SetDelay(1f).SetUpdate(true);
        flygold.DOScale(1f, Random.Range(1f, 1.5f)).OnComplete(() =>
        {
        }).SetUpdate(true);
        flygold.DOBlendableMoveBy(v3, tweenTime).SetUpdate(true);
    }
    /// <summary>
    /// Spawns ten stars that fly to StarPos and credit nothing.
    /// </summary>
    public void IAP_Star(Transform GeneratePos)
    {
        for (int i = 0; i < 10; i++)
        {
            Vector3 gold1 = GeneratePos.position + new Vector3(Random.Range(0.2f, 0.8f), Random.Range(-0.4f, 0.4f), 0f);
            GenerateFlyStarWithPos_IAP(gold1, Random.Range(-1.2f, -0.8f), StarPos);
        }
    }

    public void AllScreenDestroy(Transform GeneratePos, string reward)
    {
        Vector3 gold1 = GeneratePos.position + new Vector3(Random.Range(0.2f, 0.8f), Random.Range(-0.4f, 0.4f), 0f);
        GeneratePiggyGoldWithPos(gold1, Random.Range(-1.2f, -0.8f), piggyPos, reward);
    }
    /// <summary>
    /// A coin flight to the piggy target that passes the reward string to PiggyGold on landing,
    /// unchanged and without the addtion multiplier.
    /// </summary>
    void GeneratePiggyGoldWithPos(Vector3 goldPo, float offsetV3X, Transform tarPos, string reward)
    {
        Vector3 generatePos = goldPo;
        float tarV3Y = Random.Range(-0.35f, -0.25f);
        float tweenTime = Random.Range(0.1f, 1f);
        Vector3 ro = flyGold.rotation.eulerAngles + new Vector3(0, 0, Random.Range(0, 360));
        Transform flygold = Instantiate(flyGold, generatePos, Quaternion.Euler(ro), transform);
        Vector3 tarV3 = tarPos.position - generatePos;
        Vector3 v3 = new Vector3(offsetV3X, tarV3Y, 0f);
        var start = flygold.DOBlendableMoveBy(tarV3 - v3, Random.Range(1.5f, 2.5f)).SetEase(Ease.InOutQuart).SetUpdate(true);
        start.OnComplete(() => Destroy(flygold.gameObject));
        flygold.GetComponent<UnityEngine.UI.Image>().DOColor(new Color(1f, 1f, 1f, 0f), 1.4f).SetDelay(1f).SetUpdate(true);
        flygold.DOScale(1f, Random.Range(1f, 1.5f)).OnComplete(() =>
        {
            PiggyGold.Instance.GetGold(reward);
        }).SetUpdate(true);
        flygold.DOBlendableMoveBy(v3, tweenTime).SetUpdate(true);
    }
}
