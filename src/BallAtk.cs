/*
 * Holds the damage a ball deals; bricks read it on impact.
 */
using UnityEngine;

public class BallAtk : MonoBehaviour
{
    [HideInInspector]
    public float atk = 0;
}
