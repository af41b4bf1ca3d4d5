using UnityEngine;

/// <summary>
/// The tutorial mask; its highlight stays on the RectTransform GuideManager points it at.
/// </summary>
public class Guide : MonoBehaviour
{
    [HideInInspector]
    public RectTransform _target;

    private static Guide instance;
    public static Guide Instance => instance;
    private void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (_target != null)
        {
            transform.position = _target.position;
        }
    }
}
