/*
 * Places newly bought or gifted forts onto the board that Plantform tracks. Every generator marks
 * the occupancy arrays on Plantform, parents the new instance under its slot, and plays a scale-in
 * tween. Only when the tween ends does it record the resting position and, where used, re-enable
 * the collider and show the drag guide. Plantform.Instance must exist by Start, because the
 * generators use the cached reference.
 */
using UnityEngine;
using DG.Tweening;

public class FortGenerate : MonoBehaviour
{
    private Plantform plantform;
    private GameObject targetPlantform;
    private GameObject targetFort;
    public int fortIndex;

    [HideInInspector]
    public int spaceSize;
    [HideInInspector]
    public int plantformSize;

    #region Singleton
    /// <summary>
    /// Set in Awake, so other scripts may read Instance from Start onward.
    /// </summary>
    private static FortGenerate instance;
    public static FortGenerate Instance
    {
        get { return instance; }
    }
    #endregion

    void Awake()
    {
        instance = this;
        // Scale factors for forts in storage slots (130) and in shooting platforms (150).
        spaceSize = 130;
        plantformSize = 150;
    }

    // Start is called before the first frame update
    void Start()
    {
        plantform = Plantform.Instance;
        // Needs at least ten forts in Plantform.forts.
        targetFort = plantform.forts[9].gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        // Pressing D wipes every saved PlayerPrefs value.
        if (Input.GetKeyDown(KeyCode.D))
            PlayerPrefs.DeleteAll();
    }


    /// <summary>
    /// 生成自动攻击炮台 (固定槽)
    /// </summary>
    /// <param name="index"></param>
    /// <param name="fortGO"></param>
    /// <returns></returns>
    public GameObject GenerateFort(int index, GameObject fortGO)
    {
        // Marks storage slot index as taken and records the new fort there before the animation
        // starts.
        targetPlantform =  plantform.fortspaces[index].gameObject;
        plantform.hasFort[index] = true;
        GameObject go = Instantiate(fortGO);
        plantform.fortInSpace[index] = go.transform;
        TankMerge tankMerge = go.GetComponent<TankMerge>();
        tankMerge.curPlantform = targetPlantform;
        go.transform.SetParent(targetPlantform.transform);
        // The collider stays off until the pop-in finishes, so the fort gets no collisions or
        // clicks while it grows.
        go.GetComponent<CircleCollider2D>().enabled = false;
        go.transform.localPosition = new Vector3(0, -15, -1);
        tankMerge.curIndex = index;

        // Grows from zero to 1.3× and then settles to 1×; e.g. 169 then 130.
        go.transform.localScale = Vector3.zero;
        go.transform.DOScale(Vector3.one * spaceSize * 1.3f, 0.25f).OnComplete(() =>
        {
            go.transform.DOScale(Vector3.one * spaceSize, 0.1f).OnComplete(() =>
            {
                tankMerge.initPos = go.transform.localPosition;
                plantform.hasMerge[index] = false;
                go.GetComponent<CircleCollider2D>().enabled = true;
                // The drag guide appears only while the "DeagGuide" preference is still 0.
                if (PlayerPrefs.GetInt("DeagGuide", 0) == 0)
                {
                    Progress.Instance.guide.SetActive(true);
                    GuideManager.Instance.DragGuide(go.transform.position);
                }
            });

        });

        return go;
    }


