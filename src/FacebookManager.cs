/*
 * Initializes the Facebook SDK on Awake and logs an app activation whenever the SDK is ready or
 * the app resumes from pause. While the SDK hides Unity, timeScale is set to 0 to freeze the game,
 * and it is set back to 1 when the game is shown again.
 */
using UnityEngine;
using Facebook.Unity;
using UnityEngine.Events;
using UnityEngine.UI;

public class FacebookManager : MonoBehaviour
{
    void Awake()
    {
        if (!FB.IsInitialized)
            FB.Init(InitCallback, OnHideUnity);
        else
            FB.ActivateApp();
    }
    void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
            Debug.Log("Initialize the Facebook SDK");

        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }

    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                // If the app resumes before initialization has finished, Init is called again and
                // the activation is logged once it completes.
                FB.Init(() =>
                {
                    FB.ActivateApp();
                }, null);
            }

        }
    }



}
