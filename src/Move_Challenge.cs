/*
 * While enabled, moves the brick down by speed units every half second using back-to-back linear
 * tweens, which gives a steady descent.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class Move_Challenge : MonoBehaviour {
    public Transform brick;
    public float speed=1;
    private void OnEnable() {
        StartCoroutine(Move());
    }
    IEnumerator Move() {
        float time = 0.5f;
        while (true) {
            brick.DOMove(brick.position + new Vector3(0, -speed, 0),time).SetEase(Ease.Linear);
            yield return new WaitForSeconds(time);
        }
    }
}
