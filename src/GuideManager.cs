/*
 * Runs a three-step tutorial. BuyGuide, MergeGuide and DragGuide each point Guide.Instance at a
 * highlight rectangle, tween that rectangle into place over 0.7 seconds and show the step's own
 * finger. Each step hides only the finger of the step before it, so calling the steps out of order
 * can leave two fingers showing.
 */
using UnityEngine;
using DG.Tweening;

public class GuideManager : MonoBehaviour
{
    public RectTransform buyRect;
    public RectTransform mergeRect;
    public RectTransform dragRect;

    public GameObject buyFinger;
    public GameObject mergeFinger;
    public GameObject dragFinger;

    private static GuideManager instance;
    public static GuideManager Instance {
        get {
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    public void BuyGuide()
    {

        Guide.Instance._target = buyRect;
        buyRect.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.7f);
        buyRect.DOLocalMove(new Vector3(0, 0, 0), 0.7f).OnComplete(() => {
        });

        buyFinger.SetActive(true);
        // ReMove gets a zero position and false here; only DragGuide passes a real target position
        // and true.
        buyFinger.GetComponentInChildren<BuyFinger>().ReMove(Vector3.zero,false);
    }

    public void MergeGuide()
    {
        Guide.Instance._target = mergeRect;
      
        buyFinger.SetActive(false);
        mergeRect.DOScale(new Vector3(1f, 1f, 1f), 0.7f);
        mergeRect.DOLocalMove(new Vector3(67, 0, 0), 0.7f).OnComplete(() => {
        });

        mergeFinger.SetActive(true);
        mergeFinger.GetComponentInChildren<BuyFinger>().ReMove(Vector3.zero,false);

        
    }

    public void DragGuide(Vector3 trans)
    {
        Guide.Instance._target = dragRect;
        
 
        mergeFinger.SetActive(false);
        dragRect.DOScale(new Vector3(1f, 1f, 1f), 0.7f);
        dragRect.DOLocalMove(new Vector3(145.5f, 92.9f, 0), 0.7f).OnComplete(() => {
        });

        dragFinger.SetActive(true);
        dragFinger.GetComponentInChildren<BuyFinger>().ReMove(trans,true);
    }
}
