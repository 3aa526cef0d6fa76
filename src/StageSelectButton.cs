/*
 * Back, next and previous controls of the stage select screen. Back plays the tap sound itself and
 * loads Difficult. Next and previous call the scene's StageSelectManager, which plays the sound
 * and ignores paging at either end or during a scroll.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

public class StageSelectButton : MonoBehaviour, ISelectHandler, IPointerUpHandler
{
    public void BackButtonClick()
    {
        if (GlobalParams.isSound)
        {
            TitleSoundObject.ButtonTapSound();
        }

        SceneManager.LoadScene("Difficult");
    }

    public void NextButtonClick()
	{
		GameObject.Find("StageSelectManager").GetComponent<StageSelectManager>().NextButton();
	}

	public void PreviousButtonClick()
	{
		GameObject.Find("StageSelectManager").GetComponent<StageSelectManager>().PreviousButton ();
	}

    public void OnSelect(BaseEventData eventData)
    {
        this.transform.DOScale(new Vector3(1.2f, 1.2f), 0.025f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this.transform.DOScale(new Vector3(1f, 1f), 0.05f);
    }
}
