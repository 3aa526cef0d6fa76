/*
 * The first instance to wake takes its AudioSource as the shared BGM, adds a second source for
 * taps and survives scene loads. Every Awake restarts a stopped BGM and mutes it from
 * GlobalParams.isSound. ButtonTapSound needs that first Awake, since SE is null before it.
 */
using UnityEngine;

/// <summary>
/// タイトルのSoundObjectに付くスクリプト
/// BGMのAudioSourceを持ち、シーンをまたいで残る。ボタンのタップ音も鳴らす
/// </summary>
public class TitleSoundObject : MonoBehaviour
{
    public static AudioSource Audio = null;
    public static bool isDontDestroy = false;
    private static AudioSource SE = null;

    void Awake()
    {
        if (!isDontDestroy)
        {
            Audio = GetComponent<AudioSource>();
            SE = gameObject.AddComponent<AudioSource>();
            DontDestroyOnLoad(this);
            isDontDestroy = true;
        }
        if (!Audio.isPlaying)
        {
            Audio.Play();
        }
        Audio.mute = GlobalParams.isSound ? false : true;
    }

    /// <summary>ボタンのタップ音を鳴らす</summary>
    public static void ButtonTapSound()
    {
        SE.mute = GlobalParams.isSound ? false : true;
        SE.PlayOneShot(Resources.Load("Sound/se_tap", typeof(AudioClip)) as AudioClip);
    }
}
