/*
 * Runs a speed-up popup that buys time on a countdown held by Timer, paid from the "star" balance
 * or with a rewarded ad. When no speed-up is running, a purchase starts one with 150 seconds.
 * Otherwise it adds 150 seconds, capped at 1800, which is the full width of the time bar. A
 * realtime coroutine refreshes the remaining-time label and the bar every second. The panels scale
 * in one after another with tweens that ignore the time scale.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SpeedUpPop : MonoBehaviour
{
	public Text starText;

	private int starPrice;

	public Text remaining;

	public Button adbtn;

	public Button starbtn;

	public GameObject speedUpAnima;

	public Transform _image;

	public Transform _content;

	public Transform _timeBar;

	public Transform _adbtn;

	public Transform _starbtn;

	public Transform _back;

	public Transform timeBarFill;

	/// <summary>
	/// Set when this popup starts a speed-up, so closing it plays the speed-up animation. OnEnable
	/// clears it each time the popup opens.
	/// </summary>
	private bool firstSpeedUp = false;

	private void OnEnable()
	{
		CheckButton();
		Show();
		// Without a running speed-up, the label shows 00:00 and the bar is emptied instead of
		// counting.
		if (ShootShop.Instance.speedUp)
		{
			StartCoroutine(CountDown());
		}
		else
		{
			remaining.text = "00:00";
			timeBarFill.localScale = new Vector3(0f, 1f, 1f);
		}
		firstSpeedUp = false;
	}

	private void CheckButton()
	{
		int star = PlayerPrefs.GetInt("star", 0);
		starPrice = ShopManager.Instance.GetStarPrice();
		starText.text = starPrice.ToString();
		// The star button is enabled only when the stored balance covers the price from
		// ShopManager.
		if (star >= starPrice)
		{
			starbtn.interactable = true;
		}
		else
		{
			starbtn.interactable = false;
		}
		if (!TTADManager.Instance.couldShow)
		{
			adbtn.interactable = false;
		}
		else
		{
			adbtn.interactable = true;
		}
	}

	public void OnBackBtn()
	{
		gameObject.SetActive(false);
		Reset();
		// Restores normal time when the popup closes.
		Time.timeScale = 1f;
		if (firstSpeedUp)
		{
			speedUpAnima.SetActive(true);
		}
	}

	public void OnStarBtn()
	{
		// The price was read by CheckButton; calling CheckButton again below refreshes the buttons
		// after spending.
		Diamond.Instance.UseDiamond(starPrice);
		TTADManager.Instance.Consume_Star("SpeedUp", starPrice);
		if (!ShootShop.Instance.speedUp)
		{
			firstSpeedUp = true;
			ShootShop.Instance.StartSpeedUp();
			StartCountDown();
			// The bar width is remaining seconds divided by 1800, so 150 seconds gives a scale of
			// about 0.083.
			timeBarFill.DOScale(new Vector3(Timer.Instance.moneyTimeInt / 1800f, 1f, 1f), 0.5f).SetUpdate(true);
		}
		else
		{
			AddCountDown();
		}
		CheckButton();
	}

	public void OnAdBtn()
	{
		TTADManager.Instance.Ad_Show_Event("DoubleSpeed");
		TTADManager.Instance.Ad_Button_Click("DoubleSpeed");
		TTADManager.Instance.AutoShowReward();
		TTADManager.Instance.CheckRewardEvent();
		// The speed-up is granted only when RewardFinish fires, and it costs no stars.
		TTADManager.Instance.RewardFinish += delegate
		{
			TTADManager.Instance.Ad_View("DoubleSpeed");
			if (!ShootShop.Instance.speedUp)
			{
				firstSpeedUp = true;
				ShootShop.Instance.StartSpeedUp();
				StartCountDown();
				timeBarFill.DOScale(new Vector3(Timer.Instance.moneyTimeInt / 1800f, 1f, 1f), 0.5f).OnComplete(delegate
				{
				}).SetUpdate(true);
			}
			else
			{
				AddCountDown();
			}
		};
	}

	private void Show()
	{
		_image.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetUpdate(true);
		// Each panel starts 0.07 seconds after the previous one, from 0 up to 0.35 seconds.
		_content.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetUpdate(true)
			.SetDelay(0.07f);
		_timeBar.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetUpdate(true)
			.SetDelay(0.14f);
		_adbtn.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetUpdate(true)
			.SetDelay(0.21f);
		_starbtn.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetUpdate(true)
			.SetDelay(0.28f);
		_back.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetUpdate(true)
			.SetDelay(0.35f);
	}

	/// <summary>
	/// Each panel is zeroed so the next Show scales it up from nothing.
	/// </summary>
	private void Reset()
	{
		_back.localScale = Vector3.zero;
		_adbtn.localScale = Vector3.zero;
		_content.localScale = Vector3.zero;
		_image.localScale = Vector3.zero;
		_starbtn.localScale = Vector3.zero;
		_timeBar.localScale = Vector3.zero;
	}

	public void StartCountDown()
	{
		// Starts the timer at 150 seconds and a coroutine that updates the display.
		Timer.Instance.StartCountDown(150f);
		StartCoroutine(CountDown());
	}

	public void AddCountDown()
	{
		// Adding 150 to more than 1650 would pass 1800, so the time is set to the cap. For
		// example, 1700 becomes 1800 and 900 becomes 1050.
		if (Timer.Instance.moneyTimeInt > 1650)
		{
			Timer.Instance.StartCountDown(1800f);
			timeBarFill.DOScale(new Vector3(Timer.Instance.moneyTimeInt / 1800f, 1f, 1f), 0.5f).SetUpdate(true);
			return;
		}
		Timer.Instance.StartCountDown(Timer.Instance.moneyTimeInt + 150);
		// The bar is rescaled after the new time is set, so it reflects the added seconds.
		timeBarFill.DOScale(new Vector3(Timer.Instance.moneyTimeInt / 1800f, 1f, 1f), 0.5f).SetUpdate(true);
	}

	private System.Collections.IEnumerator CountDown()
	{
		while (true)
		{
			int countDown = Timer.Instance.moneyTimeInt;
			remaining.text = Timer.Instance.FormatTime(countDown);
			// Without a speed-up, the bar updates after the wait using the value read before it.
			// With a speed-up, it updates first.
			if (!ShootShop.Instance.speedUp)
			{
				yield return new WaitForSecondsRealtime(1f);
				timeBarFill.localScale = new Vector3(countDown / 1800f, 1f, 1f);
			}
			else
			{
				timeBarFill.localScale = new Vector3(countDown / 1800f, 1f, 1f);
				yield return new WaitForSecondsRealtime(1f);
			}
		}
	}
}
