/*
 * Plays the game background track. On start it stops the sound object's source, starts the shared
 * game source from silence if it is idle, and mutes it when sound is off. Each frame it then
 * raises that source's volume until it reaches full.
 */
using UnityEngine;

public class GameBGM : MonoBehaviour
{
    public static AudioSource Audio = null;
    public static bool isDontDestroy = false;
    private bool isOpeningFade = true;

    void Start()
    {
        AudioSource bgm = GameObject.Find("SoundObject").GetComponent<AudioSource>();
        bgm.volume = 0f;
        bgm.Stop();

        Audio = GameObject.Find("GameBGMObject").GetComponent<AudioSource>();
        if (!Audio.isPlaying)
        {
            Audio.Play();
            Audio.volume = 0f;
            if (!isDontDestroy)
            {
                DontDestroyOnLoad(this);
                isDontDestroy = true;
            }
        }
        Audio.mute = GlobalParams.isSound ? false : true;
    }

    void Update()
    {
        if (Audio && isOpeningFade)
        {
            if (Audio.volume < 1f)
            {
                // A step of 0.015 per frame takes about 67 frames to go from 0 to 1, so the fade's
                // length depends on the frame rate.
                Audio.volume = Audio.volume + 0.015f;
            }
            else
            {
                isOpeningFade = false;
            }
        }
    }
}
