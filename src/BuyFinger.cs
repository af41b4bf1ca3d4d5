/*
 * Loops a pointer image from the start transform to the end over 0.8 seconds, fading it to 0.3
 * alpha, then snapping it back and restoring full white, restarting each time ReMove is called.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BuyFinger : MonoBehaviour
{
	public Transform start;

	public Transform end;

	public void ReMove(Vector3 tank, bool hasTank)
	{
		if (hasTank)
		{
			start.position = tank;
			transform.localPosition = start.localPosition;
		}
		// Stopping by name works because Move is started by name.
		StopCoroutine("Move");
		transform.DOKill();
		StartCoroutine("Move");
	}

	private System.Collections.IEnumerator Move()
	{
		while (true)
		{
			transform.DOLocalMove(end.localPosition, 0.8f).OnComplete(delegate
			{
				transform.localPosition = start.localPosition;
			});
			transform.GetComponent<Image>().DOFade(0.3f, 0.8f).OnComplete(delegate
			{
				transform.GetComponent<Image>().color = Color.white;
			});
			// The wait matches the 0.8-second tweens, so each pass starts as the previous one
			// resets.
			yield return new WaitForSeconds(0.8f);
		}
	}
}
