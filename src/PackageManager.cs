/*
 * Drops a fort package into a random empty platform slot every 20 seconds, starting 20 seconds in,
 * once the DeagGuide preference is nonzero. AutoGenerate picks the slot and marks it occupied in
 * Plantform.hasFort and in PlayerPrefs, then animates the drop. It returns false when no slot is
 * free or the guide flag is unset. GenerateByEvent instead places four packages, retrying every
 * 0.3 seconds until all four land.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PackageManager : MonoBehaviour
{
    public GameObject fortPackage;//背包的预制体

    [HideInInspector]
    public int saveNumber = 0;

    private static PackageManager instance;
    public static PackageManager Instance => instance;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        InvokeRepeating("AutoGenerate", 20, 20);
    }

    bool AutoGenerate()
    {
        List<Transform> curlist = Plantform.Instance.GetEmptySpace(); //获取空的砖块的列表
        if (curlist.Count>0 && PlayerPrefs.GetInt("DeagGuide", 0) != 0) //限制高级砖块背包掉落开启时间
        {
            Transform spaceTrans = curlist[UnityEngine.Random.Range(0, curlist.Count)]; //随机取一个空位
            Vector3 pos = spaceTrans.position + new Vector3(0, 10, 0);  //在空位上方生成背包
            GameObject package = GameObject.Instantiate(fortPackage, pos, Quaternion.identity, GameObject.Find("Canvas").transform); //将背包移动到画布下面，并复制预制体用于操作（旋转掉落到指定位置）

            // Slot names carry a 1-based number after "Space": "Space3" gives index 2, which is
            // used for hasFort and the plantform key.
            int index = int.Parse(spaceTrans.name.Split(new string[] { "Space" }, System.StringSplitOptions.None)[1]) - 1;
            // Package contents follow the highest fort level reached: maxFortLv 1 reads boxLv[0].
            int fortLv = ShopManager.Instance.boxLv[PlayerPrefs.GetInt("maxFortLv", 1) - 1]; //根据当前背包等级，存砖块编号

            package.GetComponent<FortPackage>().index = index; //设定背包所在砖块的节点编号
            package.GetComponent<FortPackage>().fortIndex = fortLv; //设定背包存砖块编号

            Plantform.Instance.hasFort[index] = true; //将定位的砖块的值设为放置背包
            PlayerPrefs.SetInt("plantform" + index, fortLv); //砖块定位存的是存砖块的等级

            package.transform.DOMove(spaceTrans.position, 0.5f).OnComplete(() =>
            {
                package.transform.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.5f, 10, 1).OnComplete(() =>
                {
                    package.transform.DOPunchRotation(new Vector3(0, 0, 5), 1, UnityEngine.Random.Range(5, 10), 1).SetLoops(-1, LoopType.Yoyo);

                });
            });
            return true;
        }
        else
        {
            return false;
        }
    }

    IEnumerator PackageEvent() //每0.3s尝试一个
    {
        saveNumber = 4;
        // A failed attempt does not count, so the loop keeps polling every 0.3s while no slot is
        // free.
        while (saveNumber > 0)
        {
            if (AutoGenerate())
            {
                saveNumber--;
            }
            yield return new WaitForSeconds(0.3f);
        }

        yield return null;
    }

    public void GenerateByEvent()
    {
        StartCoroutine(PackageEvent());
    }
}
