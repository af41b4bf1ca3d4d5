/*
 * Popup that compares the player's current power with the power the next league needs. Enabling it
 * pauses the game by setting timeScale to 0 and places the lower block and confirm button
 * according to whether progress is full. It colours the next-power label green when current power
 * meets it and red otherwise. It also enables the rank up and down buttons only where such a move
 * is possible. Its tweens use unscaled time so they still run while the game is paused, and
 * disabling the popup sets timeScale back to 1.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SuggestPop : MonoBehaviour
{
    public Transform GO;

    public Text curPower;
    public Text nextPower;

    public Transform suggestPos1;
    public Transform suggestPos2;
    public GameObject sureBtn;

    public GameObject downGo;
    // Use this for initialization
    void OnEnable()
    {
        Time.timeScale = 0;
        if (Progress.Instance.GetFull())
        {
            sureBtn.SetActive(true);
            downGo.transform.position = suggestPos1.position;
        }
        else
        {
            sureBtn.SetActive(false);
            downGo.transform.position = suggestPos2.position;
        }
        //update
        float curp = Progress.Instance.GetCurPower();
        float nextp = Progress.Instance.GetNextPower();

        // The format ## drops decimals and turns 0 into an empty string before
        // Conversion.StringUnit formats the result.
        curPower.text = Conversion.StringUnit(curp.ToString("##")); 
        nextPower.text = Conversion.StringUnit(nextp.ToString("##"));

        // From() grows the panel from scale 0 to its current scale, and SetUpdate(true) is needed
        // because timeScale was just set to 0.
        GO.transform.DOScale(0f, 0.3f).SetEase(Ease.OutBack).From().SetUpdate(true).OnComplete(() =>
        {

           

        });

        if (curp >= nextp)
        {
            nextPower.color = new Color(0.44705883f, 0.91764706f, 0.45882353f);
        }
        else
        {
            nextPower.color = new Color(0.7176471f, 0.2f, 0.12156863f);
        }

        int cur_league= PlayerPrefs.GetInt("league", 0);
        // Down requires an available ad and a league above 0. Up requires a league below the last
        // index; with 31 badge prefabs, for example, up is disabled at league 30.
        Progress.Instance.downButton.interactable = TTADManager.Instance.couldShow && cur_league != 0;
        Progress.Instance.upButton.interactable = cur_league < League.Instance.leagues.Length-1;
    }

    private void OnDisable()
    {
        Time.timeScale = 1;
    }

    public void OnBackBtn()
    {
        // After the panel shrinks, its scale is reset to one so that the next OnEnable's From()
        // tween grows it back to full size.
        GO.transform.DOScale(0f, 0.2f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(() =>
        {
            GO.transform.localScale = Vector3.one;
            this.gameObject.SetActive(false);

        });
    }

    public void OnUpgradeSureBtn()
    {
        Progress.Instance.OnSureBtn();
        Progress.Instance.upgradePop.SetActive(false);
    }

    public void OnUpgradeCancleBtn()
    {
        Progress.Instance.upgradePop.SetActive(false);
    }

    public void OnDowngradeSureBtn()
    {
        Progress.Instance.OnDowngradeBtn();
        Progress.Instance.downgradePop.SetActive(false);
    }

    public void OnDowngradeCancleBtn()
    {
        Progress.Instance.downgradePop.SetActive(false);
    }
}
