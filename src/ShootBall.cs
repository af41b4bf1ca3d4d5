/*
 * Spawns projectiles for one fort. Start finds the shared BallParent and the generatePos points,
 * then a coroutine polls shootSwitch each frame; while it is on, the coroutine fires bursts and
 * waits between them. Other scripts read shootAtack, shootRate and shootNumber to compute power.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ShootBall : MonoBehaviour {
	public GameObject ball;
	private Transform ballParent;
	private Transform generagePos;
	private Transform generagePos2;
	public int fortLv;
	public bool shootSwitch = false;
	public float shootAtack = 1;
	public float shootRate = 0.5f;
	public float shootSpeed = 500f;
	public int shootNumber = 1;
	public float shootSize = 0.2f;
	public Color shootColor = Color.white;
	public bool shootDouble = false;
	
	void Start () 
	{
		ballParent = GameObject.Find("BallParent").transform;
		generagePos = transform.Find("generatePos");
		generagePos2 = transform.Find("generatePos2");
		StartCoroutine(Shoot());
	}
	
	IEnumerator Shoot()
	{
		// Counts shots within the current burst; it is reset to 0 before leaving the burst loop.
		int curShoot = 0;
        while (true)
        {
	        if (shootSwitch)
	        {
                while (true)
                {

                    AudioManager.Instance.PlayAudio("shootAudio");
                    GameObject go = Instantiate<GameObject>
                    (ball, generagePos.position, Quaternion.identity, ballParent);
                    if (ShopManager.Instance)
                    {
                        // Damage is scaled by the shop upgrade factor when a ShopManager exists;
                        // otherwise the base attack is used.
                        float atkAdd = ShopManager.Instance.upAddition[PlayerPrefs.GetInt("upLevel", 1) - 1];
                        go.GetComponent<BallAtk>().atk = shootAtack * atkAdd;
                    }
                    else
                    {
                        go.GetComponent<BallAtk>().atk = shootAtack;
                    }
                    go.transform.localScale *= 1.25f;
                    Rigidbody2D goRig = go.GetComponent<Rigidbody2D>();
                    // The force uses the fort's facing, so the ball travels where the fort points;
                    // the ball is rotated to match afterwards.
                    goRig.AddForce(transform.up * shootSpeed);
                    go.transform.rotation = transform.rotation;

                    if (shootDouble)
                    {
                        GameObject go2 = Instantiate<GameObject>
                        (ball, generagePos2.position, Quaternion.identity, ballParent);
                        // The second ball copies the first ball's final damage, so the shop factor
                        // is applied once.
                        go2.GetComponent<BallAtk>().atk = go.GetComponent<BallAtk>().atk;
                        go2.transform.localScale *= 1.25f;
                        Rigidbody2D goRig2 = go2.GetComponent<Rigidbody2D>();
                        goRig2.AddForce(transform.up * shootSpeed);
                        go2.transform.rotation = transform.rotation;
                    }

                    // Burst example: shootNumber 3 fires at 0, 0.1 and 0.2 s, with no 0.1 s wait
                    // after the last shot.
                    curShoot++;
                    if (curShoot >= shootNumber)
                    {
                        curShoot = 0;
                        break;
                    }

                    yield return new WaitForSeconds(0.1f);
                }

                if (ShootShop.Instance)
                {
                    // The pause between bursts is shootRate times the ShootShop speed factor; rate
                    // 0.5 with factor 0.5 waits 0.25 s.
                    yield return new WaitForSeconds(shootRate * ShootShop.Instance.speed);
                }
                else
                {
                    yield return new WaitForSeconds(shootRate);
                }
	        }

            // Idle frames while the switch is off keep the loop from blocking.
            yield return null;
        }
	}
}
