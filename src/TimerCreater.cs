/*
 * Instantiates CloneTemp at this object's pose and keeps it across scene loads; once set, the
 * static IsHaveUsed flag makes later instances skip this.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TimerCreater : MonoBehaviour
{
    public GameObject CloneTemp;
    public static bool IsHaveUsed = false;
    GameObject clone;

    void Awake()
    {
        if (!IsHaveUsed)
        {
            clone = Instantiate(CloneTemp, transform.position, transform.rotation);
            IsHaveUsed = true;
            DontDestroyOnLoad(clone.gameObject);
        }
    }
}
