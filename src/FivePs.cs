/*
 * Loops a shrink-and-fade pulse on its sprite, easing size and alpha toward zero every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FivePs : MonoBehaviour
{
    SpriteRenderer sprite;
    private void OnEnable()
    {
        StartCoroutine(ChangeSize());
    }

    IEnumerator ChangeSize()
    {
        sprite = this.GetComponent<SpriteRenderer>();
        Color color = sprite.color;
        while (true)
        {
            sprite.size = Vector2.Lerp(sprite.size, Vector2.zero, Time.deltaTime* 1f);
            sprite.color = Color.Lerp(sprite.color, new Color(color.r,color.g, color.b, 0), Time.deltaTime * 1f);
            // The easing slows near zero, so this 0.2 threshold is what ends a cycle and snaps
            // size and the starting color back.
            if (Vector2.Distance(sprite.size,Vector2.zero)<0.2f)
            {
                sprite.size = Vector2.one * 1.1f;
                sprite.color = color;
            }
            yield return null;
        }
    }
}
