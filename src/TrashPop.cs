/*
 * Confirmation popup for discarding a fort. The caller sets fortIndex and tankMerge before
 * enabling it. OnEnable pauses the game, tweens the panel in on unscaled time and shows that
 * fort's sprite and price.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TrashPop : MonoBehaviour 
{
    public GameObject trashPop;
    public Image fort;
    public Text gold;
    public Button confirm;
    public Button cancle;
    [HideInInspector]
    public int fortIndex = 0;
    [HideInInspector]
    public TankMerge tankMerge;

    void OnEnable()
    {
        Time.timeScale = 0;
        trashPop.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack).SetUpdate(true);
        fort.sprite = ShopManager.Instance.fortSprite[fortIndex];
        string getGold = ShopManager.Instance.fortInitPrice[fortIndex];
        gold.text = "$" + Conversion.StringUnit(getGold);

        // Listeners are replaced each time the popup opens, so repeated openings do not stack
        // handlers.
        confirm.onClick.RemoveAllListeners();
        confirm.onClick.AddListener(() =>
        {
            Time.timeScale = 1;
            Destroy(gameObject);
            tankMerge.ClearSelf();
            // Confirm refunds a tenth of the initial price, so 5000 gives 500, flown from the
            // trashcan object; cancel scales the panel out and then resets the tank.
            string trashGold = (float.Parse(getGold)/10f).ToString("##");
            FlyDiamond.Instance.DestroyBrick(GameObject.Find("trashcan").transform, trashGold, true);
        });
        cancle.onClick.RemoveAllListeners();
        cancle.onClick.AddListener(() =>
        {
            Time.timeScale = 1;
            trashPop.transform.DOScale(0, 0.3f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(() =>
            {
                Destroy(gameObject);
                tankMerge.ResetSelf();
            });
        });
    }
}
