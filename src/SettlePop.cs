/*
 * Drives the level-complete popup. Enabling it sets the platform's settling flag, scales the inner
 * panel in, shows the finished level and spawns fireworks. Disabling clears the flag, stops
 * spawning and destroys what is left.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SettlePop : MonoBehaviour
{
	public Text curLevel;

	public Transform fireParent;

	private void OnEnable()
	{
		Plantform.Instance.settling = true;
		Transform pop = transform.Find("SettlePop");
		pop.localScale = Vector3.zero;
		pop.DOScale(1f, 0.7f).SetEase(Ease.OutBack);
		// The stored level is one past the finished level, so a stored 5 shows "Level 4".
		curLevel.text = "Level " + (PlayerPrefs.GetInt("curLevel", 1) - 1).ToString();
		StartCoroutine("CreatFirework");
	}

	private void OnDisable()
	{
		Plantform.Instance.settling = false;
		StopCoroutine("CreatFirework");
		ClearFirework();
	}

	private System.Collections.IEnumerator CreatFirework()
	{
		while (true)
		{
			GameObject fireObj = Instantiate(PSManager.Instance.LevelPass, fireParent);
			yield return new WaitForSeconds(3f);
			// Each firework is destroyed before the next spawns, so this loop keeps at most one
			// alive.
			Destroy(fireObj);
		}
	}

	private void ClearFirework()
	{
		for (int i = 0; i < fireParent.childCount; i++)
		{
			Destroy(fireParent.GetChild(i).gameObject);
		}
	}
}
