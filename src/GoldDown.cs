/*
 * Shows a shower of falling gold coins while the object is active. Enabling the object starts a
 * coroutine that spawns coins in small bursts. CloseGoldDown stops the spawning and deactivates
 * the object three seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GoldDown : MonoBehaviour
{
    public GameObject gold;

    private void OnEnable()
    {
        // The coroutine is started by name so that StopCoroutine with the same string in
        // CloseGoldDown can stop it.
        StartCoroutine("GenerateGoldDown");
    }
    /// <summary>
    /// 3秒之后关闭
    /// </summary>
    public void CloseGoldDown()
    {
        StopCoroutine("GenerateGoldDown");
        Invoke("Close", 3);
    }

    void Close()
    {
        this.gameObject.SetActive(false);
    }

    IEnumerator GenerateGoldDown()
    {
        while (true)
        {
            // Random.Range(1, 4) is rolled again on every loop check and its upper bound is
            // exclusive, so the limit varies between 1 and 3 from one check to the next.
            for (int i = 0; i < Random.Range(1, 4); i++)
            {
                GenerateGold();
                yield return new WaitForSeconds(0.04f);
            }
            yield return new WaitForSeconds(0.2f);
        }
       
    }

    /// <summary>
    /// 生成一个金币飘落
    /// </summary>
    void GenerateGold()
    {
        GameObject g = Instantiate(gold, this.transform);
      
        g.transform.position+=new Vector3(Random.Range(-3f,3f),0,0);
        // The coin drops 1.3 screen heights in local units, for example 2496 on a screen 1920
        // pixels high, while InBack makes it lift slightly before falling.
        g.transform.DOLocalMove(g.transform.localPosition+new Vector3(0,-Screen.height*1.3f,0), 2.5f).SetEase(Ease.InBack);
        g.transform.DORotate(new Vector3(Random.Range(0,30),Random.Range(0,30),Random.Range(0,360)), 2f, RotateMode.Fast);

        Destroy(g, 3f);
    }
}
