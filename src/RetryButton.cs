/*
 * Retry button for the game scene. Selecting it plays a tap sound and enlarges it, and releasing
 * the pointer shrinks it back. A click reloads the game scene unless the stage is cleared, failed
 * or showing the ad rectangle, and it marks the game over first so later clicks and
 * createBlock.GameOver do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using DG.Tweening;

public class RetryButton : MonoBehaviour, ISelectHandler, IPointerUpHandler
{
    public void OnClick()
    {
        createBlock createBlockObject = GameObject.Find("createBlock").GetComponent<createBlock>();
        if (createBlockObject.isClear || createBlockObject.isGameOver || createBlockObject.isRectangle) return;
        createBlockObject.isGameOver = true;
        FadeManager.Instance.LoadScene("game", 0.2f);
    }

    public void OnSelect(BaseEventData eventData)
    {
        createBlock createBlockObject = GameObject.Find("createBlock").GetComponent<createBlock>();
        if (createBlockObject.isClear || createBlockObject.isGameOver || createBlockObject.isRectangle) return;
        if (GlobalParams.isSound)
        {
            TitleSoundObject.ButtonTapSound();
        }
        transform.DOScale(new Vector3(1.3f, 1.3f), 0.025f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        transform.DOScale(new Vector3(1f, 1f), 0.05f);
    }
}
