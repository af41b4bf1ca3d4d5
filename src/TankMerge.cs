/*
 * Lets the player drag a fort between firing platforms, bench slots and a trash can, and merges
 * two forts of the same kind into the next level. Input arrives through Unity's mouse callbacks on
 * the fort's collider: a press pauses firing, a drag follows the pointer, and a release raycasts
 * the UI canvas to find what lies under the pointer. The release then picks one of several set,
 * swap or merge cases. Placement state lives in the shared Plantform singleton's parallel arrays,
 * and each case updates them before calling SaveFort. Merges run a short DOTween nudge-and-join
 * animation and replace both forts only when it completes.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// A fort is in one of two states: on a platform with shooting true, tracked by plantIndex, or on a
/// bench slot with shooting false, tracked by curIndex.
/// </summary>
public class TankMerge : MonoBehaviour
{

    private GameObject canvas;
    [HideInInspector]
    public int curIndex = 0;
    [HideInInspector]
    public bool shooting = false;
    [HideInInspector]
    public bool shootingDrag = false;
    [HideInInspector]
    public int plantIndex = 0;
    [HideInInspector]
    public GameObject curPlantform;
    [HideInInspector]
    public Vector3 initPos;
    [HideInInspector]
    public Vector3 initShootPos;
    public GameObject fortShadow;
    private GameObject shadowReset;
    private GameObject mergingGo;
    private ShootBall shootBall;
    private Plantform plantform;
    private FortGenerate fortGenerate;
    [HideInInspector]
    public TankController tankController;

    private Vector3 mousePos = Vector3.zero;
    /// <summary>
    /// Input gate: OnMouseUp clears it and the MouseCD coroutine sets it back 0.2 seconds later, so
    /// all three mouse handlers ignore input in between.
    /// </summary>
    private bool mouseCD = true;
    // Start is called before the first frame update
    void Start()
    {

        // Looks up the canvas that GetOverUI raycasts against, the ShootBall on the RealTank child
        // whose shootSwitch turns firing on and off, and the generator that builds merged forts.
        canvas = GameObject.Find("Canvas");
        shootBall = transform.Find("RealTank").GetComponent<ShootBall>();
        fortGenerate = GameObject.Find("FortGenerate").GetComponent<FortGenerate>();
        plantform = Plantform.Instance;
        initShootPos = Vector3.zero;

        tankController = GetComponent<TankController>();
    }

    /// <summary>
    /// Moves the fort with the pointer while it is held, unless input is on cooldown, the shop or
    /// settling is open, or the game is paused with a zero time scale.
    /// </summary>
    private void OnMouseDrag()
    {
        if (!mouseCD)
            return;

        if (ShopManager.Instance.shopping || Plantform.Instance.settling)
        {
            return;
        }
        if (Time.timeScale == 0)
        {
            return;
        }
        Vector3 screenPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Keeps the pointer's x and y but pins z to a fixed depth, so the fort stays on one plane
        // while dragged.
        Vector3 position = new Vector3(screenPosition.x, screenPosition.y, 89);
        transform.position = position;

    }

    private void OnMouseDown()
    {

        if (!mouseCD)
            return;

        if (ShopManager.Instance.shopping || Plantform.Instance.settling)
        {
            return;
        }
        if (Time.timeScale == 0)
        {
            return;
        }
        // Marks a drag in progress on the shared Plantform and stops aiming; a platform fort also
        // has firing switched off until the release decides where it lands.
        plantform.isDraging = true;
        tankController.StopAimNearestBrick();
        if (shooting)
        {
            shootBall.shootSwitch = false;
            shootingDrag = true;
        }
        mousePos = Input.mousePosition;
    }

    /// <summary>
    /// Decides the outcome of a drop from what GetOverUI finds under the pointer: a platform, a
    /// FortSpace bench slot, the trash can, or anything else. The outer branch splits on whether
    /// the fort came from a platform or from the bench, which gives the shoot_ and wait_ cases.
    /// </summary>
    private void OnMouseUp()
    {

        if (!mouseCD)
            return;

        // The cooldown starts before the shop, settling and pause checks, so a release that those
        // checks ignore still blocks input for 0.2 seconds.
        mouseCD = false;
        // The coroutine is started by its method name, so MouseCD must keep that name.
        StartCoroutine("MouseCD");

        if (ShopManager.Instance.shopping || Plantform.Instance.settling)
        {
            return;
        }
        if (Time.timeScale == 0)
        {
            return;
        }
        plantform.isDraging = false;

        if (shooting)
        {
            shootingDrag = false;
            GameObject targetGO = GetOverUI();
            // Dropped over no UI element: the fort goes back to its platform and resumes firing
            // and aiming.
            if (targetGO == null)
            {
                shootBall.shootSwitch = true;
                transform.position = initShootPos;
                tankController.AimNearestBrick();
            }
            else
            {
                if (targetGO.tag == "plantform")
                {
                    // Platform objects are named plantformN; splitting on form leaves N, so
                    // plantform4 gives 4. The target's name must end in a number after form.
                    int nextPlantIndex = int.Parse(targetGO.name.Split(new string[] { "form" }, System.StringSplitOptions.None)[1]);
                    // A merge animation is still running on that platform, so the drop is refused.
                    if (plantform.hasMerge_Shoot[nextPlantIndex])
                    {
                        ResetSelf();
                    }

                    else if (plantform.hasShoot[nextPlantIndex] && nextPlantIndex != plantIndex)
                    {
                        // The target platform holds another fort. Forts whose GameObject names
                        // match count as the same kind and merge; otherwise the two trade places.
                        Transform nextFort = plantform.fortInPlantform[nextPlantIndex - 1];
                        Transform curFort = plantform.fortInPlantform[plantIndex - 1];
                        // The occupant's fortLv picks the merge result: forts[fortLv] is the next
                        // level, and a fortLv equal to forts.Length has no higher level.
                        int nextFortLevel = nextFort.Find("RealTank").GetComponent<ShootBall>().fortLv;


                        if (nextFort.name == curFort.name)
                        {
                            print("shoot_Merge_shoot");
                            // With ten entries in forts, a pair at fortLv 10 is refused here,
                            // while a pair at fortLv 4 becomes forts[4] and may raise maxFortLv to
                            // 5.
                            if (nextFortLevel == plantform.forts.Length)
                            {
                                ResetSelf();
                                return;
                            }
                            GameObject tempMergeFort = null;
                            // Both platforms are flagged as merging before the animation, so drops
                            // onto either one during it are refused by the hasMerge_Shoot check.
                            plantform.hasMerge_Shoot[nextPlantIndex] = true;
                            plantform.hasMerge_Shoot[plantIndex] = true;
                            Vector3 nextPos = nextFort.position;
                            AudioManager.Instance.PlayAudio("mergeFortAudio");
                            // The two forts spring 0.5 units apart on x over 0.15 seconds, then
                            // close onto the target's position over 0.2 seconds; the replacement
                            // is built only when this fort's second tween completes.
                            nextFort.DOMove(nextPos - new Vector3(0.5f, 0, 0), 0.15f).OnComplete(() => {

                                nextFort.DOMove(nextPos, 0.2f);
                            });

                            transform.DOMove(nextPos + new Vector3(0.5f, 0, 0), 0.15f).OnComplete(() => {
                                transform.DOMove(nextPos, 0.2f).OnComplete(() => {
                                    MergeEffect(nextPos + new Vector3(0, 0.2f, 0));
                                    // Builds the next-level fort for the target platform, then
                                    // places it at the platform's world point plus the
                                    // per-platform offset and records its platform number.
                                    tempMergeFort = fortGenerate.GenerateFort_Shoot(nextPlantIndex, plantform.forts[nextFortLevel].gameObject);
                                    tempMergeFort.transform.position = targetGO.transform.parent.TransformPoint(targetGO.transform.localPosition) + PlantformPos(targetGO);
                                    tempMergeFort.GetComponent<TankMerge>().plantIndex = nextPlantIndex;
                                    // This fort's old platform is marked empty before both old
                                    // forts are destroyed.
                                    plantform.hasShoot[plantIndex] = false;
                                    plantform.fortInPlantform[plantIndex - 1] = null;

                                    Destroy(nextFort.gameObject);
                                    // Unity defers Destroy to the end of the frame, so the rest of
                                    // this callback still runs.
                                    Destroy(this.gameObject);

                                    Plantform.Instance.SaveFort();

                                    // maxFortLv counts as 1 when unset; reaching a higher level
                                    // logs the unlock, reports the level, stores it and shows the
                                    // merge popup under CanvasTop.
                                    if (nextFortLevel + 1 > PlayerPrefs.GetInt("maxFortLv", 1))
                                    {
                                        FaceBookGetLog.Instance.LogUnlockFort(nextFortLevel + 1);
                                        TTADManager.Instance.Update_Level(nextFortLevel + 1);
                                        PlayerPrefs.SetInt("maxFortLv", nextFortLevel + 1);
                                        Instantiate(PopManager.Instance.MergePop, GameObject.Find("CanvasTop").transform);
                                     
                                    }
                                    // Clears the merge flag on the platform this fort came from.
                                    plantform.hasMerge_Shoot[plantIndex] = false;


                                });
                            });
                        }



                        else
                        {
                            print("shoot_Change_shoot");
                            // The occupant moves to this fort's platform, taking that platform's
                            // world point plus offset and its rotation, and the two
                            // fortInPlantform entries are exchanged.
                            Transform curPlantform = plantform.plantforms[plantIndex - 1];
                            Vector3 pos = curPlantform.parent.TransformPoint(curPlantform.localPosition) + PlantformPos(curPlantform.gameObject);
                            plantform.fortInPlantform[nextPlantIndex - 1].position = pos;                   
                        
                            plantform.fortInPlantform[nextPlantIndex - 1].localRotation = PlantformQua(curPlantform.gameObject);
                            plantform.fortInPlantform[plantIndex - 1] = plantform.fortInPlantform[nextPlantIndex - 1];
                            plantform.fortInPlantform[nextPlantIndex - 1] = transform;

                            // The occupant's old plantIndex is read before it is overwritten and
                            // then given to this fort, so the two platform numbers trade places;
                            // hasShoot stays as it is because both platforms remain occupied.
                            int curPlantIndex = plantform.fortInPlantform[plantIndex - 1].GetComponent<TankMerge>().plantIndex;
                            plantform.fortInPlantform[plantIndex - 1].GetComponent<TankMerge>().plantIndex = plantIndex;
                            plantform.fortInPlantform[plantIndex - 1].GetComponent<TankMerge>().initShootPos = pos;
                            plantform.fortInPlantform[plantIndex - 1].GetComponent<TankController>().AimNearestBrick();
                            plantIndex = curPlantIndex;

                            Vector3 position = Vector3.zero;
                            Vector3 posOffSet = Vector3.zero;

                            posOffSet = PlantformPos(targetGO);
                            // This fort takes the target platform's rotation and offset position,
                            // then resumes firing with the new spot as its return point.
                            transform.localRotation = PlantformQua(targetGO);

                            position = targetGO.transform.parent.TransformPoint(targetGO.transform.localPosition) + posOffSet;
                            transform.position = position;

                            shootBall.shootSwitch = true;
                            initShootPos = transform.position;
                            tankController.AimNearestBrick();

                            Plantform.Instance.SaveFort();
                          
                        }


                    }
                    else
                    {
                        // Move onto an empty platform, or back onto its own: the target's offset
                        // and rotation apply, and the scale switches to platform size.
                        print("shoot_Set_shoot");
                        Vector3 position = Vector3.zero;
                        Vector3 posOffSet = Vector3.zero;

                        posOffSet = PlantformPos(targetGO);
                        transform.localRotation = PlantformQua(targetGO);

                        position = targetGO.transform.parent.TransformPoint(targetGO.transform.localPosition) + posOffSet;
                        transform.position = position;
                        transform.localScale = Vector3.one * FortGenerate.Instance.plantformSize;

                        shootBall.shootSwitch = true;
                        // Clearing before setting keeps this right when the target is the fort's
                        // own platform: both writes hit the same index and the later set wins.
                        plantform.hasShoot[plantIndex] = false;
                        plantform.hasShoot[nextPlantIndex] = true;
                        plantform.fortInPlantform[plantIndex - 1] = null;
                        plantform.fortInPlantform[nextPlantIndex - 1] = transform;
                        plantIndex = nextPlantIndex;
                        initShootPos = transform.position;
                        tankController.AimNearestBrick();

                        Plantform.Instance.SaveFort();

                
                    }
                }

                else if (targetGO.name.StartsWith("FortSpace"))
                {
                    // Bench slots are named FortSpaceN with N counting from 1, so FortSpace5 maps
                    // to index 4 in hasFort, fortInSpace and hasMerge.
                    int nextPlantIndex = int.Parse(targetGO.name.Split(new string[] { "Space" }, System.StringSplitOptions.None)[1]) - 1;
                    // A merge is running on that slot, so the drop is refused.
                    if (plantform.hasMerge[nextPlantIndex])
                    {
                        ResetSelf();
                    }

                    else if (plantform.hasFort[nextPlantIndex] && plantform.fortInSpace[nextPlantIndex] != null)
                    {
                        // Occupied slot: a same-named fort merges into the slot, and a different
                        // one swaps, with the bench fort moving up onto this platform.
                        Transform nextFort = plantform.fortInSpace[nextPlantIndex];
                        Transform curFort = plantform.fortInPlantform[plantIndex - 1];
                        int nextFortLevel = nextFort.Find("RealTank").GetComponent<ShootBall>().fortLv;


                        if (nextFort.name == curFort.name)
                        {
                            print("shoot_Merge_wait");
                            if (nextFortLevel == plantform.forts.Length)
                            {
                                ResetSelf();
                                return;
                            }
                            GameObject tempMergeFort = null;
                            plantform.hasMerge[nextPlantIndex] = true;
                            plantform.hasMerge_Shoot[plantIndex] = true;
                            Vector3 nextPos = nextFort.position;
                            AudioManager.Instance.PlayAudio("mergeFortAudio");
                            nextFort.DOMove(nextPos - new Vector3(0.5f, 0, 0), 0.15f).OnComplete(() => {

                                nextFort.DOMove(nextPos, 0.2f);
                            });

                            transform.DOMove(nextPos + new Vector3(0.5f, 0, 0), 0.15f).OnComplete(() => {
                                transform.DOMove(nextPos, 0.2f).OnComplete(() => {
                                    MergeEffect(nextPos + new Vector3(0, 0.2f, 0));
                                    // GenerateFort builds the result for the bench slot rather
                                    // than a platform, and this fort's platform is then emptied.
                                    tempMergeFort = fortGenerate.GenerateFort(nextPlantIndex, plantform.forts[nextFortLevel].gameObject);
                                    plantform.hasShoot[plantIndex] = false;
                                    plantform.fortInPlantform[plantIndex - 1] = null;

                                    Destroy(nextFort.gameObject);
                                    Destroy(this.gameObject);

                                    Plantform.Instance.SaveFort();

                                    if (nextFortLevel + 1 > PlayerPrefs.GetInt("maxFortLv", 1))
                                    {
                                        FaceBookGetLog.Instance.LogUnlockFort(nextFortLevel + 1);
                                        TTADManager.Instance.Update_Level(nextFortLevel + 1);
                                        PlayerPrefs.SetInt("maxFortLv", nextFortLevel + 1);
                                        Instantiate(PopManager.Instance.MergePop, GameObject.Find("CanvasTop").transform);
                                       
                                    }
                                    plantform.hasMerge_Shoot[plantIndex] = false;

                                });
                            });
                        }

                        else
                        {
                            print("shoot_Change_wait");
                            // The bench fort moves onto this platform's world point plus offset
                            // and takes its rotation, and the fortInPlantform and fortInSpace
                            // entries are exchanged.
                            Transform curPlantform = plantform.plantforms[plantIndex - 1];
                            //fort adsorb       
                            Vector3 pos = curPlantform.parent.TransformPoint(curPlantform.localPosition) + PlantformPos(curPlantform.gameObject);

                            plantform.fortInSpace[nextPlantIndex].position = pos;                          
                            plantform.fortInSpace[nextPlantIndex].localRotation = PlantformQua(curPlantform.gameObject);
                            plantform.fortInPlantform[plantIndex -1] = plantform.fortInSpace[nextPlantIndex];
                            plantform.fortInSpace[nextPlantIndex] = transform;

                            // The promoted fort takes this platform's number and position, starts
                            // firing and aiming, and hands its bench index to this fort.
                            TankMerge curTankMerge = plantform.fortInPlantform[plantIndex - 1].GetComponent<TankMerge>();                           
                            int curIndex = curTankMerge.curIndex;
                            curTankMerge.plantIndex = plantIndex;
                            curTankMerge.initShootPos = pos;
                            curTankMerge.shooting = true;
                            curTankMerge.transform.Find("RealTank").GetComponent<ShootBall>().shootSwitch = true;  
                            plantform.fortInPlantform[plantIndex - 1].GetComponent<TankController>().AimNearestBrick();
                            this.curIndex = curIndex;

                            Vector3 position = Vector3.zero;
                            // Bench positions add a fixed offset in the slot's parent space before
                            // TransformPoint, while platform offsets are added in world space
                            // afterwards.
                            Vector3 posOffSet = new Vector3(0, -12, -1);
                            
                            tankController.StopAimNearestBrick();
                            transform.localRotation = Quaternion.Euler(0, 0, 0);


                            position = targetGO.transform.parent.TransformPoint(targetGO.transform.localPosition+ posOffSet);
                            transform.position = position;

                            shootBall.shootSwitch = false;
                            shooting = false;
                            initPos = transform.localPosition;

                            Plantform.Instance.SaveFort();

                            // Scales are exchanged last: the promoted fort gets platform size and
                            // this fort gets bench size.
                            nextFort.localScale = Vector3.one * FortGenerate.Instance.plantformSize;
                            transform.localScale = Vector3.one* FortGenerate.Instance.spaceSize;
                        }
                        

                    }
                    else
                    {
                        // Empty slot: the fort leaves its platform, stops firing and aiming, and
                        // is recorded as the slot's occupant with the slot's index.
                        print("shoot_Set_wait");
                        Vector3 position = Vector3.zero;
                        Vector3 posOffSet = new Vector3(0, -12, -1);

                        position = targetGO.transform.parent.TransformPoint(targetGO.transform.localPosition + posOffSet);
                        transform.position = position;

                        // initPos is taken after the move, so later snap-backs return to this
                        // slot.
                        initPos = transform.localPosition;
                        transform.localScale = Vector3.one * FortGenerate.Instance.spaceSize;
                        shootBall.shootSwitch = false;
                        shooting = false;

                        plantform.hasFort[nextPlantIndex] = true;
                        plantform.hasShoot[plantIndex] = false;

                        plantform.fortInSpace[nextPlantIndex] = transform;
                        plantform.fortInPlantform[plantIndex - 1] = null;
                        this.curIndex = nextPlantIndex;

                        tankController.StopAimNearestBrick();
                        transform.localRotation = Quaternion.Euler(0, 0, 0);
                        Plantform.Instance.SaveFort();

                    }

                }
                else if (targetGO.name == "trashcan")
                {
                    // Fort objects are named fortN followed by (Clone); splitting on fort and then
                    // on (C leaves N, so fort3(Clone) gives index 2. Both values are set on the
                    // popup prefab's component before the copy is created.
                    TrashPop trashPop = PopManager.Instance.TrashcanPop.GetComponent<TrashPop>();
                    trashPop.tankMerge = this;
                    trashPop.fortIndex = int.Parse(transform.name.Split(new string[] { "fort" }, System.StringSplitOptions.None)[1].Split(new string[] { "(C" }, System.StringSplitOptions.None)[0]) - 1;         
                 
                    Instantiate(PopManager.Instance.TrashcanPop, GameObject.Find("CanvasTop").transform);
                }
                else
                {
                    // Dropped on some other UI element: back to the platform, firing and aiming
                    // again.
                    shootBall.shootSwitch = true;
                    transform.position = initShootPos;
                    tankController.AimNearestBrick();
                }
            }
        }

        else
        {
            // Bench fort released: the same targets are checked, using the wait_ cases.
            GameObject targetGO = GetOverUI();
            if (targetGO == null)
            {
                // Nothing under the pointer: snap back to the bench slot.
                transform.localPosition = initPos;
            }
            else if (targetGO.tag == "plantform")
            {              
                int nextplantIndex = int.Parse(targetGO.name.Split(new string[] { "form" }, System.StringSplitOptions.None)[1]);
                // Occupied platform: refused while a merge runs there, otherwise a merge with a
                // same-named fort or a swap with a different one.
                if (plantform.hasShoot[nextplantIndex])
                {                   
                    if (plantform.hasMerge_Shoot[nextplantIndex])
                    {
                        transform.localPosition = initPos;
                        return;
                    }
                    Transform nextFort = plantform.fortInPlantform[nextplantIndex - 1];
                    // The comparison uses the fort recorded in this fort's bench slot.
                    Transform curFort =plantform.fortInSpace[curIndex];
                    int nextFortLevel = nextFort.Find("RealTank").GetComponent<ShootBall>().fortLv;
                    print("CurFort:   " + curFort.name);
                    print("NextFort:  " + nextFort.name);
                    if (nextFort.name == curFort.name)
                    {
                        print("wait_Merge_shoot");
                        if (nextFortLevel == plantform.forts.Length)
                        {
                            transform.localPosition = initPos;
                            return;
                        }                       
                        GameObject tempMergeFort = null;
                        // The platform and this bench slot are flagged as merging for the length
                        // of the animation.
                        plantform.hasMerge_Shoot[nextplantIndex] = true;
                        plantform.hasMerge[curIndex] = true;
                        Vector3 nextPos = nextFort.position;
                        AudioManager.Instance.PlayAudio("mergeFortAudio");
                        nextFort.DOMove(nextPos - new Vector3(0.5f, 0, 0), 0.15f).OnComplete(() => {

                            nextFort.DOMove(nextPos, 0.2f);
                        });

                        transform.DOMove(nextPos + new Vector3(0.5f, 0, 0), 0.15f).OnComplete(() => {
                            transform.DOMove(nextPos, 0.2f).OnComplete(() => {
                                MergeEffect(nextPos + new Vector3(0, 0.2f, 0));
                                // The merged fort is built on the platform; only the bench slot is
                                // emptied here, because the platform stays occupied.
                                tempMergeFort = fortGenerate.GenerateFort_Shoot(nextplantIndex, plantform.forts[nextFortLevel].gameObject);
                                plantform.hasFort[curIndex] = false;
                                plantform.fortInSpace[curIndex] = null;

                                Destroy(nextFort.gameObject);
                                Destroy(this.gameObject);

                                Plantform.Instance.SaveFort();

                                if (nextFortLevel + 1 > PlayerPrefs.GetInt("maxFortLv", 1))
                                {
                                    FaceBookGetLog.Instance.LogUnlockFort(nextFortLevel + 1);
                                    TTADManager.Instance.Update_Level(nextFortLevel + 1);
                                    PlayerPrefs.SetInt("maxFortLv", nextFortLevel + 1);
                                    Instantiate(PopManager.Instance.MergePop, GameObject.Find("CanvasTop").transform);
                                   
                                }
                                plantform.hasMerge[curIndex] = false;

                            });
                        });
                    }

                    else
                    {
                        print("wait_Change_shoot");
                        // Swap: the platform fort moves down into this fort's bench slot, shrinks
                        // to bench size, stops firing and aiming, faces upright and takes this
                        // bench index. This fort then takes the platform.
                        Vector3 pos = plantform.fortspaces[curIndex].parent.TransformPoint(plantform.fortspaces[curIndex].localPosition + new Vector3(0, -12, -1));
                      

                        nextFort.position = pos;
                        nextFort.localScale = Vector3.one * FortGenerate.Instance.spaceSize;
                        TankMerge nextTankMerge = nextFort.GetComponent<TankMerge>();
                        nextTankMerge.initPos = nextFort.localPosition;
                        nextTankMerge.curIndex = curIndex;
                        plantform.fortInSpace[curIndex] = nextFort;
                        nextFort.Find("RealTank").GetComponent<ShootBall>().shootSwitch = false;
                        nextTankMerge.GetComponent<TankController>().StopAimNearestBrick();
                        nextTankMerge.shooting = false;
                        nextFort.localRotation = Quaternion.Euler(0, 0, 0);

                        Vector3 position = Vector3.zero;
                        Vector3 posOffSet = Vector3.zero;

                        posOffSet = PlantformPos(targetGO);
                        transform.localRotation = PlantformQua(targetGO);

                        position = targetGO.transform.parent.TransformPoint(targetGO.transform.localPosition) + posOffSet;
                        transform.position = position;
                        transform.localScale = Vector3.one * FortGenerate.Instance.plantformSize;

                        shootBall.shootSwitch = true;
                        shooting = true;
                        // hasShoot and hasFort stay as they are because the platform and the bench
                        // slot both remain occupied.
                        plantform.fortInPlantform[nextplantIndex - 1] = transform;
                        plantIndex = nextplantIndex;
                        initShootPos = transform.position;
                        tankController.AimNearestBrick();

                        Plantform.Instance.SaveFort();
                    }

                }
                else
                {
                    // Empty platform: the fort takes the platform's offset, rotation and scale,
                    // starts firing, and moves its entries from the bench slot to the platform.
                    print("wait_Set_shoot");
                    Vector3 position = Vector3.zero;
                    Vector3 posOffSet = Vector3.zero;

                    posOffSet = PlantformPos(targetGO);
                    transform.localRotation = PlantformQua(targetGO);

                    position = targetGO.transform.parent.TransformPoint(targetGO.transform.localPosition) + posOffSet;
                    transform.position = position;
                    transform.localScale = Vector3.one * FortGenerate.Instance.plantformSize;

                    shootBall.shootSwitch = true;
                    shooting = true;
                    plantform.hasShoot[nextplantIndex] = true;
                    plantform.hasFort[curIndex] = false;
                    plantform.fortInPlantform[nextplantIndex-1] = transform;
                    plantform.fortInSpace[curIndex] = null;
                    initShootPos = transform.position;
                    tankController.AimNearestBrick();
                    plantIndex = nextplantIndex;

                    // DeagGuide at 0 means no fort has yet been dragged onto a platform. That
                    // first time is recorded, a new brick is generated and the guide visuals are
                    // hidden.
                    if (PlayerPrefs.GetInt("DeagGuide", 0) == 0)
                    {
                        PlayerPrefs.SetInt("DeagGuide", 1);
                        BrickGenerate.Instance.GenerateNewBrick();
                        Progress.Instance.guide.SetActive(false);
                        GuideManager.Instance.dragFinger.SetActive(false);
                    }

                    Plantform.Instance.SaveFort();
                }

            }
            else if (targetGO.name.StartsWith("FortSpace"))
            {
                Vector3 position = Vector3.zero;
                Vector3 posOffSet = new Vector3(0, -12, -1);
                // Same FortSpaceN naming as above, so FortSpace2 gives index 1.
                int index = int.Parse(targetGO.name.Split(new string[] { "Space" }, System.StringSplitOptions.None)[1]) - 1;


                // Rotation, scale and firing are set to bench values before any check, so a
                // refused drop still leaves the fort in bench form at initPos.
                transform.localRotation = Quaternion.Euler(0, 0, 0);         
                transform.localScale = Vector3.one * FortGenerate.Instance.spaceSize;
                shootBall.shootSwitch = false;


                if (plantform.hasMerge[index])
                {
                    transform.localPosition = initPos;
                    return;
                }
                else if (plantform.hasFort[index] && plantform.fortInSpace[index] != null)
                {
                    // Dropping on its own slot, or on a slot flagged as merging, snaps back.
                    if (index == curIndex || plantform.hasMerge[index])
                    {
                        transform.localPosition = initPos;
                        return;
                    }

                    Transform nextFort = plantform.fortInSpace[index];
                    Transform curFort = plantform.fortInSpace[curIndex];
                    int nextFortLevel = nextFort.Find("RealTank").GetComponent<ShootBall>().fortLv;
                    
                    // An occupant marked as shooting also refuses the drop.
                    if (nextFort.GetComponent<TankMerge>().shooting)
                    {
                        transform.localPosition = initPos;
                        return;
                    }


                    if (nextFort.name == curFort.name)
                    {
                        print("wait_Merge_wait");
                        if (nextFortLevel == plantform.forts.Length)
                        {
                            transform.localPosition = initPos;
                            return;
                        }
                        
                        GameObject tempMergeFort = null;
                        plantform.hasMerge[index] = true;
                        plantform.hasMerge[curIndex] = true;      
                        Vector3 nextPos = nextFort.position;
                        AudioManager.Instance.PlayAudio("mergeFortAudio");
                        nextFort.DOMove(nextPos - new Vector3(0.5f, 0, 0), 0.15f).OnComplete(() => {
                          
                            nextFort.DOMove(nextPos, 0.2f);
                        });

                        transform.DOMove(nextPos + new Vector3(0.5f, 0, 0), 0.15f).OnComplete(() => {
                            transform.DOMove(nextPos, 0.2f).OnComplete(() => {                             
                                MergeEffect(nextPos + new Vector3(0, 0.2f, 0));
                                // Here the level comes from the occupant's name rather than
                                // fortLv: fort3(Clone) gives 3, forts[3] is built in the slot, and
                                // maxFortLv is compared with 4.
                                int level = int.Parse(nextFort.name.Split(new string[] { "fort" }, System.StringSplitOptions.None)[1].Split(new string[] { "(C" }, System.StringSplitOptions.None)[0]);
                                tempMergeFort = fortGenerate.GenerateFort(index, plantform.forts[level].gameObject);
                                plantform.hasFort[curIndex] = false;
                                plantform.fortInSpace[curIndex] = null;

                                Destroy(nextFort.gameObject);                              
                                Destroy(this.gameObject);

                                Plantform.Instance.SaveFort();

                                if (level+1 > PlayerPrefs.GetInt("maxFortLv", 1))
                                {
                                    FaceBookGetLog.Instance.LogUnlockFort(level + 1);
                                    TTADManager.Instance.Update_Level(level + 1);
                                    PlayerPrefs.SetInt("maxFortLv", level + 1);
                                    Instantiate(PopManager.Instance.MergePop, GameObject.Find("CanvasTop").transform);                                    
                                }
                                plantform.hasMerge[curIndex] = false;


                                // MergeGuide at 0 means this is the first bench merge. It is
                                // recorded, and the guide is shown with a drag hint at the new
                                // fort.
                                if (PlayerPrefs.GetInt("MergeGuide", 0) == 0)
                                {
                                    PlayerPrefs.SetInt("MergeGuide", 1);
                                    Progress.Instance.guide.SetActive(true);
                                    GuideManager.Instance.DragGuide(tempMergeFort.transform.position);
                                }
                                
                            });
                        });

                    }

                    else
                    {
                        print("wait_Change_wait");

                        Vector3 pos = plantform.fortspaces[index].parent.TransformPoint(plantform.fortspaces[curIndex].localPosition + new Vector3(0, -12, -1));
                    
                        nextFort.position = pos;
                        TankMerge nextTankMerge = nextFort.GetComponent<TankMerge>();
                        nextTankMerge.initPos = nextFort.localPosition;
                        nextTankMerge.curIndex = curIndex;
                        // curFort was read from fortInSpace[curIndex] before this write, so it
                        // still refers to this fort when it is stored in the target slot below.
                        plantform.fortInSpace[curIndex] = nextFort;
                        position = plantform.fortspaces[index].parent.TransformPoint(plantform.fortspaces[index].localPosition + posOffSet);
                        transform.position = position;
                        initPos = transform.localPosition;
                        curIndex = index;
                        plantform.fortInSpace[index] = curFort;

                        Plantform.Instance.SaveFort();

                    }
                }
                else
                {
                    print("wait_Set_wait");
                    // Empty slot: the fort moves there with the bench offset, and the occupancy
                    // flag and entry move from the old index to the new one.
                    position = plantform.fortspaces[index].parent.TransformPoint(plantform.fortspaces[index].localPosition + posOffSet);
                    transform.position = position;
                    initPos = transform.localPosition;

                    plantform.hasFort[curIndex] = false;
                    plantform.hasFort[index] = true;
                    plantform.fortInSpace[curIndex] = null;
                    curIndex = index;
                    plantform.fortInSpace[index] = transform;
                  
                    Plantform.Instance.SaveFort();

                    transform.localRotation = Quaternion.Euler(0, 0, 0);


                    // Until the first drag onto a platform is done, the drag hint follows the fort
                    // to its new slot.
                    if (PlayerPrefs.GetInt("DeagGuide", 0) == 0)
                    {
                        GuideManager.Instance.DragGuide(transform.position);
                    } 

                }

            }
            else if (targetGO.name == "trashcan")
            {
                // Same fortN(Clone) parsing and popup setup as the platform-side trash case.
                TrashPop trashPop = PopManager.Instance.TrashcanPop.GetComponent<TrashPop>();
                trashPop.tankMerge = this;
                trashPop.fortIndex = int.Parse(transform.name.Split(new string[] { "fort" }, System.StringSplitOptions.None)[1].Split(new string[] { "(C" }, System.StringSplitOptions.None)[0]) - 1;
                
                Instantiate(PopManager.Instance.TrashcanPop, GameObject.Find("CanvasTop").transform);
            }

            else
            {
                transform.localPosition = initPos;
            }

        }



    }



    /// <summary>
    /// Removes this fort from whichever entries hold it, then destroys it and saves. shooting
    /// decides between the platform entries and the bench entries.
    /// </summary>
    public void ClearSelf()
    {
        if (!shooting)
        {
           
            plantform.hasFort[curIndex] = false;
            plantform.fortInSpace[curIndex] = null;
            
        }
        else
        {

            plantform.hasShoot[plantIndex] = false;
            plantform.fortInPlantform[plantIndex - 1] = null;
        }
        Destroy(this.gameObject);
        Plantform.Instance.SaveFort();
    }

    /// <summary>
    /// Undoes a refused drop: platform forts return to initShootPos and resume firing and aiming,
    /// bench forts return to initPos.
    /// </summary>
    public void ResetSelf()
    {
        if (shooting)
        {
            shootBall.shootSwitch = true;
            transform.position = initShootPos;
            tankController.AimNearestBrick();
            return;
        }
        transform.localPosition = initPos;
    }

    /// <summary>
    /// World-space offset added to a platform's position, chosen by exact name. plantform1 to
    /// plantform3 share one offset, plantform4 to plantform7 each have their own, and any other
    /// name, FortSpace ones included, gets zero.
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

    /// <summary>
    /// Rotation about z for each platform, used together with PlantformPos: plantform4 and
    /// plantform5 tilt 45 degrees in opposite directions, plantform6 and plantform7 tilt 70, and
    /// other names get none.
    /// </summary>
    private Quaternion PlantformQua(GameObject go)
    {
        if (go.name == "plantform1" || go.name == "plantform2" || go.name == "plantform3")
        {
            return Quaternion.Euler(0, 0, 0);
        }
        else if (go.name == "plantform4")
        {
            return Quaternion.Euler(0, 0, -45);
        }
        else if (go.name == "plantform5")
        {
            return Quaternion.Euler(0, 0, 45);
        }
        else if (go.name == "plantform6")
        {
            return Quaternion.Euler(0, 0, -70);
        }
        else if (go.name == "plantform7")
        {
            return Quaternion.Euler(0, 0, 70);
        }
        return Quaternion.identity;

    }

    /// <summary>
    /// Sends a firing fort back to the bench. It acts only while shootSwitch is on, so a fort being
    /// dragged or already on the bench is left alone.
    /// </summary>
    public void OnResetBtn()
    {
        if (shootBall.shootSwitch)
        {
            int index = curIndex;
            // curIndex is the slot the fort last used. If that slot is taken, the first slot from
            // GetEmptySpace is used instead, found by its position in fortspaces; with no empty
            // slot nothing changes.
            if (plantform.fortInSpace[index] != null || plantform.hasFort[index])
            {
                List<Transform> emptySpace = plantform.GetEmptySpace();
                if (emptySpace.Count == 0)
                    return;
                index = System.Array.IndexOf(plantform.fortspaces, emptySpace[0]);
            }
            transform.position = plantform.fortspaces[index].parent.TransformPoint(plantform.fortspaces[index].localPosition + new Vector3(0, -12, -1));
            initPos = transform.localPosition;
            transform.localRotation = Quaternion.Euler(0, 0, 0);
            transform.localScale = Vector3.one * FortGenerate.Instance.spaceSize;
            shootBall.shootSwitch = false;
            shooting = false;
            // The platform entries for plantIndex are cleared and the bench slot entries are set,
            // the same changes a shoot_Set_wait drop makes.
            plantform.hasShoot[plantIndex] = false;
            plantform.hasFort[index] = true;
            plantform.fortInSpace[index] = transform;
            plantform.fortInPlantform[plantIndex - 1] = null;
            curIndex = index;
            tankController.StopAimNearestBrick();
            Plantform.Instance.SaveFort();
        }

    }



    private void Update()
    {
   

    }


    /// <summary>
    /// Raycasts the pointer position against the GraphicRaycaster on the Canvas object and returns
    /// the first hit's GameObject, or null when no graphic is hit. Only graphics under that canvas
    /// are found, so platforms, bench slots and the trash can must be among them.
    /// </summary>
    public GameObject GetOverUI()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = Input.mousePosition;
        GraphicRaycaster gr = canvas.GetComponent<GraphicRaycaster>();
        List<RaycastResult> results = new List<RaycastResult>();
        gr.Raycast(eventData, results);
        if (results.Count != 0)
        {
            return results[0].gameObject;
        }
        return null;
    }

    /// <summary>
    /// Spawns the level-up particle prefab at the merge point and destroys it after 2 seconds.
    /// </summary>
    private void MergeEffect(Vector3 pos)
    {
        GameObject go = Instantiate(PSManager.Instance.LevelUp, pos, Quaternion.identity);
        Destroy(go, 2);
    }

    /// <summary>
    /// Returns a bench fort to its slot; platform forts are not moved.
    /// </summary>
    public void ResetPostion()
    {
        if (!shooting)
        {
            transform.localPosition = initPos;
        }
        
    }
    /// <summary>
    /// Waits in unscaled time, so the cooldown still ends while the game is paused with a zero time
    /// scale.
    /// </summary>
    IEnumerator MouseCD()
    {
        yield return new WaitForSecondsRealtime(0.2f);
        mouseCD = true;
    }



}
