/*
 * Spawns rows of bricks on a timer and scrolls them downward. GenerateInitBrick starts spawning
 * only once the "DeagGuide" pref is nonzero, and GenerateNewBrick restarts the loop. Every
 * interval seconds, GenerateRow adds an empty "row" object under this transform and fills it with
 * bricks. Update then moves each row down and removes rows whose bricks are all gone.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Makes the falling bricks of the main scene: every few seconds a row appears above TopPos and moves
/// down at a steady speed.
/// </summary>
public class BrickGenerate : MonoBehaviour
{
    public GameObject brickSquare;
    public GameObject brickBoss;
    public GameObject brickStar;
    public Transform TopPos;
    public GameObject brick5X;
    public float speed = 0.3f;
    public float interval = 4f;
    /// <summary>
    /// Gold per point of brick health, one value for each tank level.
    /// </summary>
    [HideInInspector]
    public float[] rewardOneHealth;

    private static BrickGenerate instance;
    public static BrickGenerate Instance => instance;

    private void Awake()
    {
        instance = this;
        rewardOneHealth = new float[50];
        for (int i = 0; i < rewardOneHealth.Length; i++)
        {
            // Grows by 2.5 per level: level 0 gives 2, level 1 gives 5, level 2 gives 12.5.
            rewardOneHealth[i] = 2f * Mathf.Pow(2.5f, i);
        }
    }

    public void GenerateInitBrick()
    {
        if (PlayerPrefs.GetInt("DeagGuide", 0) != 0)
        {
            GenerateNewBrick();
        }
    }

    public void GenerateNewBrick()
    {
        // Stopping by name first means repeated calls restart a single loop instead of stacking
        // several.
        StopCoroutine("Generate");
        StartCoroutine("Generate");
    }

    IEnumerator Generate()
    {
        while (true)
        {
            GenerateRow();
            yield return new WaitForSeconds(interval);
        }
    }

    void GenerateRow()
    {
        Transform row = new GameObject("row").transform;
        row.SetParent(transform, false);
        row.position = TopPos.position + new Vector3(0, 1, 0);
        // The integer Random.Range excludes its upper bound, so the base is 3 to 8, scaled by 2.2
        // per league; league 1 with a roll of 5 gives 11.
        float health = Random.Range(3, 9) * Mathf.Pow(2.2f, PlayerPrefs.GetInt("league", 0));
        for (int i = 0; i < 5; i++)
        {
            // Of the 20 outcomes, 0–4 leave the slot empty, 5 makes a boss (health ×5), 6 a star
            // (×2), and 7–19 a square.
            int kind = Random.Range(0, 20);
            if (kind < 5)
            {
                continue;
            }
            GameObject prefab = kind == 5 ? brickBoss : kind == 6 ? brickStar : brickSquare;
            GameObject brick = Instantiate(prefab, row);
            // The five slots sit at x = -4, -2, 0, 2, 4 relative to the row.
            brick.transform.localPosition = new Vector3((i - 2) * 2f, 0, 0);
            float times = prefab == brickBoss ? 5 : prefab == brickStar ? 2 : 1;
            brick.GetComponent<Brick>().healthInt = (health * times).ToString("0");
            if (prefab == brickBoss)
            {
                Progress.Instance.bossTip.SetActive(true);
            }
        }
    }

    void Update()
    {
        // Destroy takes effect only after the frame's updates, so removing a row does not disturb
        // this loop over the children.
        foreach (Transform row in transform)
        {
            if (row.childCount == 0)
            {
                Destroy(row.gameObject);
            }
            else
            {
                row.position += new Vector3(0, -speed * Time.deltaTime, 0);
            }
        }
    }

    public void OpenBrick5X()
    {
        brick5X.SetActive(true);
    }

    public void CloseBrick5X()
    {
        brick5X.SetActive(false);
    }
}
