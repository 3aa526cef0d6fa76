/*
 * Boots the app from the splash scene. It sets the frame rate, layout and local notifications,
 * then loads the stage CSV and the ad-settings JSON in two concurrent coroutines. Each coroutine
 * falls back to a bundled resource on a network error or a non-200 status. CsvRead and JsonRead
 * each set their own done flag and then check both, so whichever finishes second starts the move
 * to Title. Stage rows go into the static CsvDatas list, and the JSON fills GlobalParams and picks
 * the ad network for each slot.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using LitJson;
using UnityEngine.Networking;
using ADG;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using IgaworksUnityAOS;
using UnityEngine.UI;

public class SplashManager : MonoBehaviour {
    [SerializeField]
    UnityEngine.UI.CanvasScaler canvasScaler;

	/// <summary>
	/// Each CSV line becomes one array of its non-empty comma-separated fields. Rows are only ever
	/// appended, and the stage select reads this list after the splash has ended.
	/// </summary>
	public static List<string[]> CsvDatas = new List<string[]>();
	private bool isFinishCsvRead, isFinishJsonRead;

	void Awake(){
		Application.targetFrameRate = 60;

		if (GlobalParams.IsIphoneX()) {
			canvasScaler.matchWidthOrHeight = 0;
		}

        IgaworksUnityPluginAOS.InitPlugin();

        // ローカル通知初期化
        UniLocalNotification.Initialize();
        // 通知登録
        UniLocalNotification.Register(86400, "ツミキツム", "一緒にツミツミしませんか？");
        UniLocalNotification.Register(259200, "ツミキツム", "最近忙しいの？ツミツミしよーよ〜");
    }

	void Start(){
		// A missing key defaults to 1, so sound starts on; SoundButton stores 1 for on under the
		// same key.
		GlobalParams.isSound = (PlayerPrefs.GetInt (GlobalParams.MUTE_KEY, 1) == 1) ? true : false;

		// Keeps this object through scene loads, so its coroutines and ADG handler methods outlive
		// the splash scene.
		DontDestroyOnLoad (this);

		StartCoroutine ("GetText");
        StartCoroutine("GetJson");
    }

	public void CsvRead(string csv){
		StringReader reader = new StringReader(csv);
		while( reader.Peek() > -1 ) {
			string line = reader.ReadLine();
			// RemoveEmptyEntries drops blank fields, so a blank line gives an empty array;
			// StageDataRead skips arrays with fewer than two entries.
			CsvDatas.Add(line.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)); // リストに入れる
		}

		isFinishCsvRead = true;
		// Coroutines resume on the main thread, so these checks cannot interleave, and only the
		// later of the two readers sees both flags set.
		if (isFinishCsvRead && isFinishJsonRead) {
			StartCoroutine ("TitleScene");
		}
	}

	/*
	 * CSV取得処理
	 */
	private IEnumerator GetText()
	{
		// Web上にあるテキストファイルを取得
		UnityWebRequest request = UnityWebRequest.Get("http://www.game-data.example/apps/tsumikitumu_android/stage2.csv");

		yield return request.Send();

		if(request.isNetworkError)
		{
			Debug.Log (request.error);

			/* ファイル取得失敗時はローカルのCsvファイルを読み込む */
			TextAsset csvFile = Resources.Load("csv/stagedata") as TextAsset;
			CsvRead(csvFile.text);

		}
		else
		{
			// Any status other than 200 is handled like a network error, and the bundled copy is
			// read instead.
			if (request.responseCode == 200) {
				string csv = request.downloadHandler.text;
				CsvRead (csv);
			} else {
				TextAsset csvFile = Resources.Load("csv/stagedata") as TextAsset;
				CsvRead(csvFile.text);
			}
		}
		request.Dispose();
	}

	/*
	 * JSON取得処理
	 */
	private IEnumerator GetJson()
	{
		// Web上にあるテキストファイルを取得
		UnityWebRequest request = UnityWebRequest.Get("http://www.game-data.example/apps/tsumikitumu_android/tsumiki_ad.json");

		yield return request.Send();

		if(request.isNetworkError)
		{
			Debug.Log (request.error);

			/* ファイル取得失敗時はローカルのJsonファイルを読み込む */
			TextAsset jsonFile = Resources.Load("csv/tsumiki_ad") as TextAsset;

            Debug.Log("Json取得失敗");
            JsonRead (jsonFile.text);
		}
		else
		{
			if (request.responseCode == 200) {
				string json = request.downloadHandler.text;
				JsonRead (json);
			} else {
				TextAsset jsonFile = Resources.Load("csv/tsumiki_ad") as TextAsset;
                Debug.Log("Json取得失敗");
                JsonRead (jsonFile.text);
			}
		}
		request.Dispose();
	}

	private void JsonRead(string json){
        Debug.Log(json);
		JsonData result = JsonMapper.ToObject (json);

        // Each key is cast straight to bool or int, so the JSON must hold every key listed here
        // with that type.
        GlobalParams.IsCamouflage = (bool)result ["camouflage"];
        GlobalParams.DispTopInterstitialCount = (int)result ["top_interstitial_count"];
        GlobalParams.DispResultInterstitialCount = (int)result ["result_interstitial_count"];
        GlobalParams.DispGameRectangleCount = (int)result ["gameRectangle_count"];

        JsonData gameBannerJson = result ["game_banner"];
        // Each slot draws its network once per launch, weighted by the two counts.
        GlobalParams.IsFooterAdmob = AdLottery((int)gameBannerJson["admob"], (int)gameBannerJson["adgeneration"]);
        JsonData gameRectangleJson = result ["game_rectangle"];
        GlobalParams.IsGameRectangleAdmob = AdLottery((int)gameRectangleJson["admob"], (int)gameRectangleJson["adgeneration"]);

        JsonData resultRectangleJson = result["result_rectangle"];
        GlobalParams.IsResultRectangleAdmob = AdLottery((int)resultRectangleJson["admob"], (int)resultRectangleJson["adgeneration"]);

        GlobalParams.isRanking = (bool)result ["ranking"];

        //GameRectangle
        JsonData gameRectangleIntervalJson = result["gameRectangle_inteval"];
        // The interval follows whichever network won the game-rectangle draw, and a 0 for that
        // network falls back to 500.
        if (GlobalParams.IsGameRectangleAdmob)
        {
            GlobalParams.GameRectangleInterval = (int)gameRectangleIntervalJson["admob"];
        }
        else
        {
            GlobalParams.GameRectangleInterval = (int)gameRectangleIntervalJson["adgeneration"];
        }

        if (GlobalParams.GameRectangleInterval == 0)
        {
            GlobalParams.GameRectangleInterval = 500;
        }

        GlobalParams.IsGameRectangleAdx = false;
        GlobalParams.IsResultRectangleAdx = false;

        isFinishJsonRead = true;

        AdInit();

		if (isFinishCsvRead && isFinishJsonRead) {
			StartCoroutine ("TitleScene");
		}
	}

	/// <summary>
	/// Random.Range on ints excludes the upper bound. With admob 3 and adg 1 it picks 0 to 3 and
	/// returns true for 0, 1 and 2, a 3-in-4 chance. With both counts at 0 the result is false.
	/// </summary>
	private bool AdLottery(int admob, int adg){
		return Random.Range (0, admob + adg) < admob ? true : false;
	}

	// Update is called once per frame
	void Update () {
		
	}

	IEnumerator TitleScene(){
        yield return new WaitForSeconds(0.7f);

        FadeManager.Instance.LoadScene ("Title", 0.4f);
    }

    /// <summary>
    /// Routes each of the three slots to admob or the ADG SDK using the flags JsonRead has just
    /// set, so it must run after them.
    /// </summary>
    void AdInit()
    {
        // フッター
        if (GlobalParams.IsFooterAdmob)
        {
            admob.RequestBanner();
        }
        else
        {
            ADGUnitySDK.AdType = "SP";
            ADGUnitySDK.initADG();
        }

        // ゲーム中のスクエア
        if (GlobalParams.IsGameRectangleAdmob)
        {
            admob.RequestRectangleBanner(true);
        }
        else
        {
            SetADGGameRectangle();
        }

        // リザルトのスクエア
        if (GlobalParams.IsResultRectangleAdmob)
        {
            admob.RequestRectangleBanner(false);
        }
        else
        {
            SetADGRectangle();
        }
    }

    void SetADGRectangle()
    {
        // The array holds leftRight, header, leftRight, footer. On a 1080×1920 screen that is 33,
        // 960, 33, 213.
        int leftRight = (int)(Screen.width / 32f * 1f);
        int footer = Screen.height / 9;
        int header = Screen.height / 2;

        ADGUnityRectSDK.Margin = new int[] {
            leftRight,
            header,
            leftRight,
            footer
        };
    }

    void SetADGGameRectangle()
    {
        ADGUnityGameRectSDK.AdType = "RECT";
        int leftRight = (int)(Screen.width / 32f * 1f);
        int footer = Screen.height / 6;
        // Division comes before the multiply, so a height of 1920 gives 384 × 2 = 768 and a height
        // of 1922 still gives 768.
        int header = Screen.height / 5 * 2;

        ADGUnityGameRectSDK.Margin = new int[] {
            leftRight,
            header,
            leftRight,
            footer
        };
    }

    void ADGReceiveAd(string msg)
    {
    }

    void ADGFailedToReceiveAd(string msg)
    {
        ADGUnitySDK.loadADG();
    }

    void ADGInterstitialClose(string msg)
    {
        // Queues the next interstitial, then moves the game to its clear result if an object named
        // createBlock is in the scene.
        ADGUnitySDK.loadInterADG();
        Debug.Log("ADGInterstitialClose..." + msg);
        GameObject obj = GameObject.Find("createBlock");
        if (obj)
        {
            var block = obj.GetComponent<createBlock>();
            block.TransisitonClearResult();
        }
    }

    void OnApplicationPause(bool isPause)
    {
    }
}
