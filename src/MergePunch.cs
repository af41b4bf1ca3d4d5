/*
 * When enabled, wobbles the object's rotation for one second, then slides it to the x of its
 * sibling "Mid" and destroys it, regardless of timeScale.
 */
using DG.Tweening;
using UnityEngine;

public class MergePunch : MonoBehaviour {
    private void OnEnable() {
        transform.DOPunchRotation(new Vector3(0, 0, 10), 1f, Random.Range(5, 10), 1).SetUpdate(true).OnComplete(delegate () {
            transform.DOLocalMoveX(transform.parent.Find("Mid").localPosition.x, 0.3f).SetEase(Ease.InBack).SetUpdate(true).OnComplete(delegate () {
                Destroy(gameObject);
            });
        });
    }

}
