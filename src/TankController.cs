/*
 * Rotates a fort toward its target. Start runs a per-frame loop that turns the fort toward the
 * pointer while the platform is in self-targeting mode. Otherwise, AimNearestBrick starts a
 * coroutine that turns it toward the nearest Brick-tagged object, and StopAimNearestBrick stops
 * that coroutine by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TankController : MonoBehaviour
{
    Vector3 targetRotation = Vector3.zero;
    Transform[] bricks;

    void Start()
    {
        StartCoroutine("StartRotateSlef");
    }
    Transform GetNearestBrick()
    {
        GameObject[] allBricks = GameObject.FindGameObjectsWithTag("Brick");
        if (allBricks.Length == 0)
        {
            // With no bricks the fort's own transform is returned, which gives a zero direction.
            return transform;
        }
        bricks = new Transform[allBricks.Length];
        for (int i = 0; i < allBricks.Length; i++)
        {
            bricks[i] = allBricks[i].transform;
        }

        float nowDistance = 0;
        float minDistance = 0;
        Transform targetBrick = bricks[0];

        // Linear scan for the smallest 2D distance; ties keep the earlier brick because the
        // comparison is strict.
        for (int i = 0; i < bricks.Length; i++)
        {
            nowDistance = Vector2.Distance(bricks[i].position, transform.position);
            if (i == 0)
            {
                minDistance = nowDistance;
                targetBrick = bricks[0];
            }
            if (nowDistance < minDistance)
            {
                minDistance = nowDistance;
                targetBrick = bricks[i];
            }
        }
        return targetBrick;
    }


    void RotateToBrick()
    {
        Transform nearestBrick = GetNearestBrick();
        Vector3 targetDirction = nearestBrick.position - transform.position;
        // Started by name so StopCoroutine with the same string can end it.
        StartCoroutine("StartRotate", targetDirction);
    }

    IEnumerator StartRotate(Vector3 targetDirction)
    {
        while (true)
        {
            // While self-targeting is on, this coroutine idles instead of ending, and it resumes
            // the turn when self-targeting is switched off.
            if (!Plantform.Instance.targeting_self)
            {
                // Each frame moves the facing a deltaTime fraction toward the target direction, so
                // the turn slows as it closes in; it ends once the normalized vectors are within
                // 0.01.
                transform.up = Vector3.Lerp(transform.up, targetDirction, Time.deltaTime);
                //停止转向条件
                if (Vector3.Distance(transform.up.normalized, targetDirction.normalized) < 0.01f)
                {
                    yield break;
                }
            }
            

            yield return null;
        }
    }
    IEnumerator StartRotateSlef()
    {
        while (true)
        {
            if (Plantform.Instance.targeting_self)
            {
                if (GetComponent<TankMerge>().shooting && !GetComponent<TankMerge>().shootingDrag)
                {
                    Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // Aims 0.2 world units above the pointer position.
                    Vector3 targetPos = new Vector3(mousePos.x, mousePos.y + 0.2f, 90f);
                    Vector3 targetDirction = targetPos - transform.position;
                    transform.up = Vector3.Lerp(transform.up, targetDirction, Time.deltaTime);
                }
            }
               
            yield return null;
        }
    }
    public void AimNearestBrick()
    {
        // Only forts that are shooting and not being dragged are re-aimed.
        if (GetComponent<TankMerge>().shooting && !GetComponent<TankMerge>().shootingDrag)
        {
            RotateToBrick();
        }
    }
    public void StopAimNearestBrick()
    {
        StopCoroutine("StartRotate");
    }


    void Update()
    {

    }

}
