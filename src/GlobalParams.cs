/*
 * Static state shared by every scene: the sound switch, ad counters and ad flags, the total star
 * count, per-level base stage numbers and preference key names. It also has two checks on screen
 * shape. Nothing here is reset on scene loads, so values live for the whole run. createBlock reads
 * the ad settings and BaseStageNum and updates TotalGetStars.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GlobalParams : MonoBehaviour
{
    public static bool isSound = true;
    //----------------------------------------------------------
    // 汎用パラメータ
    //----------------------------------------------------------
    // 結果画面広告(admob)
    public static int DispResultInterstitialCount = 3;

    // タイトル画面広告(admob)
    public static int DispTopInterstitialCount = 3;

    // ゲーム中広告の表示回数(ゲームをNクリアしたら表示)
    public static int DispGameRectangleCount = 3;

    // 入手したスターの総数
    public static int TotalGetStars = 0;

    // フッター広告(結果画面のみ)
    public static bool IsFooterAdmob = false;

    // ゲーム中の告知枠[Admob]
    public static bool IsGameRectangleAdmob = false;

    // リザルト中の告知枠[Admob]
    public static bool IsResultRectangleAdmob = false;

    // ゲーム中の告知枠[ADX]
    public static bool IsGameRectangleAdx = false;

    // リザルト中の告知枠[ADX]
    public static bool IsResultRectangleAdx = false;

    // ゲーム中の告知枠を表示(広告を出す間隔(ms))
    public static int GameRectangleInterval = 0;

    // 表示を誤魔化す
    public static bool IsCamouflage = false;

    //誤魔化し用フラグ
    public static bool isRanking = false;

    //基準となるステージレベル
    // =====>ハードモード：51, スーパーハードモード：101, スペシャルモード：151, ゴッドハードモード：201
    public static int[] BaseStageNum = new int[7];
    // HederパネルにStageを表示する際に、（初期番号 * N）を足す

    //デバッグフラグ
    public static bool isDebug = false;

    // 各難易度解放フラグ
    public static string MUTE_KEY = "MUTE_KEY";
    public static string SUPER_RELEASE_KEY = "SUPER_RELEASE_KEY";
    public static string SPECIAL_RELEASE_KEY = "SPECIAL_RELEASE_KEY";
    public static string GOD_RELEASE_KEY = "GOD_RELEASE_KEY";
    public static string ULTIMATE_RELEASE_KEY = "ULTIMATE_RELEASE_KEY";

    // 各難易度解放ダイアログ表示フラグ
    public static string HARD_DIALOG_KEY = "HARD_DIALOG_KEY";
    public static string SUPER_DIALOG_KEY = "SUPER_DIALOG_KEY";
    public static string SPECIAL_DIALOG_KEY = "SPECIAL_DIALOG_KEY";
    public static string GOD_DIALOG_KEY = "GOD_DIALOG_KEY";


    /// <summary>
    /// Matches only this exact width and height in pixels. Any other size, including the same
    /// screen turned sideways, returns false; createBlock uses the result to pick camera size and
    /// screenshot bands.
    /// </summary>
    public static bool IsIphoneX()
    {
        return (Screen.width == 1125 && Screen.height == 2436);
    }

    public static bool IsIPad()
    {
        Debug.Log("Screen.width / Screen.height  " + ((float)Screen.width / (float)Screen.height));
        // Compares width divided by height with 0.7. For example, 1536x2048 gives 0.75 and returns
        // true, while 1080x1920 gives 0.5625 and returns false.
        return ((float)Screen.width / (float)Screen.height) >= 0.7;
    }
}
