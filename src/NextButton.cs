/*
 * Hides the rectangle ad and loads the next scene. After a clear it advances the shared stage
 * number, and after a failure it replays the same stage.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;


public class NextButton : MonoBehaviour, ISelectHandler, IPointerUpHandler
{
    private bool isTransition = false;

    public void OnClick()
    {
        // Ignores repeat taps while the fade runs; this class never resets the flag.
        if(isTransition){return;}
        isTransition = true;

        if(GlobalParams.IsResultRectangleAdmob)
        {
            admob.resultRectangle.Hide();
        }
        else
        {
            ADGUnityRectSDK.hideADG();
        }

        if( ResultManager.IsClear )
        {
            // The pre-increment compares the new number: if StageNumber equals MaxStage, it
            // becomes MaxStage + 1 and the Difficult scene loads.
            if(++createBlock.StageNumber > StageSelectManager.MaxStage)
            {
                FadeManager.Instance.LoadScene("Difficult",0.4f);
            }
            else
            {
                FadeManager.Instance.LoadScene("game",0.4f);
            }
        }
        else
        {
            FadeManager.Instance.LoadScene("game",0.4f);
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        if(GlobalParams.isSound)
        {
            TitleSoundObject.ButtonTapSound();
        }
        this.transform.DOScale(new Vector3(1.3f,1.3f),0.025f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this.transform.DOScale(new Vector3(1.0f,1.0f),0.05f);
    }
}
