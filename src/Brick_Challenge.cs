/*
 * Runs one challenge-mode brick whose health is kept as a decimal string. Each ball hit subtracts
 * the ball's BallAtk damage, redraws the shortened health label, and picks a hit flash or a
 * destruction effect depending on the result. Name prefixes (brickSquare, brickBoss, brickStar)
 * decide the flash style and whether a boss reward is triggered. When the brick that breaks is the
 * last one tagged "Brick", a pass popup is shown and the fort stops shooting until the player
 * confirms.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Brick_Challenge : MonoBehaviour
{
    TextMesh healthText;

    void Start()
    {
        // Requires a child named "health" carrying a TextMesh; Start fails without it.
        healthText = transform.Find("health").GetComponent<TextMesh>();

        string unitStr = Conversion.StringUnitBrick(healthInt);
        // A four-character label such as "999K" gets a smaller font so it fits a normal brick;
        // boss bricks keep their size.
        if (unitStr.Length == 4 && !name.StartsWith("brickBoss"))
        {
            healthText.fontSize = 37;
        }
        healthText.text = unitStr;
        tempHealth = healthInt;
        totalHealth = healthInt;
    }

    public string healthInt;
    private string tempHealth, totalHealth;
    public GameObject brickShadow;

    void OnCollisionEnter2D(Collision2D coll)
    {
        // The colliding object must carry BallAtk, or this line throws.
        float tankAtk = coll.gameObject.GetComponent<BallAtk>().atk;
        string last = healthInt;
        // The "##" format prints zero as an empty string and drops any fraction; e.g. "120" hit
        // for 50 gives "70", hit for 120 gives "".
        healthInt = (float.Parse(healthInt) - tankAtk).ToString("##");

        // StringCompare is false for "" and for negatives, so exact zero and overkill both take
        // the destroyed branch.
        if (Conversion.StringCompare(healthInt, "0"))
        {
            BrickAttacked();
        }
        else
        {
            BrickDestroied();
        }

        healthText.text = Conversion.StringUnitBrick(healthInt);

        // The same test as above, read the other way: after the effects run, a brick with no
        // health left is untagged and removed.
        if (!Conversion.StringCompare(healthInt, "0") || healthInt == "0")
        {
            if (transform.name.StartsWith("brickSquare"))
            {
                gameObject.tag = "Untagged";
                Destroy(gameObject);
            }
            else if (transform.name.StartsWith("brickBoss"))
            {
                gameObject.tag = "Untagged";
                FlyDiamond.Instance.DestroyBoss(transform, 1);
                Destroy(gameObject);
            }
            else if (transform.name.StartsWith("brickStar"))
            {
                gameObject.tag = "Untagged";
                FlyDiamond.Instance.DestroyBoss(transform, 1);
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// 方块全部清除
    /// </summary>
    public void AllDestroied()
    {
        // The particle effect is spawned 5 units deeper on z and cleaned up after 2 seconds.
        GameObject go = Instantiate(PSManager.Instance.DestroyPS, new Vector3(transform.position.x, transform.position.y, transform.position.z + 5), Quaternion.identity);
        Destroy(go, 2f);
        Destroy(gameObject);
    }

    /// <summary>
    /// 受到攻击
    /// </summary>
    void BrickAttacked()
    {
        // The shadow is parented to the brick and centred on it, then grows and fades to give a
        // hit pulse.
        GameObject go = Instantiate(brickShadow,transform);
        Transform goTf = go.transform;
        goTf.localPosition = Vector3.zero;
        Color goColor = goTf.GetComponent<SpriteRenderer>().color;
        
        // Boss bricks pulse slowly (0.5 s, fading to alpha 0.1); square bricks pulse quickly (0.2
        // s, to alpha 0.3).
        if (transform.name.StartsWith("brickBoss"))
        {
            goTf.DOScale(1.2f, .5f).OnComplete(() =>
            {
                Destroy(go);
            });
            goTf.GetComponent<SpriteRenderer>().DOColor(new Color(goColor.r, goColor.g, goColor.b, 0.1f), .5f);
        }
        else if(transform.name.StartsWith("brickSquare"))
        {
            goTf.DOScale(1.2f, .2f).OnComplete(() =>
            {
                Destroy(go);
            });
            goTf.GetComponent<SpriteRenderer>().DOColor(new Color(goColor.r, goColor.g, goColor.b, 0.3f), .2f);
        }
        
    }

    /// <summary>
    /// 砖块被破坏
    /// </summary>
    void BrickDestroied()
    {
        GameObject go = Instantiate(PSManager.Instance.DestroyPS, new Vector3(transform.position.x, transform.position.y, transform.position.z + 5), Quaternion.identity);
        Destroy(go, 2f);
        MultiHaptic.HapticHeavy();
        if (BrickMesh.Instance.GetNearestDistance() > 0)   // 有砖块被破坏就关闭警报音
            Alarm.Instance.StopAlarm();
        CheckChallengePass();
    }

    void CheckChallengePass()
    {
        // This runs before the dying brick is untagged, so that brick still counts; a total of 1
        // or fewer means no other bricks remain.
        GameObject[] bricks = GameObject.FindGameObjectsWithTag("Brick");
        if (bricks.Length <= 1)
        {
            var goo = Instantiate(Challenge.Instance.PassPop, GameObject.Find("Canvas").transform);
            // Needs an object tagged "fort" that has ShootBall; shooting is switched off while the
            // popup is open.
            GameObject.FindGameObjectWithTag("fort").GetComponent<ShootBall>().shootSwitch = false;
            // Confirming records the level pass, clears the scene, closes the popup and reports
            // success for the current level.
            goo.transform.Find("yes").GetComponent<Button>().onClick.AddListener(delegate () {
                Challenge.Instance.PassChallengeLv(Challenge.Instance.curLv);
                Challenge.Instance.DestroyScene();
                Destroy(goo);
                TTADManager.Instance.Quest(Challenge.Instance.curLv.ToString(), "success");

            });
        }
    }

}
