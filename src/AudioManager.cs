/*
 * Plays one-shot sound effects by name. PlayAudio clones a prefab that holds an AudioSource,
 * assigns the clip that matches the given name, plays it and destroys the clone three seconds
 * later. The most recent Awake sets the static Instance that other code calls through.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Prefab cloned for every sound; it must carry an AudioSource component, because PlayAudio
    /// reads it with GetComponent.
    /// </summary>
    public GameObject audioSource;

    public AudioClip clickAudio;
    public AudioClip openPiggyAudio;
    public AudioClip getPiggyAudio;
    public AudioClip mergeFortMaxAudio;
    public AudioClip mergeFortAudio;
    public AudioClip shootAudio;
    public AudioClip shootAudio2;
    public AudioClip speedUpAudio;
    public AudioClip speedUpAudio2;
    public AudioClip boomb;
    private static AudioManager instance;


    public static AudioManager Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 场景播放
    /// </summary>
    public GameObject PlayAudio(string name)
    {
        // A stored audioSwitch of 0 mutes all effects and returns null. A key that was never saved
        // counts as 1, so sound is on by default.
        int audioSwitch = PlayerPrefs.GetInt("audioSwitch", 1);
        if (audioSwitch == 0)
        {
            return null;
        }

        GameObject g = Instantiate(audioSource);
        AudioSource audioSc = g.GetComponent<AudioSource>();

        // Only shootAudio and boomb set a volume here; every other clip keeps the volume the
        // prefab already has.
        if (name == "clickAudio")
        {
            audioSc.clip = clickAudio;
        }

        else if (name == "openPiggyAudio")
        {
            audioSc.clip = openPiggyAudio;
        }

        else if (name == "getPiggyAudio")
        {
            audioSc.clip = getPiggyAudio;
        }
        else if (name == "mergeFortMaxAudio")
        {
            audioSc.clip = mergeFortMaxAudio;
        }
        else if (name == "mergeFortAudio")
        {
            audioSc.clip = mergeFortAudio;
        }
        else if (name == "shootAudio")
        {
            audioSc.clip = shootAudio;
            audioSc.volume = 0.4f;
        }
        else if (name == "speedUpAudio")
        {
            audioSc.clip = speedUpAudio;
        }
        else if (name == "speedUpAudio2")
        {
            audioSc.clip = speedUpAudio2;
        }
        else if (name == "shootAudio2")
        {
            audioSc.clip = shootAudio2;
        }
        else if (name == "boomb")
        {
            audioSc.clip = boomb;
            audioSc.volume = 2;
        }
        else
        {
            return null;
        }

        audioSc.Play();
        // The clone is removed after three seconds whatever the clip's length, so a longer clip
        // stops at that point.
        Destroy(g, 3f);
        return g;
    }
}
