/*
 * Runs a seven-day check-in popup whose progress lives in PlayerPrefs. "CheckInDay" counts claimed
 * days and "NewDay" flags a pending claim. Start repeats a remote request until it succeeds, then
 * shows or hides the reminder tips from NewDay. Opening the popup resets a finished cycle and
 * marks collected days. Claiming directly or after a rewarded ad advances the day, clears NewDay,
 * grants that day's diamonds and swaps the buttons for the tomorrow label.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CheckIn : MonoBehaviour
{
	public GameObject tip_main;

	public GameObject tip_checkin;

	public GameObject checkInPop;

	public GameObject[] gettedGOs;

	public Button claimBtn;

	public Button adBtn;

	public GameObject tomorrow;

	public Transform content;

	private int[] rewards;

	public Transform generateStarPos;

	private void Start()
	{
		StartCoroutine(CheckNetWork());
		// Indexed by the day count before it is incremented, so the first claim gives 10 and the
		// seventh gives 66.
		rewards = new int[7] { 10, 15, 20, 25, 30, 40, 66 };
	}

	private void CheckNewDay()
	{
		int newDay = PlayerPrefs.GetInt("NewDay", 0);
		if (newDay > 0)
		{
			tip_main.SetActive(true);
			tip_checkin.SetActive(true);
		}
		else
		{
			tip_main.SetActive(false);
			tip_checkin.SetActive(false);
		}
	}

	public void OnOpenBtn()
	{
		CheckButton();
		checkInPop.SetActive(true);
		content.DOScale(0f, 0.3f).From().SetUpdate(true)
			.SetEase(Ease.OutBack);
		int checkInDay = PlayerPrefs.GetInt("CheckInDay", 0);
		// A count of 7 means the whole cycle was claimed, so it restarts at the first reward.
		if (checkInDay >= 7)
		{
			PlayerPrefs.SetInt("CheckInDay", 0);
			checkInDay = 0;
		}
		// With a count of 3, slots 0 to 2 show as collected.
		for (int i = 0; i < checkInDay; i++)
		{
			gettedGOs[i].SetActive(true);
		}
	}

	public void OnCloseBtn()
	{
		content.DOScale(0f, 0.3f).SetUpdate(true).SetEase(Ease.InBack)
			.OnComplete(delegate
			{
				checkInPop.SetActive(false);
				content.localScale = Vector3.one;
			});
	}

	public void OnClaimBtn()
	{
		// The value read before incrementing picks the reward and slot. For example, 0 gives 10
		// diamonds and marks slot 0.
		int checkInDay = PlayerPrefs.GetInt("CheckInDay", 0);
		PlayerPrefs.SetInt("CheckInDay", checkInDay + 1);
		PlayerPrefs.SetInt("NewDay", 0);
		FlyDiamond.Instance.IAP_Star(generateStarPos);
		Diamond.Instance.GetDiamond(rewards[checkInDay]);
		TTADManager.Instance.Get_Coins(rewards[checkInDay], "CheckIn");
		tip_main.SetActive(false);
		tip_checkin.SetActive(false);
		gettedGOs[checkInDay].SetActive(true);
		gettedGOs[checkInDay].transform.DOScale(0f, 0.2f).From().SetUpdate(true);
		claimBtn.gameObject.SetActive(false);
		adBtn.gameObject.SetActive(false);
		tomorrow.SetActive(true);
		// Reports the 1-based day, with "no" marking a claim made without an ad.
		TTADManager.Instance.Daily_Reward(checkInDay + 1, "no");
	}

	public void OnAdBtn()
	{
		TTADManager.Instance.Ad_Show_Event("CheckIn");
		TTADManager.Instance.Ad_Button_Click("CheckIn");
		TTADManager.Instance.AutoShowReward();
		TTADManager.Instance.CheckRewardEvent();
		// The reward is granted only when RewardFinish fires. The handler repeats the claim steps
		// and reports "yes".
		TTADManager.Instance.RewardFinish += delegate
		{
			TTADManager.Instance.Ad_View("CheckIn");
			int checkInDay = PlayerPrefs.GetInt("CheckInDay", 0);
			PlayerPrefs.SetInt("CheckInDay", checkInDay + 1);
			PlayerPrefs.SetInt("NewDay", 0);
			FlyDiamond.Instance.IAP_Star(generateStarPos);
			Diamond.Instance.GetDiamond(rewards[checkInDay]);
			TTADManager.Instance.Get_Coins(rewards[checkInDay], "CheckIn");
			tip_main.SetActive(false);
			tip_checkin.SetActive(false);
			gettedGOs[checkInDay].SetActive(true);
			gettedGOs[checkInDay].transform.DOScale(0f, 0.2f).From().SetUpdate(true);
			claimBtn.gameObject.SetActive(false);
			adBtn.gameObject.SetActive(false);
			tomorrow.SetActive(true);
			TTADManager.Instance.Daily_Reward(checkInDay + 1, "yes");
		};
	}

	private void CheckButton()
	{
		// With no pending day the buttons are hidden and the method returns, so the interactable
		// checks below run only when NewDay is positive.
		if (PlayerPrefs.GetInt("NewDay", 0) <= 0)
		{
			claimBtn.gameObject.SetActive(false);
			adBtn.gameObject.SetActive(false);
			tomorrow.SetActive(true);
			return;
		}
		if (PlayerPrefs.GetInt("NewDay", 0) > 0)
		{
			claimBtn.interactable = true;
		}
		else
		{
			claimBtn.interactable = false;
		}
		if (TTADManager.Instance.couldShow)
		{
			adBtn.interactable = true;
		}
		else
		{
			adBtn.interactable = false;
		}
	}

	/// <summary>
	/// After the request finishes and a 3-second realtime pause, success evaluates the tips once.
	/// An error waits 5 more seconds and starts a fresh attempt.
	/// </summary>
	private System.Collections.IEnumerator CheckNetWork()
	{
		WWW req = new WWW("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=2");
		yield return req;
		yield return new WaitForSecondsRealtime(3f);
		if (req.error == null)
		{
			CheckNewDay();
			yield break;
		}
		yield return new WaitForSeconds(5f);
		StartCoroutine(CheckNetWork());
	}
}
