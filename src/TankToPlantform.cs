/*
 * Declares a MonoBehaviour component whose Start and Update methods do nothing.
 */
using UnityEngine;

public class TankToPlantform : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
