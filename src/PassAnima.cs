/*
 * On each enable, fades every "fort"-tagged sprite to clear over 0.8 s and back to its own colour.
 * At the same time two black bars slide inward and back, and an overlay image turns black and
 * clears, each taking half a second each way.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PassAnima : MonoBehaviour
{
    public Transform blackUp;
    public Transform blackDown;
    public Image image;
    public GameObject[] forts;

    void OnEnable()
    {
        // The array is refilled on every enable, so forts created since the last play are
        // included.
        forts = GameObject.FindGameObjectsWithTag("fort");
        for(int i = 0;i<forts.Length;i++)
        {
            SpriteRenderer sr = forts[i].GetComponent<SpriteRenderer>();
            Color sc = sr.color;
            sr.DOColor(Color.clear,0.8f).OnComplete(()=>
            {
                sr.DOColor(sc,0.2f);
            });
        }
        float upPos = blackUp.localPosition.y;
        float downPos = blackDown.localPosition.y;
        // Offsets scale with Screen.height: the top bar drops one third and the bottom bar rises
        // two thirds, e.g. 640 and 1280 for a height of 1920, returning to the positions saved
        // above.
        blackUp.DOLocalMoveY(blackUp.localPosition.y - Screen.height*1f/3f,0.5f).OnComplete(()=>{
            blackUp.DOLocalMoveY(upPos,0.5f);
        });
        blackDown.DOLocalMoveY(blackDown.localPosition.y + Screen.height*2f/3f,0.5f).OnComplete(()=>{
            blackDown.DOLocalMoveY(downPos,0.5f);
        });
        image.DOColor(Color.black,0.5f).OnComplete(()=>{
            image.DOColor(Color.clear,0.5f);
        });
    }
}
