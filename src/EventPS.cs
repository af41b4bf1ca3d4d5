/*
 * Pulses the object's scale by 0.1 in an endless yoyo loop.
 */
using DG.Tweening;
using UnityEngine;

public class EventPS : MonoBehaviour
{
	private void Start()
	{
		transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.5f, 3, 1f).SetLoops(-1, LoopType.Yoyo);
	}
}
