using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class StageButton : MonoBehaviour, ISelectHandler ,IPointerUpHandler {

	public int star;
	public int stageNumber = 1;
	
    public bool isStageRelease;

	public void OnClick()
	{
        if (!isStageRelease)
        {
            return;
        }

        createBlock.StageNumber = stageNumber;
		createBlock.StageLevel = StageSelectManager.LevelNumber;
        FadeManager.Instance.LoadScene("game", 0.5f);
    }

	public void Init(int star, int stageNumber, bool isRelease = false)
	{
		this.star = star;
		this.stageNumber = stageNumber;
        this.isStageRelease = isRelease;

		if(isRelease)
        {
            this.transform.Find("LockImage").GetComponent<Image>().enabled = false;
            this.transform.Find("IconLockImage").GetComponent<Image>().enabled = false;
            this.transform.Find("ClearImage").GetComponent<Image>().enabled = (star >= 1) ? true : false;
        }
        else
        {
            this.transform.Find("LockImage").GetComponent<Image>().enabled = true;
            this.transform.Find("IconLockImage").GetComponent<Image>().enabled = true;
            this.transform.Find("ClearImage").GetComponent<Image>().enabled = false;
        }
		
		Image star1 = this.transform.Find("Star1").GetComponent<Image>();
		Image star2 = this.transform.Find("Star2").GetComponent<Image>();
		Image star3 = this.transform.Find("Star3").GetComponent<Image>();
		Texture2D tex1 = Resources.Load("Textures/StageSelect/icon_star_off") as Texture2D;
		Texture2D tex2 = Resources.Load("Textures/StageSelect/icon_star_on") as Texture2D;
		Sprite sp1 = Sprite.Create(tex1, new Rect(0, 0, tex1.width, tex1.height), Vector2.zero);
		Sprite sp2 = Sprite.Create(tex2, new Rect(0, 0, tex2.width, tex2.height), Vector2.zero);
		star1.sprite = (star >= 1) ? sp2 : sp1;
		star2.sprite = (star >= 2) ? sp2 : sp1;
		star3.sprite = (star >= 3) ? sp2 : sp1;

		this.transform.Find ("StageNumberText").GetComponent<Text> ().text = 
			(stageNumber + GlobalParams.BaseStageNum[StageSelectManager.LevelNumber - 1]).ToString ("00");
	}

    public void OnSelect(BaseEventData eventData)
    {
        if (!isStageRelease)
        {
            return;
        }

        if (GlobalParams.isSound)
        {
            TitleSoundObject.ButtonTapSound();
        }

        this.transform.DOScale(new Vector3(2.6f, 2.6f), 0.025f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!isStageRelease)
        {
            return;
        }

        this.transform.DOScale(new Vector3(2.4f, 2.4f), 0.05f);
    }
}
