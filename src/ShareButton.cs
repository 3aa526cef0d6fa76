/*
 * Shares the player's progress through SocialConnector. A cleared result posts the message with
 * ResultManager.ScreenShot attached as PNG bytes, and a failed one posts text only. ScreenShot
 * must be set before a clear is shared. The raw CurrentStage is reported, without the level offset
 * the result label adds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using SocialConnector;

public class ShareButton : MonoBehaviour, ISelectHandler, IPointerUpHandler
{
    public void OnClick()
    {
        var stageNum = ResultManager.CurrentStage;
        if(ResultManager.IsClear)
        {
            var texture = ResultManager.ScreenShot;
            var bytes = texture.EncodeToPNG();
            SocialConnector.SocialConnector.Share(
                "STAGE" + stageNum + "までクリア！この積み木アプリ楽しすぎ！ #ツミキツム 【ios】 https://itunes.apple.com/jp/app/idYOUR_IOS_APP_ID 【Android】 http://play.google.com/store/apps/details?id=com.example.tsumiki",
                string.Empty, bytes, bytes.Length
            );
        }
        else
        {
            // A failed stage was not cleared, so failing stage 7 reports "STAGE6".
            stageNum--;
            SocialConnector.SocialConnector.Share(
                "STAGE" + stageNum + "までクリア！この積み木アプリ楽しすぎ！ #ツミキツム 【ios】 https://itunes.apple.com/jp/app/idYOUR_IOS_APP_ID 【Android】 http://play.google.com/store/apps/details?id=com.example.tsumiki"
            );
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
