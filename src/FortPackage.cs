using UnityEngine;

/// <summary>
/// A dropped package in slot index; tapping it opens it into the tank of level fortIndex.
/// </summary>
public class FortPackage : MonoBehaviour
{
    [HideInInspector]
    public int index;
    [HideInInspector]
    public int fortIndex;

    private void OnMouseDown()
    {
        FortGenerate.Instance.GenerateFort(index, Plantform.Instance.forts[fortIndex - 1].gameObject);
        Plantform.Instance.SaveFort();
        Destroy(gameObject);
    }
}
