/*
 * On each enable, clears the Button's runtime listeners and adds OnButtonClick, which plays a
 * light haptic when the saved Taptic setting is 1, the default.
 */
using UnityEngine;
using UnityEngine.UI;
public class TapticUI : MonoBehaviour
{
    void OnEnable()
    {
        GetComponent<Button>().onClick.RemoveAllListeners();
        GetComponent<Button>().onClick.AddListener(OnButtonClick);
    }

    public void OnButtonClick()
    {
        if(PlayerPrefs.GetInt("Taptic",1) == 1)
            MultiHaptic.HapticLight();
    }
}
