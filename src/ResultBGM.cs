/*
 * Switches to the result music on a clear. Start stops the scene's SoundObject audio and starts
 * the ResultBGM source at zero volume, and Update fades it in. The static flag applies
 * DontDestroyOnLoad only once per run.
 */
using UnityEngine;

public class ResultBGM : MonoBehaviour
{
    public static AudioSource Audio = null;	 // リザルトBGMを鳴らすAudioSource

    public static bool isDontDestroy = false;

    void Start()
    {
         // AudioSource コンポーネントを取得し、変数に格納
        AudioSource bgm =  GameObject.Find("SoundObject").GetComponent<AudioSource>();
        bgm.volume = 0.0f;
        bgm.Stop();
        Audio = GameObject.Find("ResultBGM").GetComponent<AudioSource>();
        if(!Audio.isPlaying && ResultManager.IsClear)
        {
            Audio.Play();
            Audio.volume = 0.0f;
            if(!isDontDestroy)
            {
                DontDestroyOnLoad(this);
                isDontDestroy = true;
            }
        }
        Audio.mute = !GlobalParams.isSound;
    }

    // Update is called once per frame
    void Update()
    {
        if(Audio != null && Audio.volume < 1.0f)
        {
           // Adding 0.05 per frame takes the volume from zero to full in 20 frames.
           Audio.volume += 0.05f;
        }
    }
}
