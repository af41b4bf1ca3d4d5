/*
 * Runs a two-tab shop with two nine-item upgrade tracks, stored as "downLevel" and "upLevel" in
 * PlayerPrefs. Start fills the price tables and labels first, because InitButton reads the prices.
 * InitButton marks earlier items owned and opens the current one. It enables that item's button
 * only if the stored gold covers the price. Its click spends the gold, raises the level and calls
 * InitButton again to redraw.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopChange : MonoBehaviour
{
	public Image fortBtnBG;

	public Image otherBtnBg;

	public GameObject fortView;

	public GameObject otherView;

	public GameObject[] downLocks;

	public GameObject[] upLocks;

	public GameObject[] downOwners;

	public GameObject[] upOwners;

	public Button[] downBtns;

	public Button[] upBtns;

	public Text[] downTexts;

	public Text[] upTexts;

	private float[] upPrice;

	private float[] downPrice;

	private void Start()
	{
		// The price arrays must exist before InitButton indexes them.
		InitDownPrice();
		InitUpPrice();
		InitButton();
	}

	public void OnFortBtn()
	{
		fortView.SetActive(true);
		otherView.SetActive(false);
		// The selected tab gets the highlight colour and the other goes back to white.
		fortBtnBG.color = new Color(0.98039216f, 0.74509805f, 0.3529412f);
		otherBtnBg.color = new Color(1f, 1f, 1f);
	}

	public void OnOtherBtn()
	{
		fortView.SetActive(false);
		otherView.SetActive(true);
		otherBtnBg.color = new Color(0.98039216f, 0.74509805f, 0.3529412f);
		fortBtnBG.color = new Color(1f, 1f, 1f);
	}

	private void InitButton()
	{
		// Gold is stored as a string and parsed to a float so very large totals fit; it defaults
		// to 1000.
		float gold = float.Parse(PlayerPrefs.GetString("Gold", "1000"));
		// Levels are 1-based. Items 0 to level-2 are owned, level-1 is for sale, and the rest are
		// locked. One past the array length, every item is owned and none is for sale.
		int downLevel = PlayerPrefs.GetInt("downLevel", 1);
		int upLevel = PlayerPrefs.GetInt("upLevel", 1);
		for (int i = 0; i < downLevel - 1; i++)
		{
			downOwners[i].SetActive(true);
		}
		if (downLevel <= downBtns.Length)
		{
			downOwners[downLevel - 1].SetActive(false);
			downLocks[downLevel - 1].SetActive(false);
			if (gold < downPrice[downLevel - 1])
			{
				downBtns[downLevel - 1].interactable = false;
			}
			else
			{
				downBtns[downLevel - 1].interactable = true;
			}
			// InitButton runs again after every purchase, so old handlers are cleared to keep one
			// click from buying several times.
			downBtns[downLevel - 1].onClick.RemoveAllListeners();
			downBtns[downLevel - 1].onClick.AddListener(delegate
			{
				// The closure captures this call's downLevel, so a click buys the item that was
				// for sale when the button was wired. "##" drops the decimals.
				Gold.Instance.UseGold(downPrice[downLevel - 1].ToString("##"));
				PlayerPrefs.SetInt("downLevel", downLevel + 1);
				// Only the down track rebuilds the shop through ShopManager before the buttons
				// refresh.
				ShopManager.Instance.ClearFort();
				ShopManager.Instance.InitShopAll();
				InitButton();
				TTADManager.Instance.Get_Virtual_Items("discount_lv_" + downLevel);
			});
		}
		// Items after the current one are locked. At level 10 this loop and the for-sale branch
		// both do nothing.
		for (int j = downLevel; j < downBtns.Length; j++)
		{
			downLocks[j].SetActive(true);
		}
		for (int k = 0; k < upLevel - 1; k++)
		{
			upOwners[k].SetActive(true);
		}
		if (upLevel <= upBtns.Length)
		{
			if (gold < upPrice[upLevel - 1])
			{
				upBtns[upLevel - 1].interactable = false;
			}
			else
			{
				upBtns[upLevel - 1].interactable = true;
			}
			upOwners[upLevel - 1].SetActive(false);
			upLocks[upLevel - 1].SetActive(false);
			upBtns[upLevel - 1].onClick.RemoveAllListeners();
			upBtns[upLevel - 1].onClick.AddListener(delegate
			{
				Gold.Instance.UseGold(upPrice[upLevel - 1].ToString("##"));
				PlayerPrefs.SetInt("upLevel", upLevel + 1);
				InitButton();
				TTADManager.Instance.Get_Virtual_Items("strength_lv_" + upLevel);
			});
		}
		for (int l = upLevel; l < upBtns.Length; l++)
		{
			upLocks[l].SetActive(true);
		}
	}

	private void InitDownPrice()
	{
		// The nine prices line up with the nine item slots by index.
		downPrice = new float[9] { 80000f, 5.0E+07f, 1E+10f, 8.5E+11f, 2.55E+13f, 6.375E+14f, 1.275E+16f, 1.9125E+17f, 2.86875E+18f };
		for (int i = 0; i < downPrice.Length; i++)
		{
			// Each label is built from the price's whole-number string.
			downTexts[i].text = Conversion.StringUnit(downPrice[i].ToString("##"));
		}
	}

	private void InitUpPrice()
	{
		upPrice = new float[9] { 10000f, 500000f, 5500000f, 1.1E+09f, 1.3E+11f, 2.6E+13f, 6.5E+14f, 1.7875E+16f, 8.9375E+17f };
		for (int i = 0; i < upPrice.Length; i++)
		{
			upTexts[i].text = Conversion.StringUnit(upPrice[i].ToString("##"));
		}
	}
}
