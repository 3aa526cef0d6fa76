/*
 * Builds and pages the stage select grid for the chosen level. Start reads that level's rows from
 * SplashManager.CsvDatas with each saved star count and creates one StageButton per stage, in
 * pages of 20 spaced 640 apart under baseObject. It then jumps to the first page that holds an
 * unstarred stage. Paging moves baseObject; PageUpdate scales the current page's tiles to 2.4, and
 * SelectButtonHide shrinks the rest to 0 once a scroll ends. Update fades the shared music in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class StageSelectManager : MonoBehaviour {

	public GameObject baseObject;
	private int currentPage = 1;
	private int maxPage;
	private bool isScroll;
	public static int LevelNumber = 0;
	public static int MaxStage = 0;

	private List<int> stars = new List<int>();

    AudioSource Audio;

	public GameObject StageButton;

    public Camera mainCamera;

    [SerializeField]
    UnityEngine.UI.CanvasScaler canvasScaler;

	void Awake(){
		if (GlobalParams.IsIphoneX()) {
			mainCamera.orthographicSize = 6f;
			canvasScaler.matchWidthOrHeight = 0;
		}
	}

	// Use this for initialization
	void Start () {
		// Reset here because the field is static and StageDataRead counts up from it.
		MaxStage = 0;
		StageDataRead ();

		GameObject canvas = GameObject.Find ("Canvas");
		// Integer division gives whole pages: 45 stages → 44 / 20 + 1 = 3, and 0 stages still → 1,
		// because −1 / 20 truncates to 0.
		maxPage = (MaxStage - 1) / 20 + 1;
		int releaseCount = 0;
		for (int i = 0; i < MaxStage; i++) {
			if (stars [i] > 0) {
				releaseCount = i + 1;
			}
		}
		// Stages are unlocked up to the last starred one plus three: a star on stage 7 opens 1–10,
		// and with no stars only 1–3 are open.
		releaseCount += 3;
		int defaultPage = -1;
		for (int i = 0; i < maxPage; i++) {
			int max = (MaxStage - i * 20 < 20) ? MaxStage - i * 20 : 20;
			for (int j = 0; j < max; j++) {

				float[] cols = { -1446f, -1290f, -1137f, -986f };
				float[] rows = { 287f, 139f, -12f, -163f, -313f };

				// Each page has four columns and five rows. Tile j sits at column j % 4 and row j
				// / 4, shifted 640 per page, so tile 9 on page index 1 lands at (−1290 + 640,
				// −12).
				Vector3 position = new Vector3 (cols [j % 4] + i * 640, rows [j / 4]);
				GameObject button = Instantiate (StageButton,
					                    position,
					                    Quaternion.identity, baseObject.transform);   

				button.GetComponent<CanvasRenderer>().SetAlpha(1f);

				button.transform.localPosition = position;
				int num = i * 20 + j;
				bool isRelease = (num < releaseCount) ? true : false;
				if(GlobalParams.isDebug)
				{
					isRelease = true;
				}
				button.GetComponent<StageButton>().Init (stars [num], num+1, isRelease);
				// PageUpdate and SelectButtonHide find tiles later by these names, so the names
				// must stay unique in the scene.
				button.name = "button" + (num + 1);

				if (defaultPage == -1 && stars [num] == 0) {
					defaultPage = i + 1;
				}
			}
		}

		if (defaultPage == -1) {
			defaultPage = 1;
		}

		GameObject input = (GameObject)Resources.Load ("Prefabs/StageButton");
		input = Instantiate (input, baseObject.transform);
		input.GetComponent <CanvasRenderer>().SetAlpha(0f);
		input.GetComponent<Transform> ().localScale = new Vector3(0,0);
		// Init(0, 0) leaves this extra zero-scale, transparent tile locked, so its click and tween
		// handlers return early.
		input.GetComponent<StageButton>().Init(0,0);

		PageUpdate ();
		SelectButtonHide ();
		// SelectButtonHide runs while page 1 is current, so it shrinks tiles on later pages;
		// JumpPage then grows the default page.
		JumpPage (defaultPage);

		if (maxPage == 1) {
			GameObject.Find("StageNextButton").GetComponent<CanvasRenderer>().SetAlpha(0f);
			GameObject.Find ("Canvas/StageNumberText").GetComponent<CanvasRenderer> ().SetAlpha (0f);
		}

		GameObject gameObj = GameObject.Find("GameBGMObject");

		if (gameObj) {
			AudioSource gameAudio = gameObj.GetComponent<AudioSource>();
			gameAudio.volume = 0;
			gameAudio.Stop();
		}

		Audio = GameObject.Find("SoundObject").GetComponent<AudioSource>();
		// The music starts silent only if it was not already playing. Update then raises the
		// volume by 0.015 a frame up to 1, about 67 frames.
		if (!Audio.isPlaying)
		{
			Audio.Play();
			Audio.volume = 0;
		}
	}

	private void StageDataRead(){

		for (int i = 0; i < SplashManager.CsvDatas.Count; i++) {
			if (SplashManager.CsvDatas [i].Length > 1) {
				if (SplashManager.CsvDatas [i] [0] == "Level")continue;

				int level = int.Parse (SplashManager.CsvDatas [i] [0]);
				
				if (level == LevelNumber) {
					int stageNo = int.Parse (SplashManager.CsvDatas [i] [1]);
					// Stars come from keys such as LEVEL_2_5_KEY for level 2, stage 5, and default
					// to 0. The list follows CSV row order, which is the order the tiles are
					// numbered in.
					stars.Add (PlayerPrefs.GetInt ("LEVEL_" + level + "_" + stageNo + "_KEY", 0));
					MaxStage++;
				}
			}
		}
	}

	public void NextButton(){
		// isScroll blocks another page turn until the 0.3 s tween's OnComplete clears it.
		if (currentPage >= maxPage || isScroll)return;

        if (GlobalParams.isSound)
        {
            TitleSoundObject.ButtonTapSound();
        }

        Transform baseTrans = baseObject.GetComponent<Transform> ();
		baseTrans.DOLocalMoveX (baseTrans.localPosition.x - 640, 0.3f).OnComplete (ScrollComplete);
		isScroll = true;
		currentPage ++;
		PageUpdate ();

		GameObject.Find("StageBackButton").GetComponent<CanvasRenderer>().SetAlpha(1f);

		if (currentPage >= maxPage) {
			GameObject.Find("StageNextButton").GetComponent<CanvasRenderer>().SetAlpha(0f);
		}
	}

	public void PreviousButton(){
		if (currentPage <= 1 || isScroll)return;

        if (GlobalParams.isSound)
        {
            TitleSoundObject.ButtonTapSound();
        }

        Transform baseTrans = baseObject.GetComponent<Transform> ();
		baseTrans.DOLocalMoveX (baseTrans.localPosition.x + 640, 0.3f).OnComplete (ScrollComplete);
		isScroll = true;
		currentPage --;
		PageUpdate ();

		GameObject.Find("StageNextButton").GetComponent<CanvasRenderer>().SetAlpha(1f);

		if (currentPage <= 1) {
			GameObject.Find("StageBackButton").GetComponent<CanvasRenderer>().SetAlpha(0f);
		}
	}

	void JumpPage(int page){
		
		Transform baseTrans = baseObject.GetComponent<Transform> ();
		// Moves instantly by 640 per page of difference, so going from page 1 to page 3 shifts by
		// −1280.
		baseTrans.localPosition = new Vector3 (baseTrans.localPosition.x - 640 * (page - currentPage), baseTrans.localPosition.y);
		currentPage = page;
		PageUpdate ();

		if (currentPage >= maxPage) {
			GameObject.Find("StageNextButton").GetComponent<CanvasRenderer>().SetAlpha(0f);
		}
		
		if (currentPage <= 1) {
			GameObject.Find("StageBackButton").GetComponent<CanvasRenderer>().SetAlpha(0f);
		}
	}

	void ScrollComplete(){
		isScroll = false;
		SelectButtonHide ();
	}

	void SelectButtonHide(){
	
		for (int i = 1; i <= MaxStage; i++) {
			// Skips the stage numbers on the current page, which are 21 to 40 on page 2.
			if (i > (currentPage - 1) * 20 && i <= currentPage * 20)continue;

			string name = "button" + i;
			var obj = GameObject.Find (name);
			if (obj) {
				obj.GetComponent<Transform> ().localScale = new Vector3 (0, 0);
			}
		}
	}

	void PageUpdate(){
		Text text = GameObject.Find ("Canvas/StageNumberText").GetComponent<Text> ();
		text.text = currentPage + " / " + maxPage;
		for (int i = 1; i <= 20; i++) {
			string name = "button" + ((currentPage - 1) * 20 + i);
			var obj = GameObject.Find (name);
			if (obj) {
				obj.GetComponent<Transform> ().localScale = new Vector3 (2.4f, 2.4f);
			}
		}
	}

	// Update is called once per frame
	void Update () {
		if (Audio && Audio.volume < 1)
		{
			Audio.volume += 0.015f;
		}
	}
}
