/*
 * Calls Progress.Instance.AllScreenKill whenever a collider tagged Brick enters this trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class DestroyTriiger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Brick")
        {
            Progress.Instance.AllScreenKill();
        }
    }
}
