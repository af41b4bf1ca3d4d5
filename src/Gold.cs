/*
 * Stores the player's gold as a whole-number string in the PlayerPrefs key "Gold" (default "1000")
 * and shows it in a Text with a "$" prefix after Conversion.StringUnit formatting. Awake sets the
 * static Instance that callers use.
 */
using UnityEngine;
using UnityEngine.UI;
public class Gold : MonoBehaviour
{
    private static Gold instance;
    public static Gold Instance { get => instance; }
    public Text gold;
    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        UpdateGold();
    }

    public void GetGold(string number)
    {
        string tempNum = PlayerPrefs.GetString("Gold", "1000");
        // Both values are parsed as doubles, summed and formatted with "0", so "250" plus a stored
        // "1000" saves "1250".
        tempNum = (double.Parse(number) + double.Parse(tempNum)).ToString("0");
        gold.text = "$" + Conversion.StringUnit(tempNum);
        PlayerPrefs.SetString("Gold", tempNum);
    }
    public void UseGold(string number)
    {
        string tempNum = PlayerPrefs.GetString("Gold", "1000");
        tempNum = (double.Parse(tempNum) - double.Parse(number)).ToString("0");
        gold.text = "$" +Conversion.StringUnit(tempNum);
        PlayerPrefs.SetString("Gold", tempNum);
    }
    public void UpdateGold()
    {
        string tempNum = PlayerPrefs.GetString("Gold", "1000");
        gold.text = "$" + Conversion.StringUnit(tempNum);
    }
}
