/*
 * A title-screen button that opens the leaderboard on click, grows to 1.3 scale with a tap sound
 * when selected, and eases back to 1 on pointer release. Start switches off its Image and Button,
 * so it is neither drawn nor clickable.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class GameCenterButton : MonoBehaviour, ISelectHandler, IPointerUpHandler {

    // Use this for initialization
    void Start () {
            this.GetComponent<Image>().enabled = false;
            this.GetComponent<Button>().enabled = false;
    }

    public void OnClick()
    {
             RankingUtility.ShowLeaderboardUI();
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (GlobalParams.isSound)
        {
            TitleSoundObject.ButtonTapSound();
        }

        this.transform.DOScale(new Vector3(1.3f, 1.3f), 0.025f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this.transform.DOScale(new Vector3(1f, 1f), 0.05f);
    }
}
