/*
 * Toggles a saved "Taptic" setting (1 on, 0 off, default 1) from a button and swaps the Image
 * sprite between open and close. OnEnable reloads the value so the icon matches the stored state.
 */
using UnityEngine;
using UnityEngine.UI;
public class Taptic_Menu : MonoBehaviour
{
    public Sprite open, close;
    private int state = 1;
    private void OnEnable()
    {
        state = PlayerPrefs.GetInt("Taptic", 1);
        if(state == 1)
        {
            GetComponent<Image>().sprite = open;
        }
        else
        {
            GetComponent<Image>().sprite = close;
        }
    }
    public void OnTapticBtn()
    {
        if(state == 1)
        {
            state = 0;
            GetComponent<Image>().sprite = close;
        }
        else
        {
            state = 1;
            GetComponent<Image>().sprite = open;
        }
        PlayerPrefs.SetInt("Taptic", state);
    }
}
