/*
 * Opens stage select at this button's level when clicked. Levels 4 to 7 open only if their release
 * key holds a nonzero PlayerPrefs value; levels 1 to 3 map to an empty key and always open. The
 * level goes to StageSelectManager.LevelNumber before the scene loads. Selecting the button plays
 * the tap sound when sound is on and grows it to 1.3, and releasing shrinks it back to 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using DG.Tweening;

/// <summary>
/// 難易度選択のボタン。解放されているレベルのステージ選択を開く
/// </summary>
public class DifficultButton : MonoBehaviour, ISelectHandler, IPointerUpHandler
{
    public int level = 1;

    public void OnClick()
    {
        string key = ConvertLevelReleaseToString(level);
        if (key != string.Empty && PlayerPrefs.GetInt(key, 0) == 0)
        {
            return;
        }

        StageSelectManager.LevelNumber = level;
        SceneManager.LoadScene("StageSelect");
    }

    // レベル4から7は解放キーが必要
    private string ConvertLevelReleaseToString(int level)
    {
        switch (level)
        {
            case 4:
                return GlobalParams.SUPER_RELEASE_KEY;
            case 5:
                return GlobalParams.SPECIAL_RELEASE_KEY;
            case 6:
                return GlobalParams.GOD_RELEASE_KEY;
            case 7:
                return GlobalParams.ULTIMATE_RELEASE_KEY;
        }
        return string.Empty;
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
