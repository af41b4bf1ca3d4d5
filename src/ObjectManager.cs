using UnityEngine;

/// <summary>
/// The reward animations the turntable shows.
/// </summary>
public class ObjectManager : MonoBehaviour
{
    public GameObject fiveAnima;
    public GameObject speedAnima;

    private static ObjectManager instance;
    public static ObjectManager Instance => instance;
    private void Awake()
    {
        instance = this;
    }
}
