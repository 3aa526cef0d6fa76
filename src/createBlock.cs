/*
 * Runs one puzzle stage. Start finds the stage row in SplashManager.CsvDatas, which must already
 * hold the CSV rows, spawns control and foundation blocks from Resources prefabs, and fills the
 * header. Update passes touch phases to the control block under the finger and advances the timer,
 * while a coroutine removes stars at two time limits. Each BlockCountCheck call counts one control
 * block down; at zero it plays the clear animation, captures a screenshot, shows the popup, saves
 * the best stars and may show an ad before moving to Result. isClear, isGameOver and isRectangle
 * gate retry, game over and leaving the popup.
 */
using LitJson;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using System;

public class createBlock : MonoBehaviour
{
    /// <summary>
    /// Static, so the values survive scene reloads; StageLevel also indexes BaseStageNum as
    /// StageLevel - 1, so it must lie from 1 to 7.
    /// </summary>
    public static int StageNumber = 1; //デバッグ用に1に設定したが本来はtitleから1をわたすべき
    public static int StageLevel = 1; //同上
    /// <summary>
    /// isClear turns true 2.9 s after the last block; isGameOver is set by GameOver or RetryButton;
    /// isRectangle is set while the ad rectangle is due. Any of them being true blocks retry and
    /// GameOver.
    /// </summary>
    public bool isClear = false;
    public bool isGameOver = false;
    public bool isRectangle = false;
    /// <summary>
    /// Starts at 3 and loses one per StarDelete; only two deletions are scheduled, so it ends at 1
    /// or more.
    /// </summary>
    int starCount = 3;
    /// <summary>
    /// Static, so it counts clears across scene reloads and goes back to 0 each time the ad is
    /// shown.
    /// </summary>
    static int RectangleCount = 0;
    private string[] stageData;
    /// <summary>
    /// Counts only spawned control blocks whose prefab has a blockobject component; reaching 0 in
    /// BlockCountCheck means the stage is cleared.
    /// </summary>
    int controlBlocks = 0;
    Text timerText;
    float timeElapsed = 0f;
    bool isTimerStart = false;
    /// <summary>
    /// Set when the clear popup appears, and it enables tap-to-continue in Update.
    /// </summary>
    bool isResultDisp = false;
    blockobject touchBlock = null;
    Texture2D captureImage;

    public AudioClip SoundTimer;
    public AudioClip SoundStar;
    public Camera mainCamera;
    /// <summary>
    /// Static, so the first-time setup of ADGUnityGameRectSDK happens once per run, not once per
    /// stage.
    /// </summary>
    static bool isAndroidADGInitFinished = false;
    [SerializeField] CanvasScaler canvasScaler;
    AudioSource Audio;
    static TweenCallback cb;

