/*
 * Slides the star shop panel to local y 0, shows the saved star count and pauses game time. The
 * tween ignores timeScale, so it still finishes and then closes the shooting shop.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StarGetNew : MonoBehaviour {
    public GameObject starShop;
    public Text starText;
    public Transform generateStarPos;

    public void OpenStarNew() {
        starShop.transform.DOLocalMoveY(0f, 0.3f).SetUpdate(true).OnComplete(() => {
            ShootShop.Instance.OnShopBackBtn();
        });
        int star = PlayerPrefs.GetInt("star", 0);
        starText.text = star.ToString();
        Time.timeScale = 0f;
    }

}