    /// <summary>
    /// 生成可以射击炮台 (固定攻速槽)
    /// </summary>
    /// <param name="index"></param>
    /// <param name="fortGO"></param>
    /// <returns></returns>
    public GameObject GenerateFort_Shoot( int index, GameObject fortGO)
    {
        //index 从1开始
        targetPlantform = plantform.plantforms[index - 1].gameObject;
        // hasShoot and hasMerge_Shoot use the 1-based index directly, while plantforms and
        // fortInPlantform use index - 1.
        plantform.hasShoot[index] = true;
        GameObject go = Instantiate(fortGO);
        plantform.fortInPlantform[index - 1] = go.transform;
        TankMerge tankMerge = go.GetComponent<TankMerge>();
        tankMerge.curPlantform = targetPlantform;
        go.transform.SetParent(targetPlantform.transform);
        go.GetComponent<CircleCollider2D>().enabled = false;
        // Converts the platform's local position to world space through its parent, then adds a
        // per-platform offset.
        go.transform.position = targetPlantform.transform.parent.TransformPoint(targetPlantform.transform.localPosition) + PlantformPos(targetPlantform);
        go.transform.localScale = Vector3.zero;
        go.transform.DOScale(Vector3.one * plantformSize * 1.3f, 0.25f).OnComplete(() =>
        {
            go.transform.DOScale(Vector3.one * plantformSize, 0.1f).OnComplete(() =>
            {
                tankMerge.initPos = go.transform.localPosition;
                // Keeps both the local rest position and the world shooting position.
                tankMerge.initShootPos = go.transform.position;
                tankMerge.shooting = true;
                plantform.hasMerge_Shoot[index] = false;
                go.GetComponent<TankMerge>().plantIndex = index;
                // Turns on shooting for the "RealTank" child only after the scale-in.
                tankMerge.transform.Find("RealTank").GetComponent<ShootBall>().shootSwitch = true;
                go.GetComponent<CircleCollider2D>().enabled = true;
                if (PlayerPrefs.GetInt("DeagGuide", 0) == 0)
                {
                    Progress.Instance.guide.SetActive(true);
                    GuideManager.Instance.DragGuide(go.transform.position);
                }
            });
        });
        return go;
    }

    /// <summary>
    /// 生成礼包里的鱼缸
    /// </summary>
    /// <param name="fortGO"></param>
    public void GenerateFort( GameObject fortGO)
    {
        // Fills only the first free storage slot; if every slot is full, nothing is created.
        for (int i = 0; i < plantform.hasFort.Length; i++)
        {
            if (!plantform.hasFort[i])
            {
                targetPlantform = plantform.fortspaces[i].gameObject;
                plantform.hasFort[i] = true;
                GameObject go = Instantiate(fortGO);
                plantform.fortInSpace[i] = go.transform;
                TankMerge tankMerge = go.GetComponent<TankMerge>();
                tankMerge.curPlantform = targetPlantform;
                go.transform.SetParent(targetPlantform.transform);
                go.transform.localPosition = new Vector3(0, -15, -1);
                go.transform.localScale = Vector3.zero;
                // A single OutBack ease gives the overshoot that the other generators build from
                // two tweens.
                go.transform.DOScale(Vector3.one * spaceSize, 0.25f).SetEase(Ease.OutBack).OnComplete(() =>
                {
                    tankMerge.initPos = go.transform.localPosition;
                    tankMerge.fortShadow.transform.SetParent(Plantform.Instance.shadowParent);
                    // The lambda captures loop variable i; the break right after keeps it at the
                    // slot that was found.
                    tankMerge.curIndex = i;
                    Vector3 pos = tankMerge.fortShadow.transform.position;
                    tankMerge.fortShadow.transform.position = new Vector3(pos.x, pos.y, 89.9f);
                    tankMerge.fortShadow.SetActive(false);
                });
                break;
            }
        }
    }


    /// <summary>
    /// Nudges the fort per platform name, e.g. plantform4 is moved 0.1 right and 0.21 up; unlisted
    /// names get no offset.
    /// </summary>
    private Vector3 PlantformPos(GameObject go)
    {
        if (go.name == "plantform1" || go.name == "plantform2" || go.name == "plantform3")
        {
            return new Vector3(0, 0.21f, 0);
        }
        else if (go.name == "plantform4")
        {
            return new Vector3(0.1f, 0.21f, 0);
        }
        else if (go.name == "plantform5")
        {
            return new Vector3(-0.1f, 0.21f, 0);
        }
        else if (go.name == "plantform6")
        {
            return new Vector3(0.1f, 0, 0);
        }
        else if (go.name == "plantform7")
        {
            return new Vector3(-0.1f, 0, 0);
        }
        return Vector3.zero;
    }


}
