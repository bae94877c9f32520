/*
 * Holds the sound manager that other scripts reach through soundManager and plays clips by Audio
 * number; sound effects are skipped while playSound is off.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager soundManager;
    public bool playSound = true;

    [SerializeField] private AudioSource bgmSource;
    [SerializeField] private AudioSource seSource;
    [SerializeField] private AudioClip[] clips; // Audio の番号順

    void Awake()
    {
        soundManager = this;
    }

    void Start()
    {
        BGMPlay(playSound);
    }

    public void SEPlay(int num)
    {
        if (playSound)
        {
            seSource.PlayOneShot(clips[num]);
        }
    }

    public void BGMPlay(bool play)
    {
        if (play)
        {
            // The BGM is always the BgmGame clip, set to loop.
            bgmSource.clip = clips[(int)Audio.BgmGame];
            bgmSource.loop = true;
            bgmSource.Play();
        }
        else
        {
            bgmSource.Stop();
        }
    }
}
