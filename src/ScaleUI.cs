/*
 * Gives a button a quick pop. Each enable clears its runtime onClick listeners, adds OnButtonClick
 * and records the current scale; a click grows it to 110% over 0.15s and then returns it.
 * SetUpdate(true) keeps this running while timeScale is 0.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/**
 * 1、按钮按下时变大，松开后变回原来的大小的类，要注意该类的脚本的执行顺序越靠后越好，可设置编辑-》项目设置-》脚本执行顺序中修改
 * 2、如果设置自己将执行的顺序在所有方法后面，那么直接在面板按钮OnClick栏位中置空或绑定ScaleUI的方法
 * */

public class ScaleUI : MonoBehaviour
{
    Vector3 scale = Vector3.one;
    private void OnEnable()
    {
        GetComponent<Button>().onClick.RemoveAllListeners();
        GetComponent<Button>().onClick.AddListener(OnButtonClick);
        scale = transform.localScale;
    }

    public void OnButtonClick()
    {
        transform.DOScale(new Vector3(scale.x * 1.1f, scale.y * 1.1f, scale.z * 1.1f), 0.15f).SetUpdate(true).OnComplete(() =>
        {
            transform.DOScale(scale, 0.15f).SetUpdate(true);
        });
    }
}
