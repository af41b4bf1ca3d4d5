/*
 * Ends a challenge round when a brick reaches this trigger. It destroys every brick, stops the
 * alarm, marks the round over, reports the failure, stops the fort from shooting and shows a fail
 * popup. How the popup offers a retry depends on a saved flag for each level. On a first attempt a
 * plain retry button rebuilds the level behind a mask transition; otherwise the player must watch
 * a rewarded ad to retry. Challenge.Instance supplies the shared state (gameover, curLv, the popup
 * prefab) that gates and drives each step.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class DestroyTriiger_Challenge : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D coll)
    {

        // Once gameover is set, any later brick entering the trigger is ignored, so the teardown
        // and popup run once per round.
        if (Challenge.Instance.gameover)
        {
            return;
        }
        else
        {
            if (coll.tag == "Brick")
            {
                // Every object tagged Brick must carry Brick_Challenge, or GetComponent returns
                // null and the call throws.
                GameObject[] g = GameObject.FindGameObjectsWithTag("Brick");
                foreach (GameObject go in g)
                {
                    go.GetComponent<Brick_Challenge>().AllDestroied();
                }

                Alarm.Instance.StopAlarm();
                MultiHaptic.HapticHeavy();


                Challenge.Instance.gameover = true;

                TTADManager.Instance.Quest(Challenge.Instance.curLv.ToString(), "fail");
                GameObject failPop = Instantiate(Challenge.Instance.FailPop, GameObject.Find("Canvas").transform);
                // FindGameObjectWithTag returns the first object tagged fort, and that object must
                // have a ShootBall component.
                GameObject.FindGameObjectWithTag("fort").GetComponent<ShootBall>().shootSwitch = false;

                failPop.transform.Find("no").GetComponent<Button>().onClick.AddListener(() =>
                {
                    Destroy(failPop);
                    Challenge.Instance.DestroyScene();
                    Challenge.Instance.challengeUI.SetActive(true);
                });


                int RemainChallenge = PlayerPrefs.GetInt("RemainChallenge", 3);
                // The key is challenge plus the level number, for example challenge5 for level 5.
                // A missing key reads as 0, which takes the first-attempt branch.
                int hasChallenged = PlayerPrefs.GetInt("challenge" + Challenge.Instance.curLv, 0);

                if (hasChallenged == 0) // 第一次挑战
                {
                    Destroy(failPop.transform.Find("ad").gameObject);
                    failPop.transform.Find("yes").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        Challenge.Instance.DoNullMask();

                        // The handler is added to MaskFinish before DoMask starts the transition,
                        // so it is already attached when the mask completes.
                        Challenge.Instance.MaskFinish += delegate ()
                        {
                            Destroy(failPop);
                            Challenge.Instance.DestroyScene();
                            Challenge.Instance.GenerateChallengeLv(Challenge.Instance.curLv);


                        };
                        Challenge.Instance.DoMask();


                    });
                }
                else
                {
                    Destroy(failPop.transform.Find("yes").gameObject);
                    // When no ad can be shown, the ad button stays visible but cannot be pressed.
                    if (!TTADManager.Instance.couldShow)
                    {
                        failPop.transform.Find("ad").GetComponent<Button>().interactable = false;
                    }
                    failPop.transform.Find("ad").GetComponent<Button>().onClick.AddListener(() =>
                    {
                        TTADManager.Instance.Ad_Show_Event("challenge");
                        TTADManager.Instance.Ad_Button_Click("challenge");
                        TTADManager.Instance.AutoShowReward();
                        TTADManager.Instance.CheckRewardEvent();

                        // The retry runs only after RewardFinish fires, so the popup stays on
                        // screen until the reward completes.
                        TTADManager.Instance.RewardFinish += delegate ()
                        {
                            TTADManager.Instance.Ad_View("challenge");

                            Challenge.Instance.DoNullMask();

                            Challenge.Instance.MaskFinish += delegate ()
                            {
                                Challenge.Instance.DestroyScene();
                                Destroy(failPop);
                                Challenge.Instance.GenerateChallengeLv(Challenge.Instance.curLv);
                            };
                            Challenge.Instance.DoMask();

                        };


                    });
                }


            }

        }


    }
}
