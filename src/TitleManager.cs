/*
 * Runs the title screen: sizes the camera and canvas for iPhone X, then either shows
 * banner-placement debug numbers or plays a tweened intro for five scene objects and the logo
 * letters, followed by an endless loop. Awake adjusts the view first. Start either sets up the
 * debug text or starts the two intro methods before the loop coroutine; this order matters because
 * those intro methods fill the Transform fields the loop animates. Start also counts visits toward
 * an interstitial ad and hides ranking and debug UI when their flags are off. Update refreshes the
 * rank text every frame.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// タイトルシーン関連を管理するスクリプト
/// </summary>
public class TitleManager : MonoBehaviour
{
    /// <summary>
    /// Filled by ObjectAnimetion and reused by LoopAnimation, so they stay null when banner debug
    /// mode skips the intro.
    /// </summary>
    private Transform object1, object2, object3, object4, object5;
    /// <summary>
    /// Filled by LogoAnimation; the loop animates these same letters back to the base Y values the
    /// intro uses.
    /// </summary>
    private Transform Tsu, Mi, Ki, Tsu2, Mu, Logo;
    public Camera mainCamera;
    /// <summary>
    /// Static, so it keeps counting across reloads of the title scene during one run and is reset
    /// only when an ad is shown.
    /// </summary>
    static int InterstitialCount = 0;
    /// <summary>
    /// Read only in Start, so changing it hides or shows the debug button only the next time this
    /// component starts.
    /// </summary>
    public static bool isDebug;

    /// <summary>カメラの設定</summary>
    private void Awake()
    {
        // On iPhone X the orthographic size is set to 6 and the canvas scales by width alone
        // (match 0), so the UI follows the screen width rather than its height.
        if (GlobalParams.IsIphoneX()) { /// iPhone Xの場合
            mainCamera.orthographicSize = 6.0f;
            canvasScaler.matchWidthOrHeight = 0.0f;
        }
    }

    //********************************
    // 開始
    //********************************
    [SerializeField] private CanvasScaler canvasScaler;
    /// <summary>
    /// When on, the intro and loop animations are skipped and slider-driven banner numbers are
    /// shown instead.
    /// </summary>
    [SerializeField] private bool isBannerDebug = false;
    void Start()
    {
        // Banner debug mode and the animations are exclusive; the ad counter and UI hiding below
        // run in both modes.
        if (isBannerDebug)
            InitBannerDebug();
        else
        {
            ObjectAnimetion();
            LogoAnimation();
            // Started after both intro methods so the Transform fields exist; the coroutine also
            // waits 3 seconds before animating.
            StartCoroutine("LoopAnimation");
        }

        /// インタースティシャル広告を出す回数ならば
        if (++InterstitialCount >= GlobalParams.DispTopInterstitialCount)
        {
            // For example, with a threshold of 3 the ad shows on every third title visit; with a
            // threshold of 1 or less it shows on every visit.
            admob.TopInterstitial.Show();
            InterstitialCount = 0;
        }

        // Only the Image and Text components are disabled, so the objects stay findable by name,
        // and Update keeps writing the rank text.
        if (GlobalParams.isRanking == false)
        {
            GameObject.Find("rank_image").GetComponent<Image>().enabled = false;
            GameObject.Find("stagerankText").GetComponent<Text>().enabled = false;
            GameObject.Find("rank_kurai_image").GetComponent<Image>().enabled = false;
        }

        if (isDebug == false)
        {
            GameObject.Find("DebugCenterButton").GetComponent<Image>().enabled = false;
            GameObject.Find("DebugCenterButton").GetComponent<Button>().enabled = false;
        }
    }
    void Update()
    {
        if (isBannerDebug)
            UpdateBannerDebug();
        // The rank is copied into the text every frame, so it reflects changes to
        // RankingUtility.Rank without a separate refresh call.
        GameObject.Find("stagerankText").GetComponent<Text>().text = RankingUtility.Rank.ToString();
    }
    /// <summary>バナー広告対策の確認用デバッグ文を表示</summary>
    private void InitBannerDebug()
    {
        // Prints the default banner rectangle so it can be compared with the slider values shown
        // in DebugText3.
        Text DebugText = GameObject.Find("DebugText").GetComponent<Text>();
        float x, y, w, h;

        if (GlobalParams.IsIphoneX())
        {
            x = 0.0f;
            // Banner height keeps a 320:50 ratio to half the screen width, placed 128 px below the
            // vertical midpoint. Example: a 1125x2436 screen gives w = 562 (integer half), h =
            // 562.5 / 320 * 50 = 87.890625, y = 1218 - 87.890625 - 128 = 1002.109375.
            y = Screen.height / 2 - (Screen.width / 2.0f) / 320.0f * 50.0f - 128.0f;
            w = Screen.width / 2;
            h = (Screen.width / 2.0f) / 320.0f * 50.0f;
        }
        else
        {
            x = 0.0f;
            // Here the height is a fixed fraction of half the screen height, and y places the
            // banner just below the midpoint. Screen.height / 2 is integer division, so a height
            // of 1334 gives 667, h ≈ 58.71 and y ≈ 608.29.
            y = Screen.height / 2 - Screen.height / 2 * 0.08802817f;
            w = Screen.width / 2;
            h = Screen.height / 2 * 0.08802817f;
        }
        DebugText.text = "デフォルト値" +
            "\nx..." + x +
            "\ny..." + y +
            "\nw..." + w +
            "\nh..." + h +
            "\nscreenw..." + Screen.width +
            "\nscreenh..." + Screen.height;
    }
    /// <summary>
    /// Called every frame in banner debug mode, so the text follows the four sliders live.
    /// </summary>
    private void UpdateBannerDebug()
    {
        Text DebugText = GameObject.Find("DebugText3").GetComponent<Text>();
        float x = GameObject.Find("SliderX").GetComponent<Slider>().value;
        float y = GameObject.Find("SliderY").GetComponent<Slider>().value;
        float w = GameObject.Find("SliderW").GetComponent<Slider>().value;
        float h = GameObject.Find("SliderH").GetComponent<Slider>().value;


        DebugText.text = "設定値" +
            "\nx..." + x +
            "\ny..." + y +
            "\nw..." + w +
            "\nh..." + h;
    }

    //****************************************
    // オブジェクトの初期アニメーション
    //****************************************
    void ObjectAnimetion()
    {
        // These lookups must succeed before LoopAnimation runs, since it uses the stored fields
        // directly.
        object1 = GameObject.Find("Object1").GetComponent<Transform>();
        object2 = GameObject.Find("Object2").GetComponent<Transform>();
        object3 = GameObject.Find("Object3").GetComponent<Transform>();
        object4 = GameObject.Find("Object4").GetComponent<Transform>();
        object5 = GameObject.Find("Object5").GetComponent<Transform>();

        // Objects land in turn: object2 starts at 0.3 s, object3 at 0.5 s, object4 at 0.7 s and
        // object5 at 0.9 s. Each falls with InQuad for 0.4 s while turning (Join runs the rotation
        // at the same time), then bounces up and down for 0.1 s each.
        float delay = 0.3f;
        Sequence seqObject2 = DOTween.Sequence()
            .Append(object2.DOLocalMoveY(-0.6f, 0.4f).SetDelay(delay).SetEase(Ease.InQuad))
            .Join(object2.DOLocalRotate(new Vector3(0, 0, -35), 0.4f))
            .Append(object2.DOLocalMoveY(-0.55f, 0.1f).SetEase(Ease.InQuad))
            .Append(object2.DOLocalMoveY(-0.65f, 0.1f).SetEase(Ease.InQuad));

        // Starts at 0.7 s, the moment object2 finishes its fall (0.3 + 0.4), giving a short tilt
        // and return.
        Sequence seqObject1 = DOTween.Sequence()
            .Append(object1.DOLocalRotate(new Vector3(0, 0, -10), 0.1f).SetDelay(delay + 0.4f))
            .Append(object1.DOLocalRotate(new Vector3(0, 0, 0), 0.1f));

        Sequence seqObject3 = DOTween.Sequence()
            .Append(object3.DOLocalMoveY(0.18f, 0.4f).SetDelay(delay + 0.2f).SetEase(Ease.InQuad))
            .Join(object3.DOLocalRotate(new Vector3(0, 0, -6), 0.4f))
            .Append(object3.DOLocalMoveY(0.28f, 0.1f).SetEase(Ease.InQuad))
            .Append(object3.DOLocalMoveY(0.18f, 0.1f).SetEase(Ease.InQuad));

        Sequence seqObject4 = DOTween.Sequence()
            .Append(object4.DOLocalMoveY(0.58f, 0.4f).SetDelay(delay + 0.4f).SetEase(Ease.InQuad))
            .Join(object4.DOLocalRotate(new Vector3(0, 0, 5), 0.4f))
            .Append(object4.DOLocalMoveY(0.68f, 0.1f).SetEase(Ease.InQuad))
            .Append(object4.DOLocalMoveY(0.58f, 0.1f).SetEase(Ease.InQuad));

        Sequence seqObject5 = DOTween.Sequence()
            .Append(object5.DOLocalMoveY(1.13f, 0.4f).SetDelay(delay + 0.6f).SetEase(Ease.InQuad))
            .Join(object5.DOLocalRotate(new Vector3(0, 0, 5), 0.4f))
            .Append(object5.DOLocalMoveY(1.23f, 0.1f).SetEase(Ease.InQuad))
            .Append(object5.DOLocalMoveY(1.13f, 0.1f).SetEase(Ease.InQuad));

        seqObject1.Play();
        seqObject2.Play();
        seqObject3.Play();
        seqObject4.Play();
        seqObject5.Play();
    }
    //****************************************
    // ロゴの初期アニメーション
    //****************************************
    void LogoAnimation()
    {
        Tsu = GameObject.Find("Tsu").GetComponent<Transform>();
        Mi = GameObject.Find("Mi").GetComponent<Transform>();
        Ki = GameObject.Find("Ki").GetComponent<Transform>();
        Tsu2 = GameObject.Find("Tsu2").GetComponent<Transform>();
        Mu = GameObject.Find("Mu").GetComponent<Transform>();
        Logo = GameObject.Find("Logo").GetComponent<Transform>();

        // The letters enter at staggered times: Ki at 0.4 s, Tsu at 0.6 s, Mu at 0.8 s, Mi at 0.95
        // s and Tsu2 at 1.1 s. Each overshoots its target by 0.2 and settles back.
        float delay = 0.4f;
        // Base Y values for the letters; every sequence here and in LoopAnimation returns to them,
        // so changing one changes the rest position.
        float TsuY = 1.24f;
        float MiY = 1.12f;
        float KiY = 1.19f;
        float Tsu2Y = 1.15f;
        float MuY = 1.24f;
        Sequence seqMu = DOTween.Sequence()
            .Append(Mu.DOLocalMoveX(1.68f, 0.15f).SetDelay(delay + 0.4f))
            .Append(Mu.DOLocalMoveX(1.88f, 0.1f));

        Sequence seqKi = DOTween.Sequence()
            .Append(Ki.DOLocalMoveY(KiY + 0.2f, 0.15f).SetDelay(delay))
            .Join(Ki.DOLocalRotate(new Vector3(0, 0, 0), 0.15f))
            .Append(Ki.DOLocalMoveY(KiY, 0.1f));

        Sequence seqTsu2 = DOTween.Sequence()
            .Append(Tsu2.DOLocalMoveY(Tsu2Y - 0.2f, 0.2f).SetDelay(delay + 0.7f))
            .Append(Tsu2.DOLocalMoveY(Tsu2Y, 0.1f));

        Sequence seqTsu = DOTween.Sequence()
            .Append(Tsu.DOLocalMoveX(-1.74f, 0.15f).SetDelay(delay + 0.2f))
            .Append(Tsu.DOLocalMoveX(-1.94f, 0.1f));

        Sequence seqMi = DOTween.Sequence()
            .Append(Mi.DOLocalMoveY(MiY - 0.2f, 0.2f).SetDelay(delay + 0.55f))
            .Append(Mi.DOLocalMoveY(MiY, 0.1f));

        // At 1.45 s the logo rotates upright while all letters hop together; the last Append group
        // puts every letter back on its base Y.
        Sequence seqLogo = DOTween.Sequence()
            .Append(Logo.DOLocalRotate(new Vector3(0, 0, 0), 0.15f).SetDelay(delay + 1.05f))
            .Join(Tsu.DOLocalMoveY(TsuY - 0.2f, 0.1f))
            .Join(Mi.DOLocalMoveY(MiY - 0.2f, 0.1f))
            .Join(Ki.DOLocalMoveY(KiY - 0.2f, 0.1f))
            .Join(Tsu2.DOLocalMoveY(Tsu2Y - 0.2f, 0.1f))
            .Join(Mu.DOLocalMoveY(MuY - 0.2f, 0.1f))
            .Join(Tsu.DOLocalMoveY(TsuY + 0.2f, 0.1f).SetDelay(0.1f))
            .Join(Mi.DOLocalMoveY(MiY + 0.2f, 0.1f))
            .Join(Ki.DOLocalMoveY(KiY + 0.2f, 0.1f))
            .Join(Tsu2.DOLocalMoveY(Tsu2Y + 0.2f, 0.1f))
            .Join(Mu.DOLocalMoveY(MuY + 0.2f, 0.1f))
            .Append(Tsu.DOLocalMoveY(TsuY, 0.1f))
            .Join(Mi.DOLocalMoveY(MiY, 0.1f))
            .Join(Ki.DOLocalMoveY(KiY, 0.1f))
            .Join(Tsu2.DOLocalMoveY(Tsu2Y, 0.1f))
            .Join(Mu.DOLocalMoveY(MuY, 0.1f));

        seqTsu.Play();
        seqMi.Play();
        seqKi.Play();
        seqTsu2.Play();
        seqMu.Play();
        seqLogo.Play();

        // Played at 1.55 s, just after the logo hop starts. Each call adds a new AudioSource to
        // this object, and the sound only plays when GlobalParams.isSound is set.
        DOVirtual.DelayedCall(1.55f, () => {
            if (GlobalParams.isSound)
            {
                AudioSource SE = gameObject.AddComponent<AudioSource>();
                SE.clip = Resources.Load("Sound/se_title", typeof(AudioClip)) as AudioClip;
                SE.Play();
            }
        });
    }

    /// <summary>ループアニメーションを行う関数</summary>
    IEnumerator LoopAnimation()
    {
        // Gives the intro, which ends by about 1.75 s, time to finish before the loops take over
        // the same Transforms.
        yield return new WaitForSeconds(3.0f);

        // One cycle lasts 4 s (1 + 2 + 1). The last group returns the rotations and Y values to
        // the poses where the intro ends, so each repeat starts from the same place.
        Sequence seqObjLoop = DOTween.Sequence()
            .Append(object1.DOLocalRotate(new Vector3(0, 0, 15), 1.0f).SetEase(Ease.Linear))
            .Join(object2.DOLocalRotate(new Vector3(0, 0, -17), 1.0f).SetEase(Ease.Linear))
            .Join(object2.DOLocalMoveX(-0.55f, 1.0f).SetEase(Ease.Linear))
            .Join(object3.DOLocalRotate(new Vector3(0, 0, 7), 1.0f).SetEase(Ease.Linear))
            .Join(object3.DOLocalMoveX(-0.55f, 1.0f).SetEase(Ease.Linear))
            .Join(object4.DOLocalRotate(new Vector3(0, 0, 10), 1.0f).SetEase(Ease.Linear))
            .Join(object4.DOLocalMoveX(-0.75f, 1.0f).SetEase(Ease.Linear))
            .Join(object5.DOLocalRotate(new Vector3(0, 0, 20), 1.0f).SetEase(Ease.Linear))
            .Join(object5.DOLocalMoveX(-0.85f, 1.0f).SetEase(Ease.Linear))
            .Append(object1.DOLocalRotate(new Vector3(0, 0, -15), 2.0f).SetEase(Ease.InOutQuad))
            .Join(object2.DOLocalRotate(new Vector3(0, 0, -51), 2.0f).SetEase(Ease.Linear))
            .Join(object2.DOLocalMoveX(-0.15f, 2.0f).SetEase(Ease.Linear))
            .Join(object3.DOLocalRotate(new Vector3(0, 0, -19), 2.0f).SetEase(Ease.Linear))
            .Join(object3.DOLocalMove(new Vector3(0.25f, 0.15f), 2.0f).SetEase(Ease.Linear))
            .Join(object4.DOLocalRotate(new Vector3(0, 0, -13), 2.0f).SetEase(Ease.Linear))
            .Join(object4.DOLocalMove(new Vector3(0.15f, 0.58f), 2.0f).SetEase(Ease.Linear))
            .Join(object5.DOLocalRotate(new Vector3(0, 0, -23), 2.0f).SetEase(Ease.Linear))
            .Join(object5.DOLocalMove(new Vector3(0.25f, 1.13f), 2.0f).SetEase(Ease.Linear))
            .Append(object1.DOLocalRotate(new Vector3(0, 0, 0), 1.0f).SetEase(Ease.Linear))
            .Join(object2.DOLocalRotate(new Vector3(0, 0, -35), 1.0f).SetEase(Ease.Linear))
            .Join(object2.DOLocalMoveX(-0.35f, 1.0f).SetEase(Ease.Linear))
            .Join(object3.DOLocalRotate(new Vector3(0, 0, -6), 1.0f).SetEase(Ease.Linear))
            .Join(object3.DOLocalMove(new Vector3(-0.15f, 0.18f), 1.0f).SetEase(Ease.Linear))
            .Join(object4.DOLocalRotate(new Vector3(0, 0, 5), 1.0f).SetEase(Ease.Linear))
            .Join(object4.DOLocalMove(new Vector3(-0.3f, 0.58f), 1.0f).SetEase(Ease.Linear))
            .Join(object5.DOLocalRotate(new Vector3(0, 0, 5), 1.0f).SetEase(Ease.Linear))
            .Join(object5.DOLocalMove(new Vector3(-0.3f, 1.13f), 1.0f).SetEase(Ease.Linear));

        float TsuY = 1.24f;
        float MiY = 1.12f;
        float KiY = 1.19f;
        float Tsu2Y = 1.15f;
        float MuY = 1.24f;
        // The 3 s delay sits inside the looped sequence, so each repeat waits before the letters
        // hop and settle on their base Y.
        Sequence seqLogoLoop = DOTween.Sequence()
            .Append(Tsu.DOLocalMoveY(TsuY - 0.2f, 0.1f).SetDelay(3.0f))
            .Join(Mi.DOLocalMoveY(MiY - 0.2f, 0.1f))
            .Join(Ki.DOLocalMoveY(KiY - 0.2f, 0.1f))
            .Join(Tsu2.DOLocalMoveY(Tsu2Y - 0.2f, 0.1f))
            .Join(Mu.DOLocalMoveY(MuY - 0.2f, 0.1f))
            .Join(Tsu.DOLocalMoveY(TsuY + 0.2f, 0.1f).SetDelay(0.1f))
            .Join(Mi.DOLocalMoveY(MiY + 0.2f, 0.1f))
            .Join(Ki.DOLocalMoveY(KiY + 0.2f, 0.1f))
            .Join(Tsu2.DOLocalMoveY(Tsu2Y + 0.2f, 0.1f))
            .Join(Mu.DOLocalMoveY(MuY + 0.2f, 0.1f))
            .Append(Tsu.DOLocalMoveY(TsuY, 0.1f))
            .Join(Mi.DOLocalMoveY(MiY, 0.1f))
            .Join(Ki.DOLocalMoveY(KiY, 0.1f))
            .Join(Tsu2.DOLocalMoveY(Tsu2Y, 0.1f))
            .Join(Mu.DOLocalMoveY(MuY, 0.1f));

        // -1 loops forever; these sequences run until the scene unloads.
        seqObjLoop.SetLoops(-1);
        seqObjLoop.Play();

        seqLogoLoop.SetLoops(-1);
        seqLogoLoop.Play();
    }

    /// <summary>
    /// デバッグボタンがタッチされた時に行う処理
    /// </summary>
    public void DebugButtonTouched()
    {
        // Sets the flag in GlobalParams, not the static isDebug on this class. Public so a UI
        // Button's OnClick can call it.
        GlobalParams.isDebug = true;
    }
}
