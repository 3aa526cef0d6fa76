/*
 * Toggles game sound. Each click flips GlobalParams.isSound, saves it as 1 or 0 under MUTE_KEY,
 * swaps the button sprite to match, and mutes or unmutes the AudioSource on the object named
 * SoundObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class SoundButton : MonoBehaviour, ISelectHandler, IPointerUpHandler
{

    // Use this for initialization
    void Start()
    {
        SetButtonImage();
    }

    public void OnClick()
    {
        GlobalParams.isSound = !GlobalParams.isSound;

        int val = GlobalParams.isSound ? 1 : 0;
        PlayerPrefs.SetInt(GlobalParams.MUTE_KEY, val);

        SetButtonImage();

        // The tap sound plays only after the flag has been turned on, so switching sound off is
        // silent.
        if (GlobalParams.isSound)
        {
            TitleSoundObject.ButtonTapSound();
            GameObject.Find("SoundObject").GetComponent<AudioSource>().mute = false;
        }
        else {
            GameObject.Find("SoundObject").GetComponent<AudioSource>().mute = true;
        }
    }

    void SetButtonImage()
    {
        string imgName = GlobalParams.isSound ? "Textures/Title/btn_sound_on" : "Textures/Title/btn_sound_off";
        Sprite sprite = Resources.Load<Sprite>(imgName);

        // The sprite is set on the first object named SoundButton, which need not be this
        // component's own object.
        Button button = GameObject.Find("SoundButton").GetComponent<Button>();
        button.GetComponent<Image>().sprite = sprite;
    }

    public void OnSelect(BaseEventData eventData)
    {
        this.transform.DOScale(new Vector3(1.3f, 1.3f), 0.025f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this.transform.DOScale(new Vector3(1f, 1f), 0.05f);
    }
}
