/*
 * One stage tile in the stage select grid. StageSelectManager calls Init after instantiating the
 * tile; Init stores the star count, stage number and unlock state and sets the lock, clear and
 * star images to match. While the stage is locked, clicks and the select/release scale tweens
 * return early. A click on an unlocked tile copies the stage and the manager's current level into
 * createBlock's static fields and fades to the game scene.
 */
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
            // An unlocked stage shows the clear mark only once it has at least one star.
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
		Texture2D texOff = Resources.Load("Textures/StageSelect/icon_star_off") as Texture2D;
		Texture2D texOn = Resources.Load("Textures/StageSelect/icon_star_on") as Texture2D;
		// Each Init call builds two new sprites from the loaded textures, with the pivot at the
		// bottom-left corner.
		Sprite spOff = Sprite.Create(texOff, new Rect(0, 0, texOff.width, texOff.height), Vector2.zero);
		Sprite spOn = Sprite.Create(texOn, new Rect(0, 0, texOn.width, texOn.height), Vector2.zero);
		star1.sprite = (star >= 1) ? spOn : spOff;
		star2.sprite = (star >= 2) ? spOn : spOff;
		star3.sprite = (star >= 3) ? spOn : spOff;

		// The label is the stage number plus the level's base offset, shown as two digits: stage 3
		// with base 0 shows 03, and stage 5 with base 20 shows 25. LevelNumber must be at least 1
		// for this index.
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

        // Pressing grows the tile to 2.6 and releasing returns it to 2.4, the scale PageUpdate
        // gives visible tiles.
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
