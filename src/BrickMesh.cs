using UnityEngine;

/// <summary>
/// Sits on the alarm line and starts the alarm while a brick is past it.
/// </summary>
public class BrickMesh : MonoBehaviour
{
    private static BrickMesh instance;
    public static BrickMesh Instance => instance;
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Height of the lowest brick above the line: below zero once one is past it, a large value when
    /// there is none.
    /// </summary>
    public float GetNearestDistance()
    {
        float nearest = float.MaxValue;
        foreach (GameObject brick in GameObject.FindGameObjectsWithTag("Brick"))
        {
            float distance = brick.transform.position.y - transform.position.y;
            if (distance < nearest)
            {
                nearest = distance;
            }
        }
        return nearest;
    }

    void Update()
    {
        if (GetNearestDistance() <= 0)
        {
            Alarm.Instance.StartAlarm();
        }
    }
}
