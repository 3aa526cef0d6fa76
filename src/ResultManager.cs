/*
 * Drives the result screen from static values set before the scene loads. IsClear picks the clear
 * or fail art and sound, and CurrentLevel and CurrentStage build the stage label and gate the
 * one-time review dialog. Start also shows the rectangle ad through AdMob or the ADG SDK, and
 * counts results across scenes to space out interstitials. The dialog's Yes and No buttons call
 * back into this class to unlock the next level and restore the ad that the dialog hid.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class ResultManager : MonoBehaviour
{
    public static bool IsClear = true;
    public static int CurrentStage;
    public static int CurrentLevel;
    /// <summary>
    /// Static, so it survives scene reloads; it counts result screens since the last interstitial.
    /// </summary>
    private static int InterstitialCount = 0;

    public static Texture2D ScreenShot = null;

    public Camera mainCamera;

    /// <summary>
    /// Static, so the ADG SDK is initialized only once per run, on the first result screen.
    /// </summary>
    private static bool isAndroidADGInitFinished = false;

    [SerializeField]
    private CanvasScaler canvasScaler;

    private void Awake()
    {
        //iPhoneXの設定
        if(GlobalParams.IsIphoneX())
        {
            //カメラサイズ設定
            mainCamera.orthographicSize = 6.0f;
            //キャンパススケーラーの設定
            canvasScaler.matchWidthOrHeight = 0f;
        }
    }

    void Start()
    {
        GameObject.Find("rank_image").GetComponent<Image>().enabled = false;
        GameObject.Find("stagerankText").GetComponent<Text>().enabled = false;
        GameObject.Find("rank_kurai_image").GetComponent<Image>().enabled = false;
        //失敗時の処理
        if (!IsClear)
        {
            var failImage = Resources.Load<Sprite>("Textures/Result/img_faild");
            GameObject.Find("result_image").GetComponent<Image>().sprite = failImage;
            var nextButtonImage = Resources.Load<Sprite>("Textures/Result/btn_retry_large");
            var nextButton = GameObject.Find("NextButton").GetComponent<Button>();
            nextButton.GetComponent<Image>().sprite = nextButtonImage;
        }
        else if(GlobalParams.isSound)
        {
            var audioSource = this.gameObject.AddComponent<AudioSource>();
            audioSource.clip = Resources.Load("Sound/se_clear" , typeof(AudioClip)) as AudioClip;
            audioSource.Play();
        }

        var text = GameObject.Find("StageNumberText").GetComponent<Text>();
        // CurrentLevel is 1-based here; if BaseStageNum[1] were 30, level 2 stage 5 would show
        // "STAGE 35".
        text.text = "STAGE " + (ResultManager.CurrentStage + GlobalParams.BaseStageNum[ResultManager.CurrentLevel - 1]);

        //広告表示
        if(GlobalParams.IsResultRectangleAdmob)
        {
            admob.resultRectangle.Show();
        }
        else
        {
            // The first visit initializes and pauses ADG instead of showing it; later visits show
            // it.
            if(isAndroidADGInitFinished)
            {
                ADGUnityRectSDK.showADG(); 
            }
            else
            {
                ADGUnityRectSDK.initADG();
                ADGUnityRectSDK.pauseADG();
                isAndroidADGInitFinished = true;
            }
        }

        // With DispResultInterstitialCount at 3, the ad shows on the third, sixth and every third
        // result screen after that.
        if(++InterstitialCount >= GlobalParams.DispResultInterstitialCount)
        {
            admob.ResultInterstitial.Show();
            InterstitialCount = 0;
        }
        
        ReviewDialog();
        
    }

    void Update()
    {
        GameObject.Find("stagerankText").GetComponent<Text>().text = RankingUtility.Rank.ToString();
    }

    private void ReviewDialog()
    {
        string key = ConvertLevelDialogToString(CurrentLevel);
        if(IsClear && !GlobalParams.IsCamouflage)
        {
            // Only levels 3 to 6 after stage 4 qualify, and the per-level PlayerPrefs key makes
            // the dialog appear once per level.
            if(CurrentLevel > 2 && CurrentLevel < 7 && CurrentStage > 4)
            {
                bool isDispDialog = PlayerPrefs.GetInt(key,0)>=1;
                if(!isDispDialog)
                {
                    DialogDisp(true);
                    PlayerPrefs.SetInt(key,1);
                    PlayerPrefs.Save();
                    // Hides the ad while the dialog is up; if ADG was not yet set up, it is paused
                    // and marked as initialized.
                    if(GlobalParams.IsResultRectangleAdmob)
                    {
                        admob.resultRectangle.Hide();
                    }
                    else
                    {
                        if(!isAndroidADGInitFinished)
                        {
                            ADGUnityRectSDK.pauseADG();
                            isAndroidADGInitFinished = true;
                        }
                        ADGUnityRectSDK.hideADG();
                    }
                }
            }
        }
    }
    
    public void YesButtonTouched()
    {
        DialogDisp(false);
        // Unlocks the level above the current one (clearing level 3 writes the level 4 release
        // key), then restores the ad and opens the store page.
        int nextLevel = CurrentLevel + 1;
        string key = ConvertLevelReleaseToString(nextLevel);
        PlayerPrefs.SetInt(key,1);
        PlayerPrefs.Save();
        if(GlobalParams.IsResultRectangleAdmob)
        {
            admob.resultRectangle.Show();
        }
        else
        {
            ADGUnityRectSDK.showADG();
        }
        Application.OpenURL("http://play.google.com/store/apps/details?id=com.example.tsumiki");
    }

    public void NoButtonTouched()
    {
        DialogDisp(false);
        if(GlobalParams.IsResultRectangleAdmob)
        {
            admob.resultRectangle.Show();
        }
        else
        {
            ADGUnityRectSDK.showADG();
        }
    }

    private void DialogDisp(bool isDisp) 
    {
        // Both the visuals and the Button components are toggled, so the hidden buttons also stop
        // taking taps.
        GameObject.Find("base_popup").GetComponent<Image>().enabled = isDisp;
        GameObject.Find("img_popup").GetComponent<Image>().enabled = isDisp;
        GameObject.Find("img_popup_star").GetComponent<Image>().enabled = isDisp;
        GameObject.Find("popup_text1").GetComponent<Text>().enabled = isDisp;
        GameObject.Find("popup_text2").GetComponent<Text>().enabled = isDisp;
        GameObject.Find("ReleaseNoButton").GetComponent<Image>().enabled = isDisp;
        GameObject.Find("ReleaseNoButton").GetComponent<Button>().enabled = isDisp;
        GameObject.Find("ReleaseYesButton").GetComponent<Image>().enabled = isDisp;
        GameObject.Find("ReleaseYesButton").GetComponent<Button>().enabled = isDisp;
    }

    private string ConvertLevelDialogToString(int level)
    {
        string key = string.Empty;
        // Maps a difficulty level to its dialog-shown key; levels without a case yield
        // string.Empty.
        switch(level)
        {
            case 3:
                key = GlobalParams.HARD_DIALOG_KEY;
                break;
            case 4:
                key = GlobalParams.SUPER_DIALOG_KEY;
                break;
            case 5:
                key = GlobalParams.SPECIAL_DIALOG_KEY;
                break;
            case 6:
                key = GlobalParams.GOD_DIALOG_KEY;
                break;    
        }

        return key;
    }

     private string ConvertLevelReleaseToString(int level)
    {
        string key = string.Empty;
        // Maps the level being unlocked to its release key, covering levels 4 to 7.
        switch(level)
        {
            case 4:
                key = GlobalParams.SUPER_RELEASE_KEY;
                break;
            case 5:
                key = GlobalParams.SPECIAL_RELEASE_KEY;
                break;
            case 6:
                key = GlobalParams.GOD_RELEASE_KEY;
                break;
            case 7:
                key = GlobalParams.ULTIMATE_RELEASE_KEY;
                break; 
        }

        return key;
    }

    
}