    public void CsvRead()
    {
        TextAsset csvFile = Resources.Load("csv/stagedata") as TextAsset; //csvをアサイン
        StringReader reader = new StringReader(csvFile.text);

        while (reader.Peek() > -1)
        {
            string line = reader.ReadLine();
            // Empty fields are dropped by the split, so a blank cell shifts all later columns
            // left; calling this twice appends the rows again.
            SplashManager.CsvDatas.Add(line.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }
    }

    private void StageDataRead()
    {
        for (int i = 0; i < SplashManager.CsvDatas.Count; i++)
        {
            // A row matches when column 0 equals the level and column 1 the stage, as text. For
            // level 2 stage 5 that is a row starting "2,5,". The first match wins, and with no
            // match stageData stays null.
            if (SplashManager.CsvDatas[i].Length > 1
                    && SplashManager.CsvDatas[i][0] == StageLevel.ToString() && SplashManager.CsvDatas[i][1] == StageNumber.ToString())
            {
                stageData = SplashManager.CsvDatas[i];
                break;
            }
        }
    }

    private void initStageNumber(int number)
    {
        GameObject ui_obj = GameObject.Find("StageNumberText");
        Text text = ui_obj.GetComponent<Text>();
        // The shown number adds the level's base to the stage number. Stage 3 with BaseStageNum[1]
        // = 50 at level 2 would show "STAGE53".
        text.text = "STAGE" + (number + GlobalParams.BaseStageNum[StageLevel - 1]).ToString();
    }

    private void initTimer()
    {
        GameObject ui_obj = GameObject.Find("TimerText");
        timerText = ui_obj.GetComponent<Text>();
        timerText.text = "0.0s";
    }

    void Awake()
    {
        if (GlobalParams.IsIphoneX())
        {
            // On the screen size matched by IsIphoneX the camera view is set to 6 and the canvas
            // scales by width only.
            mainCamera.orthographicSize = 6.0f;
            canvasScaler.matchWidthOrHeight = 0.0f;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Makes sure the title track is playing and sets it to 0.8 for play; BlockCountCheck and
        // dispClearScreen lower it later.
        if (!TitleSoundObject.Audio.isPlaying) TitleSoundObject.Audio.Play();
        TitleSoundObject.Audio.volume = 0.8f;

        // A result track may still be playing from the result scene, so it is silenced and
        // stopped.
        GameObject bgmObj = GameObject.Find("ResultBGM");
        if (bgmObj)
        {
            bgmObj.GetComponent<AudioSource>().volume = 0.0f;
            bgmObj.GetComponent<AudioSource>().Stop();
        }

        // The setup below must come after StageDataRead, because every step indexes stageData.
        this.isClear = false;
        this.isGameOver = false;
        this.isRectangle = false;


        // 読み込んだCSVを参照して、StageDataListにステージ情報を格納する
        StageDataRead();

        // コントロールブロックを作る
        createControlBlock();
        // 土台のブロック
        createFoundationBlock();
        // StageNumberを設定して表示する
        initStageNumber(int.Parse(stageData[1]));
        initTimer();

        // Lets the result scene know which stage and level were played.
        ResultManager.CurrentStage = StageNumber;
        ResultManager.CurrentLevel = StageLevel;
        // This object's own source plays the timer and star sound effects, so it follows the sound
        // setting too.
        Audio = GetComponent<AudioSource>();

        if(!GlobalParams.isSound) Audio.mute = true;
    }

    // ひとまず8つ作る。ないレベルは0番にMissingとして描画用
    void createControlBlock()
    {
        for (int i = 0; i < 8; i++)
        {
            // Columns 11 to 18 hold up to eight control block ids, and a short row stops the loop
            // early; a row of 14 fields gives slots 0 to 2.
            if (this.stageData.Length < 12 + i) break;
            int controlBlockNumber = int.Parse(stageData[11 + i]);
            if (controlBlockNumber != 0)
            {
                GameObject blockObj = Resources.Load("blocks/" + controlBlockNumber.ToString()) as GameObject;
                blockobject block = blockObj.GetComponent<blockobject>();
                if (block != null)
                {
                    // Initialised on the loaded prefab's component, before Instantiate, with the
                    // slot index and id.
                    block.controlBlockInit(i, controlBlockNumber);
                    controlBlocks++;
                }
                GameObject.Instantiate(blockObj);
            }
            else
            {
                // Id 0 means the slot is empty, so both rotate icons of that slot are hidden.
                GameObject.Find("icon_roll_" + i + "_normal").SetActive(false);
                GameObject.Find("icon_roll_" + i + "_mirror").SetActive(false);
            }
        }
    }

    void createFoundationBlock()
    {
        for (int i = 0; i < 3; i++)
        {
            // Columns 2 to 10 form three triples of block id, x and y; foundationBlockInit takes
            // them as (y, x).
            if (this.stageData.Length < 3 + i * 3) break;
            int blockNumber = int.Parse(stageData[2 + i * 3]);
            int x = int.Parse(stageData[3 + i * 3]);
            int y = int.Parse(stageData[4 + i * 3]);
            if (blockNumber != 0)
            {
                GameObject blockObj = Resources.Load("blocks/" + blockNumber.ToString()) as GameObject;
                blockobject block = blockObj.GetComponent<blockobject>();
                if (block != null)
                {
                    block.foundationBlockInit(y, x);
                }
                GameObject.Instantiate(blockObj);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // クリア画面でのクリック処理だけが知りたい
        if (Input.GetMouseButtonDown(0) && isResultDisp && !isRectangle)
        {
            TransisitonClearResult();
        }

        GodPhase phase = GodTouch.GetPhase();

        // 何かしらの画面をタッチしたらタイマー開始
        if (phase == GodPhase.Began)
        {
            // タッチでブロックの操作を始めたら計測開始
            Vector3 touchPos = Camera.main.ScreenToWorldPoint(GodTouch.GetPosition());
            this.touchBlock = BlockTouchCheck(touchPos);
            if (this.touchBlock)
            {
                this.touchBlock.OnTouchDown();
                // Runs on every touch that lands on a block, but TimerStart does nothing once the
                // timer is running.
                StartCoroutine("TimerStart");
            }
        }
        else if (phase == GodPhase.Moved)
        {
            if (this.touchBlock) this.touchBlock.OnTouchDrag();
        }
        else if (phase == GodPhase.Ended)
        {
            if (this.touchBlock) this.touchBlock.OnTouchUp();
        }

        if (isTimerStart == false) return;

        this.timeElapsed += Time.deltaTime;
        timerTextUpdate();
    }

    void timerTextUpdate()
    {
        // m is whole minutes and s the seconds left with the fraction. For 75.34 s, m is 1 and s
        // is 15.34, which shows "1m 15.3s".
        int m = (int)this.timeElapsed / 60;
        float s = this.timeElapsed - ((int)this.timeElapsed / 60) * 60;
        if (m > 0)
        {
            timerText.text = m.ToString() + "m " + s.ToString("F1") + "s";
        }
        else
        {
            timerText.text = s.ToString("F1") + "s";
        }
    }

    public IEnumerator TimerStart()
    {
        if (isTimerStart == false)
        {
            this.isTimerStart = true;
            this.isClear = false;
            // Columns 19 and 20 are star limits in seconds from the first touch. With 10 and 20,
            // star 3 goes at 10 s and star 2 at 20 s, because the second wait is the difference.
            float timer1 = float.Parse(this.stageData[19]);
            float timer2 = float.Parse(this.stageData[20]);
            yield return new WaitForSeconds(timer1);
            StarDelete("StarImage3");
            yield return new WaitForSeconds(timer2 - timer1);
            StarDelete("StarImage2");
        }
    }

    //星の表示・非表示
    private void StarDelete(string objectName)
    {
        // The coroutine keeps running after a clear, so this check stops stars from being lost
        // once the timer has stopped.
        if (!isTimerStart) return;
        starCount--;
        RectTransform star = GameObject.Find(objectName).GetComponent<RectTransform>();
        Sequence seq = DOTween.Sequence();
        seq.Append(star.DOScale(new Vector3(1.7f, 1.7f), 0.3f));
        seq.Append(star.DOScale(new Vector3(0f, 0f), 1.0f));
        seq.Play();
    }

    public void BlockCountCheck()
    {
        // Each call stands for one control block used up; every nonzero result returns early.
        controlBlocks--;
        if (controlBlocks != 0) return;

        //クリア
        isTimerStart = false;
        // Turns the title track down while the clear sounds play.
        TitleSoundObject.Audio.volume = 0.35f;
        Audio.PlayOneShot(SoundTimer);

        // The capture waits for the end of this frame; dispClearScreen uses captureImage later,
        // when the hand sequence ends.
        StartCoroutine("LoadScreenshot");

        GameObject.Find("timer").GetComponent<SpriteRenderer>().enabled = true;
        GameObject.Find("timer_center").GetComponent<SpriteRenderer>().enabled = true;
        GameObject.Find("timer_hand").GetComponent<SpriteRenderer>().enabled = true;

        Transform indicator = GameObject.Find("timer").GetComponent<Transform>();
        Transform indicator_hand = GameObject.Find("timer_hand").GetComponent<Transform>();

        // The clock sprite pulses between 1.2 and 1.0 scale, with pauses between the pulses,
        // alongside the hand animation.
        Sequence indicator_seq = DOTween.Sequence();
        Vector3 scaleP = new Vector3(1.2f, 1.2f);
        Vector3 scaleN = new Vector3(1.0f, 1.0f);
        indicator_seq.Append(indicator.DOScale(scaleP, 0.1f));
        indicator_seq.Append(indicator.DOScale(scaleN, 0.1f));
        indicator_seq.Append(
            indicator.DOScale(scaleP, 0.1f).SetDelay(0.75f));
        indicator_seq.Append(indicator.DOScale(scaleN, 0.1f));
        indicator_seq.Append(
            indicator.DOScale(scaleP, 0.1f).SetDelay(0.75f));
        indicator_seq.Append(indicator.DOScale(scaleN, 0.1f));
        indicator_seq.Append(
            indicator.DOScale(scaleP, 0.1f).SetDelay(0.9f));
        indicator_seq.Append(indicator.DOScale(scaleN, 0.1f));
        indicator_seq.Append(indicator.DOScale(scaleP, 0.1f));
        indicator_seq.Append(indicator.DOScale(scaleN, 0.1f));
        indicator_seq.Play();

        // The hand turns for 1.5 s and then another 1.5 s, then wobbles in five 0.1 s steps, 3.5 s
        // in all, before the popup opens.
        Sequence indicator_hand_seq = DOTween.Sequence();
        indicator_hand_seq.Append(
            indicator_hand.DORotate(new Vector3(1.0f, 1.0f, -180.0f), 1.5f)
            .SetEase(Ease.Linear));
        indicator_hand_seq.Append(
            indicator_hand.DORotate(new Vector3(1.0f, 1.0f, -359.0f), 1.5f)
            .SetEase(Ease.Linear));
        indicator_hand_seq.Append(
            indicator_hand.DORotate(new Vector3(1.0f, 1.0f, 15.0f), 0.1f)
            .SetEase(Ease.Linear));
        indicator_hand_seq.Append(
            indicator_hand.DORotate(new Vector3(1.0f, 1.0f, -10.0f), 0.1f)
            .SetEase(Ease.Linear));
        indicator_hand_seq.Append(
            indicator_hand.DORotate(new Vector3(1.0f, 1.0f, 10.0f), 0.1f)
            .SetEase(Ease.Linear));
        indicator_hand_seq.Append(
            indicator_hand.DORotate(new Vector3(1.0f, 1.0f, 0.0f), 0.1f)
            .SetEase(Ease.Linear));
        indicator_hand_seq.Append(indicator_hand.DORotate(new Vector3(1.0f, 1.0f, 0.0f), 0.1f));
        indicator_hand_seq.OnComplete(
            delegate
            {
                dispClearScreen();
            }
        );
        indicator_hand_seq.Play();

        // Ignores timeScale, so retry and GameOver are blocked from 2.9 s on, just before the
        // popup appears.
        DOVirtual.DelayedCall(2.9f, delegate { this.isClear = true; }, true);
    }

    void dispClearScreen()
    {
        isResultDisp = true;
        SpriteRenderer star3 = GameObject.Find("icon_star_off_3").GetComponent<SpriteRenderer>();
        SpriteRenderer star2 = GameObject.Find("icon_star_off_2").GetComponent<SpriteRenderer>();
        SpriteRenderer star1 = GameObject.Find("icon_star_off_1").GetComponent<SpriteRenderer>();
        Transform starOn3 = GameObject.Find("icon_star_on_3").GetComponent<Transform>();
        Transform starOn2 = GameObject.Find("icon_star_on_2").GetComponent<Transform>();
        Transform starOn1 = GameObject.Find("icon_star_on_1").GetComponent<Transform>();
        SpriteRenderer basePop = GameObject.Find("base_popup").GetComponent<SpriteRenderer>();
        SpriteRenderer imgPop = GameObject.Find("img_popup").GetComponent<SpriteRenderer>();
        SpriteRenderer frame = GameObject.Find("frame_screenshot").GetComponent<SpriteRenderer>();
        SpriteRenderer capture = GameObject.Find("screenshot").GetComponent<SpriteRenderer>();
        Text text = GameObject.Find("clear_text").GetComponent<Text>();


        // Uses the whole captured texture with a centre pivot.
        Sprite sp = Sprite.Create(captureImage, new Rect(0, 0, captureImage.width, captureImage.height), new Vector2(0.5f, 0.5f));

        capture.sprite = sp;
        // Fits the capture to 98% of the frame in each axis. A 500-wide frame and a 1000-wide
        // capture give x scale 0.49.
        capture.transform.localScale =
            new Vector3(frame.sprite.rect.width / sp.rect.width * 0.98f,
                    frame.sprite.rect.height / sp.rect.height * 0.98f);

        star1.enabled = true;
        star2.enabled = true;
        star3.enabled = true;
        basePop.enabled = true;
        imgPop.enabled = true;
        frame.enabled = true;
        capture.enabled = true;
        text.enabled = true;

        float delay = 0.2f;

        // Each popup part fades its alpha to 1 over 0.2 s after being enabled.
        DOTween.ToAlpha(() => star1.color, Color => star1.color = Color, 1, delay);
        DOTween.ToAlpha(() => star2.color, Color => star2.color = Color, 1, delay);
        DOTween.ToAlpha(() => star3.color, Color => star3.color = Color, 1, delay);

        DOTween.ToAlpha(() => basePop.color, Color => basePop.color = Color, 1, delay);
        DOTween.ToAlpha(() => imgPop.color, Color => imgPop.color = Color, 1, delay);
        DOTween.ToAlpha(() => frame.color, Color => frame.color = Color, 1, delay);
        DOTween.ToAlpha(() => text.color, Color => text.color = Color, 1, delay);
        DOTween.ToAlpha(() => capture.color, Color => capture.color = Color, 1, delay);

        // The first earned star always animates; the second and third follow 0.2 s apart only if
        // starCount reaches 2 or 3.
        ClearStarAnime(starOn1, delay);
        if (starCount >= 2) ClearStarAnime(starOn2, delay + 0.2f);
        if (starCount >= 3) ClearStarAnime(starOn3, delay + 0.4f);

        // Save
        string levelStageKey = "LEVEL_" + StageLevel + "_" + StageNumber + "_KEY";
        // The stored value is the best star count for this level and stage, 0 if never cleared.
        int current = PlayerPrefs.GetInt(levelStageKey, 0);
        // Only an improvement counts. A saved 1 followed by a 3 now adds 2 to TotalGetStars,
        // reports the new total and saves 3; an equal or lower count changes nothing.
        if (starCount > current)
        {
            GlobalParams.TotalGetStars = GlobalParams.TotalGetStars + (starCount - current);
            RankingUtility.ReportScore(GlobalParams.TotalGetStars);
            PlayerPrefs.SetInt(levelStageKey, starCount);
            PlayerPrefs.Save();
        }

        // ゲームが規定回数プレイされた時にゲーム中広告表示
        if (++RectangleCount >= GlobalParams.DispGameRectangleCount)
        {
            isRectangle = true;
            RectangleCount = 0;
            // The delay is the interval in ms turned into seconds, plus 0.45, plus 0.2 per star
            // past the first. An interval of 0 with 3 stars gives 0.85 s.
            float fr = GlobalParams.GameRectangleInterval / 1000.0f + 0.45f
                        + (starCount - 1) * 0.2f;
            // 中広告の間隔(ms > s)
            DOVirtual.DelayedCall(fr, delegate
                {
                    // admob中広告
                    if (GlobalParams.IsGameRectangleAdmob)
                    {
                        admob.gameRectangle.Show();
                    }
                    else // admob以外なら
                    {
                        // On the first use in a run the SDK is only initialised and paused, not
                        // shown; later clears show it.
                        if (isAndroidADGInitFinished) // SDKインスタンス初回のみ初期化
                        {
                            ADGUnityGameRectSDK.showADG();
                        }
                        else
                        {
                            ADGUnityGameRectSDK.initADG();
                            ADGUnityGameRectSDK.pauseADG();
                            isAndroidADGInitFinished = true;
                        }
                    }
                    // Shows the close button by restoring its x scale, which CloseButtonTouched
                    // sets back to 0.
                    GameObject.Find("CloseButton").transform.localScale = new Vector3(1, 1);
                }, true);
        }

        TitleSoundObject.Audio.volume = 0.2f;
    }

    private void ClearStarAnime(Transform star, float delay)
    {
        Sequence seq = DOTween.Sequence();
        // The star turns 105 degrees from its current z angle while growing to 1.1, then settles
        // at 0.9.
        float angle = star.localEulerAngles.z;
        seq.Append(
            star.DOScale(new Vector3(1.1f, 1.1f), 0.2f)
            .SetDelay(delay).SetEase(Ease.Linear));
        seq.Join(
            star.DORotate(new Vector3(0f, 0f, angle - 105), 0.2f)
            .SetEase(Ease.Linear)
        );
        seq.Append(
            star.DOScale(new Vector3(0.9f, 0.9f), 0.05f)
            .SetEase(Ease.Linear)
        );
        seq.Play();

        // The star sound plays when the star's own delay ends, whatever the timeScale.
        DOVirtual.DelayedCall(delay, delegate
        {
            Audio.PlayOneShot(SoundStar);
        }, true);
    }

    public void GameOver()
    {
        // Stops a second failure, and a failure after a clear, or while the ad is due.
        if (isGameOver || isClear || isRectangle) return;
        if (GlobalParams.isSound)
        {
            // A new source is added for each failure sound, loaded from Resources.
            AudioSource audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.clip = Resources.Load(
                "Sound/se_failed",
                typeof(AudioClip)) as AudioClip;
            audioSource.Play();
        }
        isGameOver = true;
        ResultManager.IsClear = false;
        FadeManager.Instance.LoadScene("Result", 0.4f);
    }

    private blockobject BlockTouchCheck(Vector3 touchPos)
    {
        // ここは８ブロック分だけ当たり判定置く
        Rect[] navRects = new UnityEngine.Rect[]{
            new Rect(-2.7f, -3f, 1.4f, 1f),
            new Rect(-1.3f, -3f, 1.4f, 1f),
            new Rect(0.1f, -3f, 1.4f, 1f),
            new Rect(1.5f, -3f, 1.4f, 1f),
            new Rect(-2.7f, -4f, 1.4f, 1f),
            new Rect(-1.3f, -4f, 1.4f, 1f),
            new Rect(0.1f, -4f, 1.4f, 1f),
            new Rect(1.5f, -4f, 1.4f, 1f)
        };
        for (int i = 0; i < 8; i++)
        {
            if (navRects[i].Contains(touchPos))
            {
                GameObject tapped_block = GameObject.Find("block_" + i + "(Clone)");
                if (tapped_block)
                {
                    return tapped_block.GetComponent<blockobject>();
                }
                // Stops at the first box hit, so a slot whose clone is gone returns null.
                break;
            }
        }
        return null;
    }

    public void TransisitonClearResult()
    {
        // The result scene gets the clear flag and the screenshot before the load starts.
        ResultManager.IsClear = true;
        ResultManager.ScreenShot = captureImage;
        FadeManager.Instance.LoadScene("Result", 0.4f);
    }

    public void CloseButtonTouched()
    {
        GameObject.Find("CloseButton").transform.localScale = new Vector3(0, 1);

        if (GlobalParams.IsGameRectangleAdmob)
        {
            admob.gameRectangle.Hide();
        }
        else
        {
            // If the SDK was never set up this run, it is paused and marked as set up before it is
            // hidden.
            if (isAndroidADGInitFinished == false)
            {
                ADGUnityGameRectSDK.pauseADG();
                isAndroidADGInitFinished = true;
            }
            ADGUnityGameRectSDK.hideADG();
        }
        TransisitonClearResult();
    }

    private IEnumerator LoadScreenshot()
    {
        // 描画が全て終わった最後にキャプチャする
        yield return new WaitForEndOfFrame();

        // Waiting for the end of the frame lets ReadPixels read the finished frame. The band
        // starts at a fixed share of the screen height from the bottom: 35.1% here, 32.3%
        // otherwise.
        if (GlobalParams.IsIphoneX())
        {
            captureImage = new Texture2D(
                (int)(Screen.width * 1.0f),
                (int)(Screen.height * 0.47f)
            );
            captureImage.ReadPixels(
                new Rect(0, (int)(Screen.height * 0.351f), Screen.width, (int)(Screen.height * 1.3f)),
                0, 0
            );
        }
        else
        {
            // On 1080x1920 the texture is 1080x1075 and the read starts 620 pixels up.
            captureImage = new Texture2D(
                (int)(Screen.width * 1.0f),
                (int)(Screen.height * 0.56f)
            );
            captureImage.ReadPixels(
                new Rect(0, (int)(Screen.height * 0.323f), Screen.width, (int)(Screen.height * 1.5f)),
                0, 0
            );
        }

        // Applies the read pixels to the texture before dispClearScreen turns it into a sprite.
        captureImage.Apply();
    }
}
