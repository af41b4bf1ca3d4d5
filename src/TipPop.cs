/*
 * Spawns short-lived text tips from the "tip" Resources prefab and exposes ShowFull through the
 * scene instance set in Awake. One overload parents the tip to CanvasTop and scales it to 1.1 on
 * unscaled time. The other places it at a given position under Canvas, scales it and moves it on
 * scaled time. Each tip destroys itself when its final tween completes.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TipPop : MonoBehaviour
{
    public GameObject fullTip;
    private static TipPop instance;
    public static TipPop Instance
    {
        get{return instance;}
    }

    void Awake()
    {
        instance = this;
    }
    public static void GenerateTip(string str ,float time)
    {
    
       GameObject go = Resources.Load("tip") as GameObject;
      GameObject text =  Instantiate(go,GameObject.Find("CanvasTop").transform);
       Text t = text.GetComponent<Text>();
        t.text = str;
        // Unscaled time lets this tip finish and disappear while the game is paused.
        t.transform.DOScale(1.1f,time).SetUpdate(true).OnComplete(()=>{Destroy(t.gameObject);});
    }
    public static void GenerateTip(string str,float time,Vector3 pos)
    {
        GameObject go = Resources.Load("tip") as GameObject;
        GameObject text = Instantiate(go,GameObject.Find("Canvas").transform);
        text.transform.position = pos;
        Text t = text.GetComponent<Text>();
        t.text = str;
        t.transform.DOScale(1.1f,time);
        // The target is an absolute local position, not an offset from pos; this tween ends the
        // tip's life.
        t.transform.DOLocalMove(Vector3.up * 100,time).OnComplete(()=>{Destroy(t.gameObject);});
    }
    public void ShowFull()
    {
        fullTip.SetActive(true);
    }
}
