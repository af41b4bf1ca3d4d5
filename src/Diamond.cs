/*
 * Keeps the star balance in the "star" pref: GetDiamond adds and UseDiamond subtracts, and both
 * refresh the label, which Start also fills.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The star count, kept in PlayerPrefs "star" and shown in its Text.
/// </summary>
public class Diamond : MonoBehaviour
{
    public Text star;
    private static Diamond instance;
    public static Diamond Instance { get => instance; }
    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        UpdateStar();
    }

    public void GetDiamond(int number)
    {
        PlayerPrefs.SetInt("star", PlayerPrefs.GetInt("star", 0) + number);
        UpdateStar();
    }
    public void UseDiamond(int number)
    {
        PlayerPrefs.SetInt("star", PlayerPrefs.GetInt("star", 0) - number);
        UpdateStar();
    }
    void UpdateStar()
    {
        star.text = PlayerPrefs.GetInt("star", 0).ToString();
    }
}
