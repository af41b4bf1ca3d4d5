/*
 * Manages the player's league rank, which is stored in PlayerPrefs under league as an index into
 * the leagues prefab array. On start it shows the current league's badge under leagueParent along
 * with its name, translated through a lookup table when the system language is Chinese. LeagueUp,
 * LeagueDown and SetLeague each save a new index, spawn the new badge with a level-up particle
 * effect under newLeague, grow it, move it into leagueParent, destroy the old badge and raise
 * AnimaFinish. Awake also builds price targets for each league from the shop's fort prices, plus a
 * fixed table of merge experience.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 钻石联赛
/// </summary>
public class League : MonoBehaviour
{
    private static League instance;
    /// <summary>
    /// Badge prefabs indexed by league number. Each prefab's name is also the key into the Chinese
    /// name table, so the two must match.
    /// </summary>
    public GameObject[] leagues;
    /// <summary>
    /// This field hides the inherited Object.name, so name in this class means the Text label, not
    /// the GameObject's name.
    /// </summary>
    public Text name;

    public Transform leagueParent;
    public Transform newLeague;


    /// <summary>
    /// Filled by InitLeagueTarget with leagueNumber+1 entries, each three times the shop's initial
    /// fort price at the same index.
    /// </summary>
    public float[] leagueTarget;

    [HideInInspector]
    public float[] mergeExp;

    public delegate void AnimaFinishDe();

    /// <summary>
    /// Raised with no arguments once the badge swap animation of LeagueUp, LeagueDown or SetLeague
    /// has finished.
    /// </summary>
    public event AnimaFinishDe AnimaFinish;

    private Dictionary<string, string> fortChineseName;

    public static League Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;

        // This runs in Awake, so ShopManager.Instance must already be set by then. With 30, it
        // reads 31 prices, at indexes 0 to 30.
        InitLeagueTarget(30);
    }

    // Use this for initialization
    void Start()
    {
        // The name table must exist before UpdateUI looks names up in it.
        InitfortChineseName();
        UpdateUI();
    }

    void UpdateUI()
    {
        int cur_league = PlayerPrefs.GetInt("league", 0);
        // The saved index is used directly, so it must lie within leagues; a new player gets index
        // 0.
        GameObject go = Instantiate(leagues[cur_league], leagueParent);
        go.transform.localPosition = new Vector3(0, 0, 0);//钻石框   
        Debug.Log("systemLanguage:" + Application.systemLanguage);

        
        if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.Chinese)//简体中文
        {
            // The dictionary indexer throws KeyNotFoundException if the prefab's name is not one
            // of the table's keys.
            name.text = fortChineseName[leagues[cur_league].name];
        }
        else
        {
            name.text = leagues[cur_league].name;

        }
    }

    public void LeagueUp()
    {

        //update league
        int cur_league = PlayerPrefs.GetInt("league", 0);
        // The new index must stay within leagues; SuggestPop disables the up button at the last
        // league.
        int curLeague = cur_league + 1;

        
        PlayerPrefs.SetInt("league", curLeague);

  
        // The new rank is reported before the animation starts.
        TTADManager.Instance.Update_Level_Rank(curLeague);



        // The new badge starts at scale zero and z -25 under newLeague, so it grows in front of
        // the old badge before it is moved.
        GameObject go = Instantiate(leagues[curLeague], newLeague);
        go.transform.localScale = Vector3.zero;
        go.transform.localPosition = new Vector3(0, 0, -25);

        GameObject ps = Instantiate(PSManager.Instance.LevelUp, go.transform.position, Quaternion.identity, go.transform);
        ps.transform.localScale = Vector3.one * 100;
        ps.transform.localPosition = new Vector3(0, 0, 60);

        // After a 0.2 s delay the badge grows to full size over 0.5 s with OutBack. It is then
        // moved under leagueParent and, after another 0.5 s, slides to the centre over 1 s. When
        // that finishes, the old badge is destroyed and the label is updated.
        go.transform.DOScale(Vector3.one, 0.5F).OnComplete(() =>
        {


            // The first child of leagueParent is treated as the current badge and is destroyed
            // once the new one arrives.
            GameObject curimage = leagueParent.GetChild(0).gameObject;


            go.transform.SetParent(leagueParent);

            go.transform.DOLocalMove(Vector3.zero, 1f).SetEase(Ease.InBack).SetDelay(0.5f);
            go.transform.DOScale(Vector3.one, 1f).SetEase(Ease.InBack).SetDelay(0.5f).OnComplete(() =>
            {
                Destroy(curimage);

                if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.Chinese)//简体中文
                {
                    name.text = fortChineseName[leagues[curLeague].name];
                }
                else
                {
                    name.text = leagues[curLeague].name;
                }

                if (AnimaFinish != null)
                {
                    AnimaFinish();
                }

            });

        }).SetEase(Ease.OutBack).SetDelay(0.2f);
    }


    public void LeagueDown()
    {
        int cur_league = PlayerPrefs.GetInt("league", 0);
        // The index must stay at 0 or above; SuggestPop disables the down button at league 0.
        int curLeague = cur_league - 1;

        PlayerPrefs.SetInt("league", curLeague);

        TTADManager.Instance.Downgrade_Level_Rank(curLeague);
       



        GameObject go = Instantiate(leagues[curLeague], newLeague);
        go.transform.localScale = Vector3.zero;
        go.transform.localPosition = new Vector3(0, 0, -25);

        // The same LevelUp effect plays for a demotion as for a promotion.
        GameObject ps = Instantiate(PSManager.Instance.LevelUp, go.transform.position, Quaternion.identity, go.transform);
        ps.transform.localScale = Vector3.one * 100;
        ps.transform.localPosition = new Vector3(0, 0, 60);


        go.transform.DOScale(Vector3.one, 0.5F).OnComplete(() =>
        {


            GameObject curimage = leagueParent.GetChild(0).gameObject;


            go.transform.SetParent(leagueParent);

            go.transform.DOLocalMove(Vector3.zero, 1f).SetEase(Ease.InBack).SetDelay(0.5f);
            go.transform.DOScale(Vector3.one, 1f).SetEase(Ease.InBack).SetDelay(0.5f).OnComplete(() =>
            {
                Destroy(curimage);

                if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.Chinese)//简体中文
                {
                    name.text = fortChineseName[leagues[curLeague].name];
                }
                else
                {
                    name.text = leagues[curLeague].name;
                }

                if (AnimaFinish != null)
                {
                    AnimaFinish();
                }

            });

        }).SetEase(Ease.OutBack).SetDelay(0.2f);
    }

    /// <summary>
    /// For example, a shop price string of 50 at index 3 gives leagueTarget[3] = 150. fortInitPrice
    /// must hold at least leagueNumber+1 entries, or the loop throws.
    /// </summary>
    public void InitLeagueTarget(int leagueNumber)
    {
        leagueTarget = new float[leagueNumber + 1];
        string[] initPrice = ShopManager.Instance.fortInitPrice;
        for (int i = 0; i <= leagueNumber; i++)
        {
            leagueTarget[i] = float.Parse(initPrice[i]);

            leagueTarget[i] *= 3;
        }

        // The table holds 50 entries, and index 0 is 0. Literals beyond the int range are typed
        // uint or long and convert to float implicitly, so the largest values are not stored
        // exactly.
        mergeExp = new float[] { 0
        ,100,133,200,320,533,914
        ,1600,2844,5120,9309,17067,31508
        ,58514,109227,204800,385506,728178,1379705
        ,2621440,4993219,9532509,18236104,34952532,67108864
        ,129055523, 248551380, 479349025, 925639529, 1789569706, 3463683266
        ,6710886400, 13015052298, 25264513511, 49085340345, 95443717830, 185728328490
        ,361681446194, 704815202015, 1374389534720, 2681735698880, 5235769632769, 10228014622105
        ,19991121233920, 39093752704000, 76487760919447, 149720726106174, 293203096445276, 574438645834109
        ,2251799813685247
        };
    }

    /// <summary>
    /// Sets any index directly and reports no rank change to TTADManager, then plays the same badge
    /// swap; the Cheat debug panel calls it.
    /// </summary>
    public void SetLeague(int curLeague)
    {
        PlayerPrefs.SetInt("league", curLeague);

        GameObject go = Instantiate(leagues[curLeague], newLeague);
        go.transform.localScale = Vector3.zero;
        go.transform.localPosition = new Vector3(0, 0, -25);

        GameObject ps = Instantiate(PSManager.Instance.LevelUp, go.transform.position, Quaternion.identity, go.transform);
        ps.transform.localScale = Vector3.one * 100;
        ps.transform.localPosition = new Vector3(0, 0, 60);

        go.transform.DOScale(Vector3.one, 0.5F).OnComplete(() =>
        {
   
            GameObject curimage = leagueParent.GetChild(0).gameObject;


            go.transform.SetParent(leagueParent);

            go.transform.DOLocalMove(Vector3.zero, 1f).SetEase(Ease.InBack).SetDelay(0.5f);
            go.transform.DOScale(Vector3.one, 1f).SetEase(Ease.InBack).SetDelay(0.5f).OnComplete(() =>
            {
                Destroy(curimage);

                if (Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.Chinese)//简体中文
                {
                    name.text = fortChineseName[leagues[curLeague].name];
                }
                else
                {
                    name.text = leagues[curLeague].name;
                }

                if (AnimaFinish != null)
                {
                    AnimaFinish();
                }

            });

        }).SetEase(Ease.OutBack).SetDelay(0.2f);
    }

    private void InitfortChineseName()
    {
        // The table has 31 entries keyed by prefab name, and the Chinese label is used only when
        // the system language is Chinese or ChineseSimplified.
        fortChineseName = new Dictionary<string, string>();
        fortChineseName.Add("bronze4", "青铜4");
        fortChineseName.Add("bronze3", "青铜3");
        fortChineseName.Add("bronze2", "青铜2");
        fortChineseName.Add("bronze1", "青铜1");
        fortChineseName.Add("challenger", "最强王者");
        fortChineseName.Add("diamond1", "钻石1");
        fortChineseName.Add("diamond2", "钻石2");
        fortChineseName.Add("diamond3", "钻石3");
        fortChineseName.Add("diamond4", "钻石4");
        fortChineseName.Add("gold1", "黄金1");
        fortChineseName.Add("gold2", "黄金2");
        fortChineseName.Add("gold3", "黄金3");
        fortChineseName.Add("gold4", "黄金4");
        fortChineseName.Add("grandmaster1", "超凡大师1");
        fortChineseName.Add("grandmaster2", "超凡大师2");
        fortChineseName.Add("grandmaster3", "超凡大师3");
        fortChineseName.Add("grandmaster4", "超凡大师4");
        fortChineseName.Add("grandmaster5", "超凡大师5");
        fortChineseName.Add("master1", "大师1");
        fortChineseName.Add("master2", "大师2");
        fortChineseName.Add("master3", "大师3");
        fortChineseName.Add("master4", "大师4");
        fortChineseName.Add("master5", "大师5");
        fortChineseName.Add("platinum1", "铂金1");
        fortChineseName.Add("platinum2", "铂金2");
        fortChineseName.Add("platinum3", "铂金3");
        fortChineseName.Add("platinum4", "铂金4");
        fortChineseName.Add("silver1", "白银1");
        fortChineseName.Add("silver2", "白银2");
        fortChineseName.Add("silver3", "白银3");
        fortChineseName.Add("silver4", "白银4");
    }


}
