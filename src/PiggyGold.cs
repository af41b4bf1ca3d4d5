/*
 * Keeps a piggy-bank gold total in PlayerPrefs under "PiggyGold" as a whole-number string, and
 * shows it on a slider and label whose cap is twice the current league's target. GetGold adds to
 * the stored total, and UseGold empties it after passing a tenth of it to FlyDiamond; both end by
 * calling UpdateUI. The popup flow is OnPiggyBtn, which prices the claim and opens the window,
 * followed by OnClaimBtn or OnBackBtn. InitLeagueMax must run before UpdateUI, because UpdateUI
 * indexes leagueMax by the saved "league".
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PiggyGold : MonoBehaviour
{
    public Text gold;
    public Slider goldSlider;
    /// <summary>
    /// Per-league slider caps built by InitLeagueMax; this stays null until Start runs.
    /// </summary>
    float[] leagueMax;

    public GameObject piggyPop;
    public Transform scalePop;
    public Button claimBtn;
    public Text claimStar;

    private static PiggyGold instance;
    public static PiggyGold Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        InitLeagueMax();
        UpdateUI();
    }

    public void GetGold(string number)
    {
        string gold = PlayerPrefs.GetString("PiggyGold", "0");
        // "##" rounds to a whole number: stored "120" plus "35.6" gives 155.6, which is saved as
        // "156".
        gold = (float.Parse(number) + float.Parse(gold)).ToString("##");

        goldSlider.value = float.Parse(gold);
        this.gold.text = "$" + Conversion.StringUnit(gold);

        PlayerPrefs.SetString("PiggyGold", gold);

        UpdateUI();
    }

    public void UseGold()
    {
        string gold = PlayerPrefs.GetString("PiggyGold", "0");
        // Passes a rounded tenth of the stored gold, so "156" becomes "16".
        FlyDiamond.Instance.DestroyBrick(transform, (float.Parse(gold) / 10f).ToString("##"), true, true);

        this.gold.text = "0$";
        goldSlider.value = 0;

        PlayerPrefs.SetString("PiggyGold", "0");

        UpdateUI();
    }

    public void UpdateUI()
    {
        string gold = PlayerPrefs.GetString("PiggyGold", "0");
        int league = PlayerPrefs.GetInt("league", 0);
        goldSlider.maxValue = leagueMax[league];
        goldSlider.value = float.Parse(gold);
        // The slider clamps its value to maxValue, so any total at or over the cap shows the cap
        // itself, without a dollar sign.
        if(goldSlider.value == goldSlider.maxValue)
        {
            this.gold.text = Conversion.StringUnit(goldSlider.maxValue.ToString("####"));
        }
        else
        {
            this.gold.text = Conversion.StringUnit(gold) + "$";
        }
    }

    void InitLeagueMax()
    {
        float[] leagueTarget = League.Instance.leagueTarget;
        // The array is cloned so that doubling leaves League's own array unchanged; a target of
        // 500 becomes a cap of 1000.
        leagueMax = (float[])leagueTarget.Clone();
        for (int i = 0; i < leagueMax.Length; i++)
        {
            leagueMax[i] = leagueMax[i] * 2;
        }
    }

    #region Button --Backup
    public void OnPiggyBtn()
    {
        CheckClaimBtn();
        piggyPop.SetActive(true);
        scalePop.DOScale(1.2f, 0.3f).SetEase(Ease.OutBack);
        audioGO = AudioManager.Instance.PlayAudio("openPiggyAudio");
    }

    public void OnBackBtn()
    {
        // Scale returns to zero so the next OnPiggyBtn grows the popup from nothing.
        scalePop.localScale = Vector3.zero;
        piggyPop.SetActive(false);
        if(audioGO != null)
            Destroy(audioGO);
    }

    public void OnClaimBtn()
    {
        // Charges the price set by the last CheckClaimBtn, which OnPiggyBtn runs before the popup
        // opens.
        Diamond.Instance.UseDiamond(starPrice);
        TTADManager.Instance.Consume_Star("Piggy", starPrice);
        UseGold();
        OnBackBtn();
        AudioManager.Instance.PlayAudio("getPiggyAudio");
        if (audioGO != null)
            Destroy(audioGO);
    }
    #endregion
    int starPrice = 3;
    void CheckClaimBtn()
    {
        int i = PlayerPrefs.GetInt("league", 0);
        // The price is three times the league's fort star price, so 4 becomes 12; claiming is
        // enabled only when the saved stars cover it.
        starPrice = ShopManager.Instance.fortStarPrice[i] * 3;
        claimStar.text = starPrice.ToString();

        int star = PlayerPrefs.GetInt("star", 0);
        if (star >= starPrice)
        {
            claimBtn.interactable = true;
        }
        else
        {
            claimBtn.interactable = false;
        }
    }

    /// <summary>
    /// Sound object started by OnPiggyBtn, destroyed when the popup closes or is claimed.
    /// </summary>
    GameObject audioGO = null;
}
