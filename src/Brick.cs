/*
 * Tracks a brick's remaining health as a numeric string, lowers it by the colliding ball's attack
 * on each 2D collision, and shows the formatted value in a child TextMesh. When the brick is
 * destroyed it clears its tag, makes each fort on the platform re-aim, passes a reward to
 * FlyDiamond and removes itself. The reward path depends on the name prefix brickSquare, brickBoss
 * or brickStar. AllDestroied removes the brick from outside, skipping bricks above BrickGenerate's
 * top marker. Start must run after healthInt is set, because it copies healthInt into totalHealth,
 * which later sets the gold amount.
 */
using UnityEngine;
using DG.Tweening;

public class Brick : MonoBehaviour {
    private TextMesh healthText;
    [HideInInspector]
    public string healthInt; //血量
    private string tempHealth;
    private string totalHealth;
    public GameObject brickShadow;

    private void Start()
    {
        healthText = transform.Find("health").GetComponent<TextMesh>();
        string str = Conversion.StringUnitBrick(healthInt);
        // Four-character labels get a smaller font, except on boss bricks.
        if(str.Length == 4 && !name.StartsWith("brickBoss"))
        {
            healthText.fontSize = 37;
        }
        healthText.text = str; 
        tempHealth = healthInt;
        totalHealth = healthInt;
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        float atk = coll.gameObject.GetComponent<BallAtk>().atk;
        string lastHealth = healthInt;
        // The "##" format rounds away the fraction, so health "10" hit by attack 3.4 becomes "7";
        // a result of exactly zero formats as an empty string and a negative one keeps its minus
        // sign.
        healthInt = (float.Parse(healthInt) - atk).ToString("##");
        // When Conversion.StringCompare against "0" holds, the brick only flashes; otherwise the
        // destroy particles and heavy haptic play.
        if(Conversion.StringCompare(healthInt,"0"))
        {
            BrickAttacked();
        }
        else
        {
            BrickDestroied();
        }
        healthText.text = Conversion.StringUnitBrick(healthInt);
        // Removal happens when that same comparison fails or the string is literally "0".
        if(!Conversion.StringCompare(healthInt,"0") ||  healthInt == "0" )//减到0，销毁
        {
            if(transform.name.StartsWith("brickSquare"))
            {
                gameObject.tag = "Untagged";
                RotateFort();

                // Gold is totalHealth times the reward per health point for the saved maxFortLv
                // (default 1, so index 0), divided by 10; e.g. 30 health and 0.2 gives 0.6,
                // formatted "1".
                string gold = (float.Parse(totalHealth)*BrickGenerate.Instance.rewardOneHealth[PlayerPrefs.GetInt("maxFortLv",1)-1]/10).ToString("##");
                // An empty string means the tenth rounded to zero (e.g. 20 health and 0.2 gives
                // 0.4), so the undivided amount, "4" here, is passed with the last flag false.
                if(gold == "")
                {
                    FlyDiamond.Instance.DestroyBrick(transform,(float.Parse(totalHealth)*BrickGenerate.Instance.rewardOneHealth[PlayerPrefs.GetInt("maxFortLv",1)-1]).ToString("##"),true,false);
                }
                else
                {
                    FlyDiamond.Instance.DestroyBrick(transform,gold,true,true);
                }
                Destroy(gameObject);
            }
            else if(transform.name.StartsWith("brickBoss"))//中心血块消除
            {
                gameObject.tag = "Untagged";
                RotateFort();
                FlyDiamond.Instance.DestroyBoss(transform,1);
                Destroy(gameObject);
            }
            else if(transform.name.StartsWith("brickStar"))
            {
                gameObject.tag = "Untagged";
                RotateFort();
                FlyDiamond.Instance.DestroyBoss(transform,1);
                Destroy(gameObject);
            }
        }
    }
    public void AllDestroied()
    {
        // Bricks above BrickGenerate.TopPos are left untouched and pay nothing.
        if(transform.position.y > BrickGenerate.Instance.TopPos.position.y)//当前方块超过鱼顶
        {
            return;
        }
        else
        {
            GameObject go = Instantiate(PSManager.Instance.DestroyPS,new Vector3(transform.position.x,transform.position.y,transform.position.z+5),Quaternion.identity);
            Destroy(go,2f);
            if(transform.name.StartsWith("brickSquare"))
            {
                // A full-screen clear pays the undivided amount, ten times the per-hit reward
                // above.
                string gold = (float.Parse(totalHealth)*BrickGenerate.Instance.rewardOneHealth[PlayerPrefs.GetInt("maxFortLv",1)-1]).ToString("##");
                FlyDiamond.Instance.AllScreenDestroy(transform,gold);
            }
            gameObject.tag = "Untagged";
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Spawns a brickShadow copy centred on the brick, then scales it to 1.2 and fades its alpha
    /// for boss (0.5 s, to 0.1) and square (0.2 s, to 0.3) bricks, destroying the copy when the
    /// scale tween completes.
    /// </summary>
    private void BrickAttacked()
    {
        GameObject go = Instantiate(brickShadow,transform);
        Transform shadow = go.transform;
        shadow.localPosition = Vector3.zero;
        Color last = shadow.GetComponent<SpriteRenderer>().color;
        if(transform.name.StartsWith("brickBoss"))
        {
            shadow.DOScale(1.2f,0.5f).OnComplete(()=>
            {
                Destroy(go);
            });
            shadow.GetComponent<SpriteRenderer>().DOColor(new Color(last.r,last.g,last.b,0.1f),0.5f);
        }
        else if(transform.name.StartsWith("brickSquare"))
        {
            shadow.DOScale(1.2f,0.2f).OnComplete(()=>
            {
                Destroy(go);
            });
            shadow.GetComponent<SpriteRenderer>().DOColor(new Color(last.r,last.g,last.b,0.3f),0.2f);
        }
    }
    private void BrickDestroied()
    {
        // The particle effect sits 5 units further along z and is destroyed after 2 seconds.
        GameObject go = Instantiate(PSManager.Instance.DestroyPS,new Vector3(transform.position.x,transform.position.y,transform.position.z+5),Quaternion.identity);
        Destroy(go,2f);
        MultiHaptic.HapticHeavy();
        // The alarm stops only when BrickMesh reports a positive nearest distance.
        if(BrickMesh.Instance.GetNearestDistance() > 0)
        {
            Alarm.Instance.StopAlarm();
        }
    }

    /// <summary>
    /// Each non-null fort on the platform stops and then restarts aiming at the nearest brick;
    /// callers clear this brick's tag first.
    /// </summary>
    private void RotateFort()
    {
        Transform[] forts = Plantform.Instance.fortInPlantform;
        for(int i = 0;i<forts.Length;i++)
        {
            if(forts[i] != null)
            {
                forts[i].GetComponent<TankController>().StopAimNearestBrick();
                forts[i].GetComponent<TankController>().AimNearestBrick();
            }
        }
    }
}
