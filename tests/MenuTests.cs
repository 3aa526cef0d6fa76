/*
 * Tests the title, level choice and stage select screens. Each test starts from Game.ToTitle's
 * fresh state, drives the host with click, wait and load commands, and checks found objects, the
 * captured log, PlayerPrefs and static fields. Game.Scene tells where a click led: Difficult for
 * the level choice, then StageSelect and game.
 */
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TitleAnimatesPlaysItsSoundShowsTheRankAndHidesTheDebugButton()
    {
        Game.ToTitle();
        // ToTitle has already waited 2 s, so the positions below are read after 4 s of frames and
        // compared to 3 decimal places.
        Game.Run("wait 2");
        Assert.Equal(-0.65f, GameObject.Find("Object2").transform.localPosition.y, 3);
        Assert.Equal(-1.94f, GameObject.Find("Tsu").transform.localPosition.x, 3);
        Assert.Contains("TitleManager plays se_title", Game.Log.ToString());
        Assert.True(Game.Get<Image>("rank_image").enabled);
        Assert.Equal("0", Game.Get<Text>("stagerankText").text);
        Assert.False(Game.Get<Image>("DebugCenterButton").enabled);
        Assert.False(Game.Get<Button>("DebugCenterButton").enabled);
        Assert.Equal(0, InterstitialAd.ShowCount);
    }

    [Fact]
    public void TheTopInterstitialShowsOnEveryThirdTitleVisit()
    {
        Game.ToTitle();
        // Trace: ToTitle is visit 1, this load is visit 2 with no show, the next is visit 3 with
        // the count at 1, and visit 4 leaves it at 1.
        Game.Run("load Title", "wait 0.1");
        Assert.Equal(0, InterstitialAd.ShowCount);
        Game.Run("load Title", "wait 0.1");
        Assert.Equal(1, InterstitialAd.ShowCount);
        Assert.True(admob.TopInterstitial.IsLoaded);
        Game.Run("load Title", "wait 0.1");
        Assert.Equal(1, InterstitialAd.ShowCount);
    }

    [Fact]
    public void BannerDebugShowsItsTextsAndTheDebugButtonReleasesEveryStage()
    {
        Game.ToTitle();
        TitleManager.isDebug = true;
        Game.Run("load Title");
        // isBannerDebug is a private instance field, so reflection sets it on the TitleManager
        // found in the scene; the static isDebug is set before the reload instead.
        typeof(TitleManager).GetField("isBannerDebug", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(Game.Get<TitleManager>("TitleManager"), true);
        Game.Run("wait 0.1");
        Assert.StartsWith("デフォルト値\nx...0\ny...875.493\nw...540", Game.Get<Text>("DebugText").text);
        Assert.Equal("設定値\nx...0\ny...0\nw...320\nh...50", Game.Get<Text>("DebugText3").text);
        Game.Run("click BannerButton");
        Assert.Contains("320x50 at (0, 0)", Game.Log.ToString());
        Assert.Equal(0.4f, GameObject.Find("Object2").transform.localPosition.y, 3);
        Game.Run("click DebugCenterButton");
        Assert.True(GlobalParams.isDebug);
        Game.Run("click StartButton", "click LevelButton1", "wait 0.1");
        // Stage 21 of level 1 has no starred stage before it on fresh preferences, yet its lock
        // image is off once GlobalParams.isDebug is set.
        Assert.False(GameObject.Find("button21").transform.Find("LockImage").GetComponent<Image>().enabled);
    }

    [Fact]
    public void TheSoundButtonMutesAndTheSettingIsReadBackAtTheNextStart()
    {
        Game.ToTitle();
        Game.Run("click SoundButton");
        Assert.False(GlobalParams.isSound);
        // The stored flag is read with a default of 1, so 0 can only come from the click having
        // written it.
        Assert.Equal(0, PlayerPrefs.GetInt(GlobalParams.MUTE_KEY, 1));
        Assert.True(Game.Get<AudioSource>("SoundObject").mute);
        Assert.Equal("btn_sound_off", Game.Get<Image>("SoundButton").sprite.name);
        // Clearing the captured log leaves only what the leaderboard click writes, which must hold
        // no tap sound while muted.
        Game.Log.GetStringBuilder().Clear();
        Game.Run("click GameCenterButton");
        Assert.DoesNotContain("se_tap", Game.Log.ToString());

        // Save is needed here: Game.Start with keepPrefs keeps the file but reloads preferences
        // from it and resets the scripts' static fields, so isSound can only come back through the
        // saved file.
        PlayerPrefs.Save();
        Game.Start(keepPrefs: true);
        Game.Run("wait 2");
        Assert.False(GlobalParams.isSound);
        Assert.True(Game.Get<AudioSource>("SoundObject").mute);
        Assert.Equal("btn_sound_off", Game.Get<Image>("SoundButton").sprite.name);
        Game.Run("click SoundButton");
        Assert.True(GlobalParams.isSound);
        Assert.False(Game.Get<AudioSource>("SoundObject").mute);
        Assert.Contains("plays se_tap", Game.Log.ToString());
    }

    [Fact]
    public void TheStartButtonOpensTheLevelChoice()
    {
        Game.ToTitle();
        Game.Run("click StartButton");
        Assert.Equal("Difficult", Game.Scene);
    }

    [Fact]
    public void TheLeaderboardButtonIsHiddenAndItsClickOpensTheLeaderboard()
    {
        Game.ToTitle();
        Assert.False(Game.Get<Image>("GameCenterButton").enabled);
        Game.Run("click GameCenterButton");
        // The host's click on the hidden button logs nothing, while calling OnClick directly still
        // reaches the leaderboard call.
        Assert.DoesNotContain("ShowLeaderboardUI", Game.Log.ToString());
        Game.Get<GameCenterButton>("GameCenterButton").OnClick();
        Assert.Contains("[Social] ShowLeaderboardUI", Game.Log.ToString());
    }

    [Fact]
    public void ALevelButtonOpensItsStageSelectOrRefusesWhileLocked()
    {
        Game.ToTitle();
        Game.Run("click StartButton", "click LevelButton4");
        Assert.Equal("Difficult", Game.Scene);
        Game.Run("click LevelButton3", "wait 0.1");
        Assert.Equal("StageSelect", Game.Scene);
        Assert.Equal(3, StageSelectManager.LevelNumber);
        Assert.Equal(6, StageSelectManager.MaxStage);
        Assert.Equal("1 / 1", Game.Get<Text>("StageNumberText").text);
        // Level 3's six stages fit on one page, so the page text reads 1 / 1 and the next-page
        // button is drawn fully transparent.
        Assert.Equal(0f, Game.Get<CanvasRenderer>("StageNextButton").GetAlpha());
        // This is set in memory only; the same run reads it, so no Save is needed before going
        // back and choosing level 4 again.
        PlayerPrefs.SetInt(GlobalParams.SUPER_RELEASE_KEY, 1);
        Game.Run("click BackButton", "click LevelButton4", "wait 0.1");
        Assert.Equal("StageSelect", Game.Scene);
        Assert.Equal(4, StageSelectManager.LevelNumber);
    }

    static bool Locked(int stage) => GameObject.Find("button" + stage).transform.Find("LockImage").GetComponent<Image>().enabled;

    [Fact]
    public void StageSelectShowsStarsReleasesThreeAheadAndPages()
    {
        Game.ToTitle();
        PlayerPrefs.SetInt("LEVEL_1_1_KEY", 3);
        PlayerPrefs.SetInt("LEVEL_1_2_KEY", 1);
        Game.Run("click StartButton", "click LevelButton1", "wait 0.1");
        Transform first = GameObject.Find("button1").transform;
        Assert.Equal("icon_star_on", first.Find("Star3").GetComponent<Image>().sprite.name);
        Assert.True(first.Find("ClearImage").GetComponent<Image>().enabled);
        Transform second = GameObject.Find("button2").transform;
        Assert.Equal("icon_star_on", second.Find("Star1").GetComponent<Image>().sprite.name);
        Assert.Equal("icon_star_off", second.Find("Star2").GetComponent<Image>().sprite.name);
        // With stage 2 the last starred stage, stages up to 5 are open and 6 stays locked: up to
        // three past the last starred one.
        Assert.False(Locked(5));
        Assert.True(Locked(6));
        Assert.Equal("1 / 2", Game.Get<Text>("StageNumberText").text);
        Assert.Equal(0f, Game.Get<CanvasRenderer>("StageBackButton").GetAlpha());
        Assert.Equal(Vector3.zero, GameObject.Find("button21").transform.localScale);
        // The stage buttons are copies of the Prefabs/StageButton prefab; a copy is scaled to zero
        // while the loaded prefab keeps scale one, so scaling a copy never touches the prefab.
        Assert.Equal(Vector3.zero, GameObject.Find("StageButton(Clone)").transform.localScale);
        Assert.Equal(Vector3.one, (Resources.Load("Prefabs/StageButton") as GameObject).transform.localScale);

        // StageBackButton does nothing on page 1, and the second StageNextButton click finds no
        // third page, so this ends on page 2 with StageBase 640 units to the left.
        Game.Run("click StageBackButton", "click StageNextButton", "click StageNextButton", "wait 0.5");
        Assert.Equal("2 / 2", Game.Get<Text>("StageNumberText").text);
        Assert.Equal(-640f, GameObject.Find("StageBase").transform.localPosition.x, 3);
        Assert.Equal(new Vector3(2.4f, 2.4f), GameObject.Find("button21").transform.localScale);
        Assert.Equal(Vector3.zero, GameObject.Find("button1").transform.localScale);
        Game.Run("click StageNextButton", "wait 0.5");
        Assert.Equal(-640f, GameObject.Find("StageBase").transform.localPosition.x, 3);
        Game.Run("click StageBackButton", "wait 0.5");
        Assert.Equal("1 / 2", Game.Get<Text>("StageNumberText").text);
        Assert.Equal(0f, GameObject.Find("StageBase").transform.localPosition.x, 3);
        Game.Run("click BackButton");
        Assert.Equal("Difficult", Game.Scene);
    }

    [Fact]
    public void StageSelectOpensAtTheFirstPageWithAnUnstarredStage()
    {
        Game.ToTitle();
        for (int stage = 1; stage <= 20; stage++) PlayerPrefs.SetInt("LEVEL_1_" + stage + "_KEY", 1);
        Game.Run("click StartButton", "click LevelButton1", "wait 0.1");
        // All twenty stages on page 1 are starred, so the screen opens on page 2, where stage 21
        // lies within three of stage 20 and is open.
        Assert.Equal("2 / 2", Game.Get<Text>("StageNumberText").text);
        Assert.Equal(-640f, GameObject.Find("StageBase").transform.localPosition.x, 3);
        Assert.False(Locked(21));
    }

    [Fact]
    public void AStageButtonStartsItsStageUnlessLocked()
    {
        Game.ToTitle();
        // On fresh preferences stage 5 of level 2 is locked and its click keeps StageSelect, while
        // stage 3 lies within the first three and starts the game scene.
        Game.Run("click StartButton", "click LevelButton2", "wait 0.1", "click button5", "wait 1");
        Assert.Equal("StageSelect", Game.Scene);
        Game.Run("click button3", "wait 1.5");
        Assert.Equal("game", Game.Scene);
        Assert.Equal(2, createBlock.StageLevel);
        Assert.Equal(3, createBlock.StageNumber);
        Assert.Equal("STAGE3", Game.Get<Text>("StageNumberText").text);
        Assert.NotNull(GameObject.Find("block_0(Clone)"));
    }
}
