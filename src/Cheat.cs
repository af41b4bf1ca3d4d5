/*
 * Debug handlers that read an integer from a child InputField and either add that many diamonds or
 * jump straight to that league.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cheat : MonoBehaviour {

    public void GetStar()
    {
        int num=int.Parse(GetComponentInChildren<InputField>().text);
        Diamond.Instance.GetDiamond(num);

    }

    public void ChooseLevel()
    {
        int num = int.Parse(GetComponentInChildren<InputField>().text);
        League.Instance.SetLeague(num);
    }

}
