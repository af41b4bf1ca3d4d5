/*
 * On each enable, plays a sound, moves `move` from initPos to pos1 over one second, then fades
 * this Image out and sends `move` on to pos2 with a back ease, playing a second sound 0.3 real
 * seconds in. Every tween uses unscaled time, so it runs while Time.timeScale is zero. At the end
 * the object deactivates itself, and only an object named "5XAmia" calls BrickGenerate.OpenBrick5X
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class FiveAnima : MonoBehaviour
{
    public Transform move;
    public Transform pos1;
    public Transform pos2;
    public Transform initPos;

    void OnEnable()
    {
        AudioManager.Instance.PlayAudio("speedUpAudio");
        move.position = initPos.position;
        move.DOMove(pos1.position,1).OnComplete(()=>
        {
            transform.GetComponent<Image>().DOFade(0,0.8f).SetDelay(0.4f).OnComplete(()=>
            {
                // Restoring white after the fade makes the next enable start fully visible.
                transform.GetComponent<Image>().color = Color.white;
            }).SetUpdate(true);
            StartCoroutine(PlayAudio());
            move.DOMove(pos2.position,0.8f).SetEase(Ease.InBack).OnComplete(()=>
            {
                if(transform.name == "5XAmia")
                {
                    BrickGenerate.Instance.OpenBrick5X();
                }
                gameObject.SetActive(false);
            }).SetUpdate(true);
        }).SetUpdate(true);
    }

    IEnumerator PlayAudio()
    {
        yield return new WaitForSecondsRealtime(0.3f);
        AudioManager.Instance.PlayAudio("speedUpAudio2");
    }
}
