/*
 * Tracks which board spaces and shooting platforms hold forts. It uses the parallel arrays
 * hasFort, hasShoot, hasMerge, hasMerge_Shoot and fortInSpace, all sized to fortspaces, and
 * fortInPlantform, sized to plantforms. SaveFort writes each slot's fort level to PlayerPrefs, and
 * RestoreFort rebuilds forts from those keys through FortGenerate. Other code asks about occupancy
 * through CheckFullFort and GetEmptySpace, and reads a summed firepower figure from GetTotalLevel.
 */
using System.Collections.Generic;
using UnityEngine;

public class Plantform : MonoBehaviour
{
    public Transform[] plantforms;
    public Transform[] fortspaces;
    public Transform[] forts;
    public Transform shadowParent;
    [HideInInspector]
    public bool[] hasFort, hasShoot, hasMerge, hasMerge_Shoot;
    [HideInInspector]
    public Transform[] fortInSpace, fortInPlantform;

    /// <summary>
    /// Capacity used by CheckFullFort; it is fixed at 10, independent of the length of fortspaces.
    /// </summary>
    int maxSpaceNumber = 10;
    [HideInInspector]
    public bool settling = false;
    public bool isDraging = false;//Camera 正在使用
    [HideInInspector]
    public bool targeting_self = false;

    //Singleton
    private static Plantform instance;
    public static Plantform Instance
    {
        get
        {
            return instance;
        }
    }

    #region Unity
    private void Awake()
    {
        // These arrays are sized here from the inspector arrays and are null until Awake runs.
        hasFort = new bool[fortspaces.Length];
        hasShoot = new bool[fortspaces.Length];
        hasMerge = new bool[fortspaces.Length];
        hasMerge_Shoot = new bool[fortspaces.Length];
        fortInSpace = new Transform[fortspaces.Length];
        fortInPlantform = new Transform[plantforms.Length];
        instance = this;
    }
    #endregion

    public string GetTotalLevel()
    {
        string totalLv = "0";
        for (int i = 0; i < fortInSpace.Length; i++)
        {
            if (fortInSpace[i] != null)
            {
                if (hasFort[i])
                {
                    ShootBall shootBall = fortInSpace[i].Find("RealTank").GetComponent<ShootBall>();
                    // Each armed space adds attack divided by shootRate, rounded to a whole number
                    // at each step: a rate of 0.5 and an attack of 10 add 20.
                    totalLv = (float.Parse(totalLv) + (1 / shootBall.shootRate) * shootBall.shootAtack).ToString("##");
                }
            }
        }
        // The total is still "0" only when no space added anything, and in that case "5" is
        // returned.
        if (totalLv == "0")
        {
            return "5";
        }
        else
            return totalLv;
    }

    public void RestoreFort()
    {
        //棋盘格
        for (int i = 0; i < fortInSpace.Length; i++)
        {
            // A saved value of 0 marks an empty slot; level n uses the prefab forts[n - 1].
            int lv = PlayerPrefs.GetInt("plantform" + i.ToString(), 0);
            if (lv == 0)
            {
                continue;
            }
            else
            {
                FortGenerate.Instance.GenerateFort(i, forts[lv - 1].gameObject);
            }
        }

        //大炮塔
        for (int i = 0; i < fortInPlantform.Length; i++)
        {
            int lv = PlayerPrefs.GetInt("plantform_shoot" + i.ToString(), 0);
            if (lv == 0)
            {
                continue;
            }
            else
            {
                // Platform indices are passed one-based to GenerateFort_Shoot.
                FortGenerate.Instance.GenerateFort_Shoot(i + 1, forts[lv - 1].gameObject);
            }
        }
    }

    public void SaveFort()
    {
        for (int i = 0; i < fortInSpace.Length; i++)
        {
            // A space is saved only if it holds a transform and is also flagged hasFort; otherwise
            // 0 is written, so RestoreFort skips it.
            if (fortInSpace[i] != null && hasFort[i])
            {
                ShootBall shootBall = fortInSpace[i].Find("RealTank").GetComponent<ShootBall>();
                PlayerPrefs.SetInt("plantform" + i.ToString(), shootBall.fortLv);
            }
            else
            {
                PlayerPrefs.SetInt("plantform" + i.ToString(), 0);
            }
        }

        for (int i = 0; i < fortInPlantform.Length; i++)
        {
            // Platforms need only a transform; no flag is checked.
            if (fortInPlantform[i] != null)
            {
                ShootBall shootBall = fortInPlantform[i].Find("RealTank").GetComponent<ShootBall>();
                PlayerPrefs.SetInt("plantform_shoot" + i.ToString(), shootBall.fortLv);
            }
            else
            {
                PlayerPrefs.SetInt("plantform_shoot" + i.ToString(), 0);
            }
        }
    }

    /// <summary>
    /// 炮塔位是否已满
    /// </summary>
    public bool CheckFullFort()
    {
        int fortCount = 0;
        for (int i = 0; i < fortInSpace.Length; i++)
        {
            // A space counts as taken if it has a transform or the flag, which is the inverse of
            // the test in GetEmptySpace.
            if (fortInSpace[i] != null || hasFort[i])
            {
                fortCount++;
            }
        }
        return fortCount >= maxSpaceNumber;
    }

    public List<Transform> GetEmptySpace()
    {
        List<Transform> emptySpace = new List<Transform>();
        for (int i = 0; i < fortInSpace.Length; i++)
        {
            if (fortInSpace[i] == null && !hasFort[i])
            {
                emptySpace.Add(fortspaces[i]);
            }
        }
        return emptySpace;
    }

    void Update()
    {

    }

    public void ResetAllPostion()
    {
        for (int i = 0; i < fortInSpace.Length; i++)
        {
            if (fortInSpace[i] != null)
            {
                fortInSpace[i].GetComponent<TankMerge>().ResetPostion();
            }
        }
    }
}
